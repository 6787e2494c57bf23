/*
 * Logs at three levels; Warn and Error also accept an exception and Debug does not, and every
 * method takes extra args after the text.
 */
using System;

namespace OperatorApp.Core.Interfaces
{
    public interface ILogger
    {
        void Debug(string text, params object[] args);

        void Warn(string text, params object[] args);

        void Warn(Exception exception, string message, params object[] args);

        void Error(string text, params object[] args);

        void Error(Exception exception, string message, params object[] args);
    }
}
