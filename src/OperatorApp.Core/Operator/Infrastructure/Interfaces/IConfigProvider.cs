/*
 * Decides, from a cache timestamp and the cached item's type, whether the cache needs refreshing
 * or has already expired.
 */
using System;

namespace Operator.Infrastructure.Interfaces
{
    public interface IConfigProvider
    {
        bool CacheNeedsRefreshing(DateTimeOffset cacheTime, Type itemType);
        bool CacheExpired(DateTimeOffset cacheTime, Type itemType);
    }
}
