/*
 * Low-level server calls: a GET and a POST that wrap results in ServerDataAccessResult, a
 * cancellable byte download, and a connection test for a profile. GetData and PostData require a
 * reference-type result, and PostData also takes the request body type as a second type parameter.
 */
using System.Threading;
using System.Threading.Tasks;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Models;

namespace OperatorApp.Core.Interfaces
{
    public interface IServerAccess
    {
        Task<ServerDataAccessResult<T>> GetData<T>(string url) where T : class;

        Task<ServerDataAccessResult<byte[]>> DownloadFile(string url, CancellationToken cancellation);

        Task<ConnectionResult> TestConnection(UserProfile userProfile, CancellationToken cancellationToken);

        Task<ServerDataAccessResult<TResult>> PostData<TResult, TData>(string url, TData data) where TResult : class;

        void SetIgnoreSSl(bool ignore);
    }
}
