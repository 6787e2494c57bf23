/*
 * Carries every GET, POST and download over one lazily created HttpClient. Whether that client
 * checks SSL certificates is read from storage. Every outcome is returned as a
 * ServerDataAccessResult or ConnectionResult rather than thrown. Send takes a request factory so
 * it can rebuild and resend the request after LogOn. LogOn scrapes the anti-forgery token from the
 * log-on page's HTML and posts the form with it. Read and Check map HTTP status codes, and
 * Failure(Exception) classifies exceptions.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Interfaces;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;

namespace OperatorApp.Infrastructure.Connectivity
{
    /// <summary>
    /// Talks to the server over one HttpClient, so the session cookie of the form log-on is kept
    /// between calls. A call that is sent back to the log-on page (or gets 401) logs on again once
    /// with the saved profile and is repeated.
    /// </summary>
    public class ServerAccess : IServerAccess
    {
        /// <summary>
        /// Storage key shared by the Client getter, which reads it, and SetIgnoreSSl, which writes
        /// it.
        /// </summary>
        private const string IgnoreSslKey = "IgnoreSSl";

        private readonly IHttpHelper _httpHelper;
        private readonly IUrlBuilder _urlBuilder;
        private readonly IUserProfileService _userProfileService;
        private readonly DbStorageProvider _storage;
        /// <summary>
        /// Created on first use and replaced by SetIgnoreSSl. The cookie container that keeps the
        /// session lives with this instance.
        /// </summary>
        private HttpClient _client;

        public ServerAccess(IHttpHelper httpHelper, IUrlBuilder urlBuilder, IUserProfileService userProfileService, DbStorageProvider storage)
        {
            _httpHelper = httpHelper;
            _urlBuilder = urlBuilder;
            _userProfileService = userProfileService;
            _storage = storage;
        }

        /// <summary>
        /// Blocks on GetParam's task. A key that was never stored reads as false, so certificates
        /// are checked by default.
        /// </summary>
        private HttpClient Client => _client ??= CreateClient(_storage.GetParam<bool>(IgnoreSslKey).Result);

        private HttpClient CreateClient(bool ignoreSsl)
        {
            if (!ignoreSsl)
                return _httpHelper.CreateHttpClient();

            // The handler accepts any server certificate. It gets its own CookieContainer so the
            // log-on cookie is kept across calls.
            return new HttpClient(new HttpClientHandler
            {
                CookieContainer = new CookieContainer(),
                ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator
            });
        }

        public void SetIgnoreSSl(bool ignore)
        {
            // Wait makes sure the flag is saved before the client is swapped. In the ignore case,
            // the new client starts with an empty CookieContainer.
            _storage.SetItem(IgnoreSslKey, ignore, DateTimeOffset.Now).Wait();
            _client = CreateClient(ignore);
        }

        public async Task<ServerDataAccessResult<T>> GetData<T>(string url) where T : class
        {
            try
            {
                // A factory is passed instead of a message because an HttpRequestMessage cannot be
                // sent twice. Send calls the factory again for its single retry.
                using var response = await Send(() => new HttpRequestMessage(HttpMethod.Get, url), CancellationToken.None);
                return await Read<T>(response);
            }
            catch (Exception ex)
            {
                // Any exception, including network errors, cancellation and bad JSON, becomes a
                // null value with a status chosen by Failure(Exception).
                return new ServerDataAccessResult<T>(null, Failure(ex));
            }
        }

        public async Task<ServerDataAccessResult<byte[]>> DownloadFile(string url, CancellationToken cancellation)
        {
            try
            {
                using var response = await Send(() => new HttpRequestMessage(HttpMethod.Get, url), cancellation);
                var status = Check(response);
                if (status.Status != ConnectionStatus.Success)
                    return new ServerDataAccessResult<byte[]>(null, status);
                // The body is read only after a success status; otherwise the bytes stay null.
                return new ServerDataAccessResult<byte[]>(await response.Content.ReadAsByteArrayAsync(cancellation), status);
            }
            catch (Exception ex)
            {
                return new ServerDataAccessResult<byte[]>(null, Failure(ex));
            }
        }

        public async Task<ServerDataAccessResult<TResult>> PostData<TResult, TData>(string url, TData data) where TResult : class
        {
            try
            {
                // The content is built inside the factory, so a resend gets new content. For a
                // photo, CreateContent rewinds the stream first.
                using var response = await Send(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = CreateContent(data) }, CancellationToken.None);
                return await Read<TResult>(response);
            }
            catch (Exception ex)
            {
                return new ServerDataAccessResult<TResult>(null, Failure(ex));
            }
        }

        public async Task<ConnectionResult> TestConnection(UserProfile userProfile, CancellationToken cancellationToken)
        {
            try
            {
                // Logs on with the profile passed in, not the stored one.
                var logOn = await LogOn(userProfile, cancellationToken);
                if (logOn.Status != ConnectionStatus.Success)
                    return logOn;

                // Uses Client directly rather than Send, so a log-on redirect here is not retried.
                using var response = await Client.GetAsync(_urlBuilder.GetUrlForServerCapabilities(userProfile), cancellationToken);
                var info = await Read<ServerInformation>(response);
                // An empty or "null" body deserializes to null. That counts as an unexpected
                // format even though the status was a success.
                if (info.Success && info.Value == null)
                    return new ConnectionResult { Status = ConnectionStatus.DataFormatUnexpected };
                return info.ConnectionResult;
            }
            catch (Exception ex)
            {
                return Failure(ex);
            }
        }

        private async Task<ConnectionResult> LogOn(UserProfile userProfile, CancellationToken cancellationToken)
        {
            var authUrl = _urlBuilder.GetAuthUri(userProfile);
            using var page = await Client.GetAsync(authUrl, cancellationToken);
            if (!page.IsSuccessStatusCode)
                return Failure(page.StatusCode);

            var html = await page.Content.ReadAsStringAsync(cancellationToken);
            // The name attribute must come before value inside the tag. For example,
            // name="__RequestVerificationToken" type="hidden" value="abc" yields "abc". A page
            // with no match gives DataFormatUnexpected.
            var token = Regex.Match(html, "name=\"__RequestVerificationToken\"[^>]*value=\"([^\"]*)\"");
            if (!token.Success)
                return new ConnectionResult { Status = ConnectionStatus.DataFormatUnexpected };

            using var response = await Client.PostAsync(authUrl, _urlBuilder.GetFormContentForAuthentication(userProfile, token.Groups[1].Value), cancellationToken);
            // A refused log-on shows the log-on page again.
            if (IsLogOnRequired(response))
                return new ConnectionResult { Status = ConnectionStatus.AuthenticationFailed };
            return Check(response);
        }

        /// <summary>
        /// Sends the request once more at most. A response from the second attempt is returned as
        /// it is, even if it again points to the log-on page.
        /// </summary>
        private async Task<HttpResponseMessage> Send(Func<HttpRequestMessage> request, CancellationToken cancellationToken)
        {
            var response = await Client.SendAsync(request(), cancellationToken);
            if (!IsLogOnRequired(response))
                return response;

            // Re-log-on uses the profile currently stored by the profile service.
            var logOn = await LogOn(await _userProfileService.GetProfile(), cancellationToken);
            if (logOn.Status != ConnectionStatus.Success)
                return response;

            // The first response is disposed because only the resent one reaches the caller, which
            // disposes it.
            response.Dispose();
            return await Client.SendAsync(request(), cancellationToken);
        }

        private static bool IsLogOnRequired(HttpResponseMessage response)
        {
            // RequestUri is the final address after redirects. So a GET redirected to
            // /Account/LogOn?ReturnUrl=... matches, because AbsolutePath leaves out the query.
            // That redirected page usually answers 200, so it would otherwise look like a success.
            return response.StatusCode == HttpStatusCode.Unauthorized
                   || (response.RequestMessage?.RequestUri?.AbsolutePath.EndsWith("/Account/LogOn", StringComparison.OrdinalIgnoreCase) ?? false);
        }

        private static HttpContent CreateContent<TData>(TData data)
        {
            // A photo is sent as a multipart form; anything else is sent as a JSON body.
            if (data is MeterSendPhoto photo)
            {
                // Rewinding lets a resend after re-log-on upload the whole stream again. A stream
                // that cannot seek is sent from its current position.
                if (photo.Document.CanSeek)
                    photo.Document.Position = 0;
                return new MultipartFormDataContent
                {
                    { new StringContent(photo.TaskDetailId.ToString()), nameof(MeterSendPhoto.TaskDetailId) },
                    { new StringContent(photo.Comment ?? string.Empty), nameof(MeterSendPhoto.Comment) },
                    { new StringContent(photo.FileName ?? string.Empty), nameof(MeterSendPhoto.FileName) },
                    { new StreamContent(photo.Document), nameof(MeterSendPhoto.Document), System.IO.Path.GetFileName(photo.FileName) ?? "document" }
                };
            }

            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        private static async Task<ServerDataAccessResult<T>> Read<T>(HttpResponseMessage response) where T : class
        {
            // The log-on test comes first because a redirected log-on page is a 2xx response that
            // Check would call a success.
            var status = IsLogOnRequired(response) ? new ConnectionResult { Status = ConnectionStatus.AuthenticationFailed } : Check(response);
            if (status.Status != ConnectionStatus.Success)
                return new ServerDataAccessResult<T>(null, status);

            var text = await response.Content.ReadAsStringAsync();
            // Malformed JSON throws here. Callers catch it, and Failure(Exception) maps it to
            // DataFormatUnexpected.
            return new ServerDataAccessResult<T>(JsonConvert.DeserializeObject<T>(text), status);
        }

        private static ConnectionResult Check(HttpResponseMessage response)
        {
            return response.IsSuccessStatusCode ? ConnectionResult.Success() : Failure(response.StatusCode);
        }

        /// <summary>
        /// For example, 404 gives NotFound with Message "404 NotFound". Any status without its own
        /// case, such as 500, gives GeneralFailure.
        /// </summary>
        private static ConnectionResult Failure(HttpStatusCode statusCode)
        {
            return new ConnectionResult
            {
                Status = statusCode switch
                {
                    HttpStatusCode.Unauthorized => ConnectionStatus.AuthenticationFailed,
                    HttpStatusCode.Forbidden => ConnectionStatus.Forbidden,
                    HttpStatusCode.NotFound => ConnectionStatus.NotFound,
                    _ => ConnectionStatus.GeneralFailure
                },
                Message = $"{(int)statusCode} {statusCode}"
            };
        }

        /// <summary>
        /// The first matching case wins. TaskCanceledException, which HttpClient also throws on
        /// timeout, counts as Cancelled. JsonException here is Newtonsoft's base type, so its
        /// reader and serialization errors match too.
        /// </summary>
        private static ConnectionResult Failure(Exception ex)
        {
            return new ConnectionResult
            {
                Exception = ex,
                Status = ex switch
                {
                    OperationCanceledException => ConnectionStatus.Cancelled,
                    JsonException => ConnectionStatus.DataFormatUnexpected,
                    HttpRequestException { HttpRequestError: HttpRequestError.ConnectionError or HttpRequestError.NameResolutionError } => ConnectionStatus.NoNetwork,
                    HttpRequestException { InnerException: SocketException } => ConnectionStatus.NoNetwork,
                    _ => ConnectionStatus.GeneralFailure
                }
            };
        }
    }
}
