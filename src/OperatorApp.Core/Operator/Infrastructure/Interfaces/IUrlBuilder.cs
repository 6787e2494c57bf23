/*
 * Declares how the app builds request URLs and the login form body for its server calls. Every
 * method takes the UserProfile the result is built for. Tree, grid, network and event methods
 * address a long nodeId and a DateTime range, while the tracking methods near the end take an int
 * meterId or no id at all. For reports, the list and build URLs come first, and the status,
 * download and email URLs all take the same Guid queue id.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Operator.Infrastructure.Dto;
using OperatorApp.Core.Dto;

namespace Operator.Infrastructure.Interfaces
{
    public interface IUrlBuilder
    {
        /// <summary>
        /// Returns form-encoded content rather than a URL, combining the profile with an auth token
        /// string.
        /// </summary>
        FormUrlEncodedContent GetFormContentForAuthentication(UserProfile userProfile, string authToken);
        /// <summary>
        /// The three GetUri overloads differ only in request type, so the compiler picks one by the
        /// static type of the request argument.
        /// </summary>
        string GetUri(MetersRequest request, UserProfile userProfile);
        string GetUri(MeasuringComplexRequest request, UserProfile userProfile);
        string GetUri(AccountingDataRequest request, UserProfile userProfile);
        string GetAuthUri(UserProfile userProfile);
        string GetProfileInfoUrl(UserProfile userProfile);
        string GetLogOffUrl(UserProfile userProfile);

        string GetMeterDataEntryMetadataUrl(long nodeId, UserProfile userProfile);

        string GetMeterDataEntryPostUrl(UserProfile userProfile);

        string GetUrlForServerCapabilities(UserProfile userProfile);

        string GetUserProfileInfoUrl(UserProfile userProfile);

        string GetUrlForgotPassword(UserProfile userProfile);

        string GetUrlForJwtToken(UserProfile userProfile);

        string GetUrlForReportList(UserProfile userProfile);

        /// <summary>
        /// Report parameters arrive as a string-to-string dictionary next to the report URL.
        /// </summary>
        string GetUrlForBuildReport(string reportUrl, Dictionary<string, string> reportParameters, UserProfile userProfile);

        string GetUrlForReportStatus(Guid IdInQueue, UserProfile userProfile);

        string GetUrlForDownloadReport(Guid IdInQueue, UserProfile userProfile);

        string GetUrlForOrderReportTOEmail(Guid IdInQueue, UserProfile userProfile);

        string GetUrlForEventJournal(long nodeId, DateTime timeBegin, DateTime timeEnd, bool joinEvents, UserProfile userProfile);

        string GetUrlForNetworkSettings(long nodeId, DateTime timeBegin, DateTime timeEnd, bool withCoeff, UserProfile userProfile);
        /// <summary>
        /// Callers that omit the trailing optional arguments get withTariffs true,
        /// needForecastedConsumption false and showAmount set to a fixed comma-separated list;
        /// groupBy and dataType are plain ints.
        /// </summary>
        string GetUrlForGridData(long nodeId, DateTime timeBegin, DateTime timeEnd, bool withCoeff, int groupBy, int dataType, bool getYears, UserProfile userProfile, bool withTariffs = true, bool needForecastedConsumption = false, string showAmount = "1,5,7,9" );
        /// <summary>
        /// Takes the same leading parameters as GetUrlForGridData, but has no getYears flag and no
        /// optional arguments.
        /// </summary>
        string GetUrlForUnAccountedConsumption(long nodeId, DateTime timeBegin, DateTime timeEnd, bool withCoeff, int groupBy,
            int dataType, UserProfile userProfile);

        string GetUrlForLoosesDetails(long nodeId, DateTime timeBegin, DateTime timeEnd, bool withCoeff, int groupBy,
            int dataType, UserProfile userProfile);

        string GetUrlForGetMainTree(int typeId, bool detalized, UserProfile userProfile);

        string GetUrlForGetTasks(UserProfile userProfile);
        string GetUrlForGetTasksReplace(UserProfile userProfile);
        string GetUrlForConfirmGetData(UserProfile userProfile);

        string GetUrlForPostMeterData(UserProfile userProfile);
        string GetUrlForPostMeterMountData(UserProfile userProfile);
        string GetUrlForPostMeterPhoto(UserProfile userProfile);

        /// <summary>
        /// Takes an int meterId, unlike the node-based methods above, which take a long nodeId.
        /// </summary>
        string GetUrlForGetMountMeterCurrentData(int meterId, UserProfile userProfile);
        string GetUrlForGetRequestCurrentStatus(int meterId, UserProfile userProfile);
        string GetUrlForPostDetailState(UserProfile userProfile);
        string GetUrlForPostRequestCurrentStatus(UserProfile userProfile);
    }
}
