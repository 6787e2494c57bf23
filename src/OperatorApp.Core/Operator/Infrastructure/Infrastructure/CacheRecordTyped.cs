/*
 * Holds a value of type T together with its timestamp.
 */
using System;

namespace Operator.Infrastructure.Infrastructure
{
    public class CacheRecordTyped<T>
    {
        public T Value { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
