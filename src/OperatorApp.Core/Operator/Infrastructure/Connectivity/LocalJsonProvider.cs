/*
 * Serves the app's data requests by turning each call into a server URL and fetching a typed
 * result through the server-access layer, with a few operations answered locally. Most members
 * await the current user profile, pass it with the call's parameters to the URL builder, and hand
 * the resulting URL to GetData, which forwards it to the server-access GetData. The profile is
 * requested on every call rather than stored here, so a changed profile applies to the next
 * request. LoadTrackTasks deserializes an embedded JSON resource instead of calling the server,
 * and six post methods return a successful result with a null value without sending anything.
 */
using Newtonsoft.Json;
using Operator.Core.Dto.TrackTypes;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Dto.Events;
using Operator.Infrastructure.Dto.MetersList2;
using Operator.Infrastructure.Dto.NetworkSettings;
using Operator.Infrastructure.Dto.Reporting;
using Operator.Infrastructure.Dto.UnAccounted;
using Operator.Infrastructure.Dto.UserProfileV2;
using Operator.Infrastructure.Interfaces;
using Operator.Infrastructure.Models;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using System.Linq;

namespace Operator.Infrastructure.Connectivity
{
    /// <summary>
    /// Holds no state besides the three injected services, so concurrent calls share nothing inside
    /// this class.
    /// </summary>
    public class LocalJsonProvider : IDataProvider
    {
        private readonly IUrlBuilder _urlBuilder;
        private readonly IUserProfileService _userProfileService;
        private readonly IServerAccess _serverAccess;

        /// <summary>
        /// Dependencies are stored as given with no null checks, so a null argument only surfaces
        /// when a method first uses it.
        /// </summary>
        public LocalJsonProvider(IServerAccess serverAccess, IUrlBuilder urlBuilder, IUserProfileService userProfileService)
        {
            _serverAccess = serverAccess;
            _urlBuilder = urlBuilder;
            _userProfileService = userProfileService;
        }

