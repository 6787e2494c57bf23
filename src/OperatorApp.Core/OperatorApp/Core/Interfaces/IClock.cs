using System;

namespace OperatorApp.Core.Interfaces
{
    public interface IClock
    {
        /// <summary>
        /// DateTimeOffset keeps the offset with the time, unlike DateTime.
        /// </summary>
        DateTimeOffset Now { get; }
    }
}
