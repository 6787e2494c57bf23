/*
 * Declares the asynchronous data operations the app runs against the server: loading meters,
 * tasks, measuring complexes, profiles and entry metadata, posting meter data, photos and states,
 * and fetching reports. Every method returns its payload inside a ServerDataAccessResult, so all
 * callers receive results through the same wrapper type. Most loaders take a forceUpdate flag that
 * defaults to false.
 */
using Operator.Core.Dto.TrackTypes;
using Operator.Infrastructure.Dto;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace OperatorApp.Core.Interfaces
{
    public interface IDataProvider
    {
        Task<ServerDataAccessResult<List<CustomerMeterWithStatus>>> LoadMeterInfos(MetersRequest request, bool forceUpdate = false);

        Task<ServerDataAccessResult<IEnumerable<TaskDto>>> LoadTrackTasks();
        
        Task<ServerDataAccessResult<DeviceRegistryModel>> LoadMeasuringComplexInfo(MeasuringComplexRequest request, bool forceUpdate = false);
        
        Task<ServerDataAccessResult<ProfileInfoDto>> LoadProfileInfo(bool forceUpdate = false);

        Task<ServerDataAccessResult<ClientMeterDataEntryDto>> LoadMeterDataEntryMetadata(long nodeId, bool forceUpdate = false);

        /// <summary>
        /// userProfile defaults to null, so callers may omit it.
        /// </summary>
        Task<ServerDataAccessResult<ServerInformation>> QueryServerInfo(UserProfile userProfile = null);

        Task<ServerDataAccessResult<JsonOperationResult>> PostMeterDataEntry(long nodeId, ICollection<MeterDataEntryForPost> data);

        Task<ServerDataAccessResult<UserProfileInfoDto>> LoadUserProfileInfoData(bool forceUpdate = false);
        Task<ServerDataAccessResult<Operator.Infrastructure.Dto.UserProfileV2.UserProfileV2>> LoadUserProfileV2InfoData(bool forceUpdate = false);
        Task<ServerDataAccessResult<JsonOperationResult>> GetJwtToken();

        /// <summary>
        /// Only this operation takes a CancellationToken, so a report download can be aborted,
        /// while OrderReportToEmail for the same queue id cannot.
        /// </summary>
        Task<ServerDataAccessResult<byte[]>> DownloadReport(System.Guid idInQueue, CancellationToken cancellation);
        Task<ServerDataAccessResult<JsonOperationResult>> OrderReportToEmail(System.Guid idInQueue);

        //track
        Task<ServerDataAccessResult<JsonOperationResult>> PostConfirmReceiveData(ICollection<int> data);
        Task<ServerDataAccessResult<JsonOperationResult>> PostMeterData(MeterSendDto meter);
        Task<ServerDataAccessResult<JsonOperationResult>> PostMeterMountData(MeterMountSendDto meter);
        Task<ServerDataAccessResult<JsonOperationResult>> PostMeterPhoto(MeterSendPhoto meter);
        /// <summary>
        /// Takes the replacement meter and returns a sequence of current-data records rather than a
        /// single one.
        /// </summary>
        Task<ServerDataAccessResult<System.Collections.Generic.IEnumerable<MeterCurrentDataDto>>> GetMountMeterData(TrackMeterReplace meter);
        Task<ServerDataAccessResult<Operator.Infrastructure.Models.MeterReadState>> GetRequestCurrentStatus(int meterId);
        /// <summary>
        /// PostDetailState and PostRequestCurrentStatus take the same MeterStatusSendDto type.
        /// </summary>
        Task<ServerDataAccessResult<JsonOperationResult>> PostDetailState(MeterStatusSendDto meter);
        Task<ServerDataAccessResult<JsonOperationResult>> PostRequestCurrentStatus(MeterStatusSendDto meter);

    }
}
