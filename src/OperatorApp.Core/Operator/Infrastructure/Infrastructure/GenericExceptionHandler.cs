using System;
using System.Runtime.ExceptionServices;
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
            // Logged, then rethrown with the stack trace it was caught with, not one that starts at this line.
            _logger.Error(exception, message ?? exception.Message);
            ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
