using System;
using System.Threading.Tasks;

namespace Operator.Infrastructure.Interfaces
{
    public interface DbStorageProvider
    {
        // params are passing as object, because they could be either index name or query for sqlite
        Task<bool> SetItem<T>(object parameters, T item, DateTimeOffset timestamp);
        /// <summary>
        /// The predicate is given a string key and a timestamp, matching the timestamp stored by
        /// SetItem.
        /// </summary>
        Task<int> ClearItems(Func<string, DateTimeOffset, bool> predicate);
        Task<bool> Invalidate(string key);
        Task<T> GetParam<T>(string key);
    }
}
