/*
 * Judges a cached item's age against the injected clock: older than 15 minutes means it needs
 * refreshing, older than 30 minutes means it has expired. The item type is accepted but changes
 * neither answer.
 */
using System;
using Operator.Infrastructure.Interfaces;
using OperatorApp.Core.Interfaces;

namespace Operator.Infrastructure.Infrastructure
{
    public class ConfigProvider : IConfigProvider
    {
        private readonly IClock _clock;

        public ConfigProvider(IClock clock)
        {
            _clock = clock;
        }

        private static TimeSpan CachingDurationBeforeRefresh => new TimeSpan(0, 0, 15, 0);

        private static TimeSpan CachingDurationBeforeExpiration => new TimeSpan(0, 0, 30, 0);

        public bool CacheNeedsRefreshing(DateTimeOffset cacheTime, Type itemType)
        {
            // The comparison is strict: an item cached exactly 15 minutes ago needs no refresh
            // yet, but at 15 minutes 1 second it does.
            if (_clock.Now - cacheTime > CachingDurationBeforeRefresh)
                return true;

            return false;
        }

        public bool CacheExpired(DateTimeOffset cacheTime, Type itemType)
        {
            if (_clock.Now - cacheTime > CachingDurationBeforeExpiration)
                return true;

            return false;
        }
    }
}