        /// <summary>
        /// The same GetUri call serves three request types in this class. The request object
        /// carries everything the URL needs besides the profile.
        /// </summary>
        public async Task<ServerDataAccessResult<List<CustomerMeterWithStatus>>> LoadMeterInfos(MetersRequest request,
            bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUri(request, await _userProfileService.GetProfile());
            return await GetData<List<CustomerMeterWithStatus>>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<ConsumptionHistoryResponseDto>> LoadMonthlyAccountingData(
            AccountingDataRequest request, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUri(request, await _userProfileService.GetProfile());
            return await GetData<ConsumptionHistoryResponseDto>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<DeviceRegistryModel>> LoadMeasuringComplexInfo(
            MeasuringComplexRequest request, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUri(request, await _userProfileService.GetProfile());
            return await GetData<DeviceRegistryModel>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<ProfileInfoDto>> LoadProfileInfo(bool forceUpdate = false)
        {
            var url = _urlBuilder.GetProfileInfoUrl(await _userProfileService.GetProfile());
            return await GetData<ProfileInfoDto>(url, forceUpdate);
        }

        /// <summary>
        /// The URL comes from GetMeterDataEntryUrl, which combines nodeId with the current profile.
        /// </summary>
        public async Task<ServerDataAccessResult<ClientMeterDataEntryDto>> LoadMeterDataEntryMetadata(long nodeId,
            bool forceUpdate = false)
        {
            var url = await GetMeterDataEntryUrl(nodeId);
            return await GetData<ClientMeterDataEntryDto>(url, forceUpdate);
        }

        /// <summary>
        /// A profile passed in is used as is. Only a null argument triggers a lookup through the
        /// profile service, so a caller can query capabilities for a profile that differs from the
        /// stored one. The call goes straight to the server-access layer instead of through
        /// GetData.
        /// </summary>
        public async Task<ServerDataAccessResult<ServerInformation>> QueryServerInfo(
            UserProfile userProfile = null)
        {
            var url = _urlBuilder.GetUrlForServerCapabilities(userProfile ??= await _userProfileService.GetProfile());

            return await _serverAccess.GetData<ServerInformation>(url);
        }

        /// <summary>
        /// Like QueryServerInfo, this calls the server-access layer directly rather than going
        /// through GetData.
        /// </summary>
        public async Task<ServerDataAccessResult<JsonOperationResult>> GetJwtToken()
        {
            var url = _urlBuilder.GetUrlForJwtToken(await _userProfileService.GetProfile());

            return await _serverAccess.GetData<JsonOperationResult>(url);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterDataEntry(long nodeId,
            ICollection<MeterDataEntryForPost> data)
        {
            // Only the profile shapes this URL; the entries travel in the post body.
            var url = _urlBuilder.GetMeterDataEntryPostUrl(await _userProfileService.GetProfile());

            // The entries are wrapped in an anonymous object so the body carries them under a
            // Values property. The response is read as a dictionary of operation results keyed by
            // int.
            var result = await _serverAccess.PostData<Dictionary<int, JsonOperationResult>, object>(url,
                new { Values = data });

            // If the response holds no dictionary, or an empty one, the chain yields null. Otherwise
            // only the first entry in the dictionary's enumeration order is used, and the rest are
            // dropped.
            var jsonResult = result.Value?.Values?.FirstOrDefault();

            if (result.Success && jsonResult is { }) { _ = jsonResult.Result; }

            // The post's connection outcome is kept even when jsonResult is null, so a result can
            // report success while its value is null.
            return new ServerDataAccessResult<JsonOperationResult>(jsonResult, result.ConnectionResult);
        }

        public async Task<ServerDataAccessResult<UserProfileInfoDto>> LoadUserProfileInfoData(
            bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUserProfileInfoUrl(await _userProfileService.GetProfile());

            return await GetData<UserProfileInfoDto>(url, forceUpdate);
        }

        /// <summary>
        /// Uses the same URL as LoadUserProfileInfoData. Only the type the response is deserialized
        /// into differs, so both methods read one response through two models.
        /// </summary>
        public async Task<ServerDataAccessResult<UserProfileV2>> LoadUserProfileV2InfoData(bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUserProfileInfoUrl(await _userProfileService.GetProfile());

            return await GetData<UserProfileV2>(url, forceUpdate);
        }

        public async Task<ServerDataAccessResult<ReportListDto>> LoadReportList(bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUrlForReportList(await _userProfileService.GetProfile());

            return await GetData<ReportListDto>(url, forceUpdate);
        }

        /// <summary>
        /// The report parameters are handed to the URL builder rather than sent as a body, because
        /// GetData issues a read request with no payload.
        /// </summary>
        public async Task<ServerDataAccessResult<StartBuildingReportResultDto>> BuildReport(string reportUrl,
            Dictionary<string, string> reportParameters)
        {
            var url = _urlBuilder.GetUrlForBuildReport(reportUrl, reportParameters,
                await _userProfileService.GetProfile());

            return await GetData<StartBuildingReportResultDto>(url, true);
        }

        /// <summary>
        /// The queue Guid is the key shared by this status check, DownloadReport and
        /// OrderReportToEmail.
        /// </summary>
        public async Task<ServerDataAccessResult<JsonOperationResult>> GetReportBuildingStatus(
            Guid IdInQueue)
        {
            var url = _urlBuilder.GetUrlForReportStatus(IdInQueue,
                await _userProfileService.GetProfile());

            return await GetData<JsonOperationResult>(url, true);
        }

        /// <summary>
        /// Returns raw bytes from DownloadFile instead of deserialized JSON. The cancellation token
        /// is passed through so a long download can be stopped.
        /// </summary>
        public async Task<ServerDataAccessResult<byte[]>> DownloadReport(Guid IdInQueue,
            CancellationToken cancellation)
        {
            var url = _urlBuilder.GetUrlForDownloadReport(IdInQueue, await _userProfileService.GetProfile());

            return await _serverAccess.DownloadFile(url, cancellation);
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> OrderReportToEmail(Guid IdInQueue)
        {
            var url = _urlBuilder.GetUrlForOrderReportTOEmail(IdInQueue, await _userProfileService.GetProfile());

            return await GetData<JsonOperationResult>(url, true);
        }

        /// <summary>
        /// timeBegin and timeEnd go to the URL builder as given. No check here ensures that the
        /// start comes before the end.
        /// </summary>
        public async Task<ServerDataAccessResult<EventsJournal>> LoadEventsJournal(long nodeId,
                    DateTime timeBegin, DateTime timeEnd, bool joinEvents, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUrlForEventJournal(nodeId,
                timeBegin, timeEnd, joinEvents, await _userProfileService.GetProfile());

            return await GetData<EventsJournal>(url, forceUpdate);
        }

        /// <summary>
        /// withCoeff is forwarded to the URL builder; the range is passed through unchecked, as in
        /// LoadEventsJournal.
        /// </summary>
        public async Task<ServerDataAccessResult<NetworkSettings>> LoadPowerGridMetrics(
                long nodeId, DateTime timeBegin, DateTime timeEnd, bool withCoeff, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUrlForNetworkSettings(nodeId,
                timeBegin, timeEnd, withCoeff, await _userProfileService.GetProfile());

            return await GetData<NetworkSettings>(url, forceUpdate);
        }

        /// <summary>
        /// groupBy and dataType are passed on as raw ints. Their allowed values are not checked
        /// here.
        /// </summary>
        public async Task<ServerDataAccessResult<UnAccounted>> LoadUnAccountedConsumption(long nodeId,
                    DateTime timeBegin, DateTime timeEnd, bool withCoeff,
                    int groupBy, int dataType, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUrlForUnAccountedConsumption(nodeId,
                timeBegin, timeEnd, withCoeff, groupBy, dataType,
                await _userProfileService.GetProfile());

            return await GetData<UnAccounted>(url, forceUpdate);
        }

        /// <summary>
        /// typeId and detalized are forwarded to the main-tree URL as given.
        /// </summary>
        public async Task<ServerDataAccessResult<MainTreeData>> LoadMeterInfosV2(int typeId,
                    bool detalized, bool forceUpdate = false)
        {
            var url = _urlBuilder.GetUrlForGetMainTree(typeId, detalized,
                await _userProfileService.GetProfile());

            return await GetData<MainTreeData>(url, forceUpdate);
        }

        /// <summary>
        /// Reads the task list from the embedded JsonResource.TasksData string and always reports
        /// success. If that string is malformed, JsonConvert throws instead of producing a failed
        /// result, and a JSON null yields a null value.
        /// </summary>
        public async Task<ServerDataAccessResult<IEnumerable<OperatorApp.Core.Dto.TrackTypes.TaskDto>>> LoadTrackTasks()
        {
            var testJson = JsonResource.TasksData;

            var items = JsonConvert.DeserializeObject<IEnumerable<OperatorApp.Core.Dto.TrackTypes.TaskDto>>(testJson);

            return new ServerDataAccessResult<IEnumerable<OperatorApp.Core.Dto.TrackTypes.TaskDto>>(items,
                ConnectionResult.Success());
        }

        /// <summary>
        /// Completes without any request and returns success with a null value, as do the five post
        /// methods after it. Callers must therefore not rely on Value being set.
        /// </summary>
        public async Task<ServerDataAccessResult<JsonOperationResult>> PostConfirmReceiveData(
            ICollection<int> data)
        {
            await Task.CompletedTask;

            return new ServerDataAccessResult<JsonOperationResult>(null, ConnectionResult.Success());

        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterData(MeterSendDto data)
        {
            await Task.CompletedTask;

            return new ServerDataAccessResult<JsonOperationResult>(null, ConnectionResult.Success());
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterMountData(MeterMountSendDto data)
        {
            await Task.CompletedTask;

            return new ServerDataAccessResult<JsonOperationResult>(null, ConnectionResult.Success());
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostMeterPhoto(MeterSendPhoto data)
        {
            await Task.CompletedTask;

            return new ServerDataAccessResult<JsonOperationResult>(null, ConnectionResult.Success());
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostDetailState(
            MeterStatusSendDto meter)
        {
            await Task.CompletedTask;

            return new ServerDataAccessResult<JsonOperationResult>(null, ConnectionResult.Success());
        }

        public async Task<ServerDataAccessResult<JsonOperationResult>> PostRequestCurrentStatus(MeterStatusSendDto meter)
        {
            await Task.CompletedTask;

            return new ServerDataAccessResult<JsonOperationResult>(null, ConnectionResult.Success());
        }

        /// <summary>
        /// Only meter.MeterId feeds the URL, so a null meter throws before any request is made.
        /// </summary>
        public async Task<ServerDataAccessResult<IEnumerable<MeterCurrentDataDto>>> GetMountMeterData(
            TrackMeterReplace meter)
        {
            var url = _urlBuilder.GetUrlForGetMountMeterCurrentData(meter.MeterId,
                await _userProfileService.GetProfile());

            return await GetData<IEnumerable<MeterCurrentDataDto>>(url, true);
        }

        public async Task<ServerDataAccessResult<MeterReadState>> GetRequestCurrentStatus(int meterId)
        {
            var url = _urlBuilder.GetUrlForGetRequestCurrentStatus(meterId,
                await _userProfileService.GetProfile());

            // The read state changes between polls, so each call forces a fresh read.
            return await GetData<MeterReadState>(url, true);
        }

        #region private methods

        /// <summary>
        /// This is the funnel for the JSON read requests in this class. DownloadReport,
        /// PostMeterDataEntry, QueryServerInfo and GetJwtToken call the server-access layer
        /// directly instead.
        /// </summary>
        private async Task<ServerDataAccessResult<TResult>> GetData<TResult>(string url, bool forceUpdate = false)
           where TResult : class
        {
            return await _serverAccess.GetData<TResult>(url);
        }

        /// <summary>
        /// Awaits the profile and then builds the metadata URL, keeping LoadMeterDataEntryMetadata
        /// to a single line.
        /// </summary>
        private async Task<string> GetMeterDataEntryUrl(long nodeId)
            => _urlBuilder.GetMeterDataEntryMetadataUrl(nodeId, await _userProfileService.GetProfile());

        #endregion
    }
}
