using System;

namespace OperatorApp.Core.Interfaces
{
    public interface IExceptionHandler
    {
        /// <summary>
        /// Logs exception with optional message and returns false
        /// <para>Use when we do not care about exception and want to continue execution,
        /// for example when an exception is expected (end of stream)</para>
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="message"></param>
        bool HandleAndSwallow(Exception exception, string message = "");

        /// <summary>
        /// message defaults to null here, but to an empty string in HandleAndSwallow.
        /// </summary>
        void HandleAndThrow(Exception exception, string message = null);
    }
}
