/*
 * Supplies the current local time, with offset, through IClock.
 */
using System;
using OperatorApp.Core.Interfaces;

namespace Operator.Infrastructure.Infrastructure
{
    public class Clock : IClock
    {
        public DateTimeOffset Now => DateTimeOffset.Now;
    }
}
