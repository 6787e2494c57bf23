using System;
using OperatorApp.Core.Interfaces;

namespace Operator.Infrastructure.Infrastructure
{
    public class GenericExceptionHandler : OperatorApp.Core.Interfaces.IExceptionHandler
    {
        private readonly ILogger _logger;

        public GenericExceptionHandler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Always returns true without logging anything, so every exception passed in is swallowed.
        /// </summary>
        public bool HandleAndSwallow(Exception exception, string message = null)
        {
            return true;
        }

        public void HandleAndThrow(Exception exception, string message = null)
        {
            // Using "throw exception" resets the stack trace to this line.
            throw exception;
        }
    }
}
