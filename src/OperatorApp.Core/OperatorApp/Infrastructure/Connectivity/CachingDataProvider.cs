/*
 * Wraps the server API behind IDataProvider. Each public method awaits the user profile from the
 * profile service, passes it with the call's arguments to the URL builder, and sends the resulting
 * URL through the server access object as a GET, a POST or a file download. The class keeps no
 * state between calls beyond its three injected services, so the methods can be called in any
 * order. Most reads go through the private GetData helper, while QueryServerInfo, GetJwtToken and
 * DownloadReport call the server access directly. Posts rebuild the response as a new
 * ServerDataAccessResult from the server's value and connection result.
 */
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Enums;
using Operator.Infrastructure.Interfaces;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Operator.Core.Dto.TrackTypes;

namespace OperatorApp.Infrastructure.Connectivity
{
    /// <summary>
    /// Holds only the three services set in the constructor. Every URL is built anew on each call
    /// from the profile that GetProfile returns at that moment, so a profile change takes effect on
    /// the next request.
    /// </summary>
    public class CachingDataProvider : IDataProvider
    {
        readonly IUrlBuilder _urlBuilder;
        private readonly IUserProfileService _userProfileService;
        private readonly IServerAccess _serverAccess;

        /// <summary>
        /// The constructor only stores its arguments and does no other work, so creating the
        /// provider sends nothing to the server.
        /// </summary>
        public CachingDataProvider(IServerAccess serverAccess, IUrlBuilder urlBuilder, IUserProfileService userProfileService)
        {
            _serverAccess = serverAccess;
            _urlBuilder = urlBuilder;
            _userProfileService = userProfileService;
        }

