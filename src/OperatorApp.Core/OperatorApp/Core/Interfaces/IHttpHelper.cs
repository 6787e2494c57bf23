/*
 * Its one member creates the HttpClient instances callers use.
 */
using System.Net.Http;

namespace OperatorApp.Core.Interfaces
{
    public interface IHttpHelper
    {
        HttpClient CreateHttpClient();
    }
}
