/*
 * Stores values by key in the context's configs table, one row per key. SetItem wraps each value
 * with its timestamp in a CacheRecordTyped record and saves it as JSON. GetParam unwraps only the
 * Value, while ClearItems reads only the Timestamp to pick rows to delete. Invalidate removes a
 * single key. The four data methods share one DbContext under the same lock and hand back
 * already-completed tasks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Operator.Infrastructure.Infrastructure;
using Operator.Infrastructure.Interfaces;
using OperatorApp.Infrastructure.DataAccess;

namespace Operator.Infrastructure.DataAccess
{
    /// <summary>
    /// Key/value storage in the app's SQLite database (OperatorDbContext.configs): each value is kept
    /// as JSON together with the time it was stored.
    /// </summary>
    public class SqliteMainDbProvider : DbStorageProvider
    {
        private readonly OperatorDbContext _db;
        private readonly JsonSerializerSettings _serializerSettings;
        /// <summary>
        /// Guards every query plus SaveChanges pair, so concurrent callers never interleave on the
        /// shared context.
        /// </summary>
        private readonly object _lock = new object();

        public SqliteMainDbProvider(OperatorDbContext db, JsonSerializerSettings serializerSettings)
        {
            _db = db;
            _serializerSettings = serializerSettings;
        }

        // Runs synchronously: UserProfileService waits on GetParam inside a lock.
        public Task<bool> SetItem<T>(object parameters, T item, DateTimeOffset timestamp)
        {
            // A string key is stored as given, for example "IgnoreSSl", and any other object
            // becomes its JSON text. GetParam takes only a string, so such an object is read back
            // only by passing that same JSON text.
            string key = parameters as string ?? JsonConvert.SerializeObject(parameters, _serializerSettings);
            string value = JsonConvert.SerializeObject(new CacheRecordTyped<T> { Value = item, Timestamp = timestamp }, _serializerSettings);
            lock (_lock)
            {
                var config = _db.configs.FirstOrDefault(c => c.ParamKey == key);
                // The same key either adds a new row or overwrites the old value and its
                // timestamp, so a key never gets two rows through this method.
                if (config == null)
                    _db.configs.Add(new DbConfig { ParamKey = key, ParamValueStr = value });
                else
                    config.ParamValueStr = value;
                _db.SaveChanges();
            }
            return Task.FromResult(true);
        }

        public Task<int> ClearItems(Func<string, DateTimeOffset, bool> predicate)
        {
            lock (_lock)
            {
                // The predicate is a .NET delegate over the Timestamp deserialized from each row's
                // JSON. All rows are therefore loaded and filtered in memory before removal.
                var removed = _db.configs.ToList()
                    .Where(c => predicate(c.ParamKey, JsonConvert.DeserializeObject<CacheRecordTyped<object>>(c.ParamValueStr, _serializerSettings).Timestamp))
                    .ToList();
                _db.configs.RemoveRange(removed);
                _db.SaveChanges();
                // Returns the number of rows removed, which is 0 when nothing matched.
                return Task.FromResult(removed.Count);
            }
        }

        public Task<bool> Invalidate(string key)
        {
            lock (_lock)
            {
                var config = _db.configs.FirstOrDefault(c => c.ParamKey == key);
                // Returns false for an unknown key and true only when a row was deleted.
                if (config == null)
                    return Task.FromResult(false);
                _db.configs.Remove(config);
                _db.SaveChanges();
                return Task.FromResult(true);
            }
        }

        public Task<T> GetParam<T>(string key)
        {
            lock (_lock)
            {
                var config = _db.configs.FirstOrDefault(c => c.ParamKey == key);
                // A missing key gives default(T). For example, GetParam<bool>("IgnoreSSl") returns
                // false before anything has been stored.
                return Task.FromResult(config == null
                    ? default
                    : JsonConvert.DeserializeObject<CacheRecordTyped<T>>(config.ParamValueStr, _serializerSettings).Value);
            }
        }
    }
}