        public async Task<ServerDataAccessResult<List<CustomerMeterWithStatus>>> LoadMeterInfos(MetersRequest request, bool forceUpdate = false)
        {
            // The profile is awaited before the URL is built because the builder needs both the
            // request and the profile; the same two-step pattern repeats in the methods below.
            var url = _urlBuilder.GetUri(request, await _userProfileService.GetProfile());
            return await GetData<List<CustomerMeterWithStatus>>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<DeviceRegistryModel>> LoadMeasuringComplexInfo(MeasuringComplexRequest request, bool forceUpdate=false)
        {
            var url = _urlBuilder.GetUri(request, await _userProfileService.GetProfile());
            return await GetData<DeviceRegistryModel>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<ProfileInfoDto>> LoadProfileInfo(bool forceUpdate = false)
        {
            var url = _urlBuilder.GetProfileInfoUrl(await _userProfileService.GetProfile());
            return await GetData<ProfileInfoDto>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<ClientMeterDataEntryDto>> LoadMeterDataEntryMetadata(long nodeId, bool forceUpdate = false)
        {
            // The URL comes from the private helper GetMeterDataEntryUrl rather than from the
            // builder inline; the result is the same profile-plus-node URL.
            var url = await GetMeterDataEntryUrl(nodeId);
            return await GetData<ClientMeterDataEntryDto>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<ServerInformation>> QueryServerInfo(UserProfile userProfile=null)
        {
            // A non-null userProfile is used as given, and GetProfile is called only when it is
            // null. This means server capabilities can be read for a profile other than the one
            // the profile service returns.
            var url = _urlBuilder.GetUrlForServerCapabilities(userProfile ?? (await _userProfileService.GetProfile()));
            return await _serverAccess.GetData<ServerInformation>(url);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> GetJwtToken()
        {
            // Calls the server access directly rather than going through GetData; the URL depends
            // only on the profile.
            var url = _urlBuilder.GetUrlForJwtToken(await _userProfileService.GetProfile());
            return await _serverAccess.GetData<JsonOperationResult>(url);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterDataEntry(long nodeId, ICollection<MeterDataEntryForPost> data)
        {
            // The URL is built from the profile alone; the entries themselves travel in the
            // request body as an object.
            var url = _urlBuilder.GetMeterDataEntryPostUrl(await _userProfileService.GetProfile());

            var result = await _serverAccess.PostData<Dictionary<int, JsonOperationResult>, object>(url, data);
            // The server answers with a dictionary keyed by int; only the first value's result is
            // returned. A null Value or an empty dictionary gives a null result.
            return new ServerDataAccessResult<JsonOperationResult>(result.Value?.Values?.FirstOrDefault(), result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<UserProfileInfoDto>> LoadUserProfileInfoData(bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUserProfileInfoUrl(await _userProfileService.GetProfile());
            return await GetData<UserProfileInfoDto>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<Operator.Infrastructure.Dto.UserProfileV2.UserProfileV2>> LoadUserProfileV2InfoData(bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUserProfileInfoUrl(await _userProfileService.GetProfile());
            return await GetData<Operator.Infrastructure.Dto.UserProfileV2.UserProfileV2>(url, forceUpdate);
        }

        /// <summary>
        /// The cancellation token is passed only to the download. The profile lookup and URL
        /// building before it run to completion regardless of the token.
        /// </summary>
        public async Task<ServerDataAccessResult<byte[]>> DownloadReport(System.Guid IdInQueue, CancellationToken cancellation)
        {
            var url = _urlBuilder.GetUrlForDownloadReport(IdInQueue, await _userProfileService.GetProfile());
            return await _serverAccess.DownloadFile(url, cancellation);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> OrderReportToEmail(System.Guid IdInQueue)
        {
            // Ordering the report by e-mail is sent as a GET to the built URL, and the server's
            // JsonOperationResult is returned.
            var url = _urlBuilder.GetUrlForOrderReportTOEmail(IdInQueue,await _userProfileService.GetProfile()); 
            return await GetData<JsonOperationResult>(url, true);
        }

        public async Task<ServerDataAccessResult<Operator.Infrastructure.Dto.NetworkSettings.NetworkSettings>> LoadPowerGridMetrics(long nodeId,
            System.DateTime timeBegin, System.DateTime timeEnd, bool withCoeff, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUrlForNetworkSettings(nodeId, timeBegin, timeEnd, withCoeff, await _userProfileService.GetProfile());
            return await GetData<Operator.Infrastructure.Dto.NetworkSettings.NetworkSettings>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<Operator.Infrastructure.Dto.GridData.GridDataDto>> LoadGridData(long nodeId,
            System.DateTime timeBegin, System.DateTime timeEnd, bool withCoeff, int groupBy, int dataType, bool forceUpdate = false, bool getYears=false,
            bool withTariffs=true, bool needForecastedConsumption = false, string showAmount= "1,5,7,9")
        {
            // The builder's argument order differs from this method's parameter order: getYears
            // comes before the profile, and withTariffs, needForecastedConsumption and showAmount
            // come after it. The default showAmount of "1,5,7,9" is passed to the builder
            // unchanged.
            var url = _urlBuilder.GetUrlForGridData(nodeId, timeBegin, timeEnd, withCoeff, groupBy, dataType, 
                getYears, await _userProfileService.GetProfile(), withTariffs, needForecastedConsumption, showAmount);
            return await GetData<Operator.Infrastructure.Dto.GridData.GridDataDto>(url, forceUpdate);
        }

        private async Task<string> GetMeterDataEntryUrl(long nodeId)
        {
            // Used by LoadMeterDataEntryMetadata; the URL combines the node id with the current
            // profile.
            return _urlBuilder.GetMeterDataEntryMetadataUrl(nodeId, await _userProfileService.GetProfile());
        }

        /// <summary>
        /// Возвращается список задач
        /// </summary>
        public async Task<ServerDataAccessResult<IEnumerable<TaskDto>>> LoadTrackTasks()
        {
            // The task list is read from a URL that depends only on the profile.
            var url = _urlBuilder.GetUrlForGetTasks(await _userProfileService.GetProfile());
            return await GetData<IEnumerable<TaskDto>>(url, true);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostConfirmReceiveData(ICollection<int> data)
        {
            // The int ids go in the request body, and the URL carries only the profile.
            var url = _urlBuilder.GetUrlForConfirmGetData( await _userProfileService.GetProfile());
            var result =  await _serverAccess.PostData<JsonOperationResult, object>(url, data);
            // The value and connection result from PostData are put into a new result of the same
            // type, so the caller sees the server's answer unchanged.
            return new ServerDataAccessResult<JsonOperationResult>(result.Value, result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterData(MeterSendDto meter)
        {
            var url = _urlBuilder.GetUrlForPostMeterData(await _userProfileService.GetProfile());
            // Same post pattern as the methods around it: a profile-based URL, the DTO sent as an
            // object body, and the server's value and connection result wrapped in a new result.
            var result = await _serverAccess.PostData<JsonOperationResult, object>(url, meter);
            return new ServerDataAccessResult<JsonOperationResult>(result.Value, result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterMountData(MeterMountSendDto meter)
        {
            var url = _urlBuilder.GetUrlForPostMeterMountData(await _userProfileService.GetProfile());
            // The mount DTO is posted to its own profile-based URL, and the answer is wrapped in
            // the same way as in PostMeterData.
            var result = await _serverAccess.PostData<JsonOperationResult, object>(url, meter);
            return new ServerDataAccessResult<JsonOperationResult>(result.Value, result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostDetailState(MeterStatusSendDto meter)
        {
            // Sends the meter status DTO to the detail-state URL. PostRequestCurrentStatus sends
            // the same DTO type to a different URL.
            var url = _urlBuilder.GetUrlForPostDetailState( await _userProfileService.GetProfile());
            var result = await _serverAccess.PostData<JsonOperationResult, object>(url, meter);
            return new ServerDataAccessResult<JsonOperationResult>(result.Value, result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterPhoto(MeterSendPhoto meterPhoto)
        {
            var url = _urlBuilder.GetUrlForPostMeterPhoto(await _userProfileService.GetProfile());
            var result = await _serverAccess.PostData<JsonOperationResult, object>(url, meterPhoto);
            return new ServerDataAccessResult<JsonOperationResult>(result.Value, result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<IEnumerable<MeterCurrentDataDto>>> GetMountMeterData(TrackMeterReplace meter)
        {
            // Only meter.MeterId is read, so meter must not be null. A null meter throws before
            // the profile is fetched or any request is made.
            var url = _urlBuilder.GetUrlForGetMountMeterCurrentData(meter.MeterId, await _userProfileService.GetProfile());
            return await GetData<IEnumerable<MeterCurrentDataDto>>(url,true);
        }

        public async Task<ServerDataAccessResult<Operator.Infrastructure.Models.MeterReadState>> GetRequestCurrentStatus(int meterId)
        {
            // RequestService's loop calls this for each meter it is waiting on, and it stops
            // polling a meter once the returned state is Success or NotSuccess.
            var url = _urlBuilder.GetUrlForGetRequestCurrentStatus(meterId, await _userProfileService.GetProfile());
            return await GetData<Operator.Infrastructure.Models.MeterReadState>(url, true);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostRequestCurrentStatus(MeterStatusSendDto meter)
        {
            var url = _urlBuilder.GetUrlForPostRequestCurrentStatus(await _userProfileService.GetProfile());
            // Posts the status DTO to the request-current-status URL and wraps the server's answer
            // in a new result.
            var result = await _serverAccess.PostData<JsonOperationResult, object>(url, meter);
            return new ServerDataAccessResult<JsonOperationResult>(result.Value, result.ConnectionResult);
        }


        /// <summary>
        /// TResult must be a reference type. The helper passes only the URL to the server access
        /// GetData and returns that result as is, so success, failure and connection state all come
        /// from the server access.
        /// </summary>
        private async Task<ServerDataAccessResult<TResult>> GetData<TResult>(string url, bool forceUpdate = false) where TResult : class
        {
            return await _serverAccess.GetData<TResult>(url);
        }
    }
}
