/*
 * Keeps the current user profile in memory, loading it once from DbStorageProvider under the
 * "userProfile" key and writing it back with the clock's current time. Saving a profile for a
 * different account first clears other stored items, keeping only the profile and "IgnoreSSl"
 * entries.
 */
using OperatorApp.Core.Interfaces;
using Operator.Infrastructure.Interfaces;
using System;
using System.Threading.Tasks;
using OperatorApp.Core.Dto;

namespace OperatorApp.Infrastructure.Infrastructure
{
    public class UserProfileService : IUserProfileService
    {
        const string CacheKey = "userProfile";

        private readonly DbStorageProvider _storage;
        private readonly IClock _clock;

        /// <summary>
        /// volatile lets the unlocked null check in GetProfile see a profile set by another thread.
        /// </summary>
        private volatile UserProfile _currentProfile;
        object lockObj = new object();
        public UserProfileService(DbStorageProvider storage, IClock clock)
        {
            _storage = storage;
            _clock = clock;
        }

        public async Task<UserProfile> GetProfile()
        {
            if (_currentProfile != null)
            {
                return _currentProfile;
            }
            lock (lockObj)
            {
                // .Result blocks on the load because await is not allowed inside lock; a missing
                // entry caches an empty UserProfile.
                var profile = _storage.GetParam<UserProfile>(CacheKey).Result;
                return _currentProfile = profile ?? new UserProfile();
            }
        }

        public async Task<UserProfile> SaveProfile(UserProfile userProfile)
        {
            var oldProfile = await GetProfile();
            if (!UserProfile.AreProfilesDescribeTheSameAccount(oldProfile, userProfile))
            {
                await _storage.ClearItems((key, timestamp) =>
                {
                    return key != CacheKey && key != "IgnoreSSl";
                });
            }

            _currentProfile = userProfile;

            await _storage.SetItem(CacheKey, _currentProfile, _clock.Now);
            return _currentProfile;
        }
    }
}
