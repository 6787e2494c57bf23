/*
 * Builds absolute server URLs, and the login form body, for each server call the app makes. Each
 * public method hands a relative path, sometimes with its own query string or a parameter
 * dictionary, to GetUri. GetUri joins that path to the profile's ServerUrl through GetFullUri and
 * appends the dictionary entries as escaped query pairs. No state is kept between calls. The
 * profile supplies the root each time, so the same instance serves whatever server the profile
 * points at.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Operator.Infrastructure.Interfaces;
using Newtonsoft.Json;

using System.Globalization;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Security;
using OperatorApp.Core.Dto;


namespace Operator.Infrastructure.Connectivity;



/// <summary>
///     Строитель запросов к серверу.
/// </summary>
public class UrlBuilder : IUrlBuilder
{
  private const string AuthUrl = @"Account\LogOn";

  //построить запрос
  private static string GetUri(string relativeUri, UserProfile userProfile, IDictionary<string, string> parameters = null)
  {
    // GetFullUri throws UriFormatException if the joined text is not an absolute URI, for example
    // when ServerUrl has no scheme.
    var uri = new UriBuilder(GetFullUri(relativeUri, userProfile));
    if (parameters != null)
    {
      // Query already holds any query string written into relativeUri, with its leading '?', so
      // the dictionary pairs are added after '&' instead of replacing it: "LoadState?Id=5" plus
      // {a: b} gives "?Id=5&a=b". Only values are escaped and keys go in as written. A null value
      // makes Uri.EscapeDataString throw.
      if (uri.Query != "")
        uri.Query += "&" + string.Join("&", parameters.Select(pair => pair.Key + "=" + Uri.EscapeDataString(pair.Value)));
      else
        uri.Query = string.Join("&", parameters.Select(pair => pair.Key + "=" + Uri.EscapeDataString(pair.Value)));
    }

    return uri.Uri.ToString();
  }

  #region [ Implementation of IUrlBuilder ]


  public FormUrlEncodedContent GetFormContentForAuthentication(UserProfile userProfile, string authToken)
  {
    // FormUrlEncodedContent encodes every field. RememberMe is always "true", the caller's token
    // goes in the __RequestVerificationToken field, and CaptchaToken is Transform.Password applied
    // to login and password joined with '|', as UTF-8.
    return new FormUrlEncodedContent(new[]
    {
        new KeyValuePair<string, string>("Login", userProfile.Login),
        new KeyValuePair<string, string>("Password", userProfile.Password),
        new KeyValuePair<string, string>("RememberMe", "true"),
        new KeyValuePair<string, string>("__RequestVerificationToken", authToken),
        new KeyValuePair<string, string>("CaptchaToken",  Transform.Password(userProfile.Login + "|" + userProfile.Password, Encoding.UTF8))
      }
    );
  }

  public string GetAuthUri(UserProfile userProfile)
  {
    return GetUri(@"Account/LogOn", userProfile);
  }

  public string GetLogOffUrl(UserProfile userProfile)
  {
    return GetUri(@"Account/LogOff", userProfile);
  }

  /// <summary>
  /// Получение url для запроса информации о профиле пользователя.
  /// </summary>
  /// <param name="userProfile"></param>
  /// <returns>Uri</returns>
  public string GetProfileInfoUrl(UserProfile userProfile)
  {
    return GetUri(@"Account/ProfileInfo", userProfile);
  }

  /// <summary>
  ///  Получение url для запроса спика показаний ПУ по указанной точке учёта.
  /// </summary>
  /// <param name="userProfile"></param>
  /// <param name="nodeId"></param>
  /// <returns>Uri</returns>
  public string GetMeterDataEntryMetadataUrl(long nodeId, UserProfile userProfile)
  {
    // nodeId is written into the path string itself, and GetUri keeps that query as it is because
    // no dictionary is passed.
    return GetUri(@"MeterDataEntry/LoadState?Id=" + nodeId, userProfile);
  }

  /// <summary>
  /// Получение url для отправки показаний ПУ на сервер.
  /// </summary>
  /// <param name="userProfile"></param>
  /// <returns>Uri</returns>
  public string GetMeterDataEntryPostUrl(UserProfile userProfile)
  {
    return GetUri(@"MeterDataEntry/Post", userProfile);
  }


  public string GetUrlForServerCapabilities(UserProfile userProfile)
  {
    return GetUri(@"ServiceTask/ServerInfo", userProfile);
  }

  public string GetUserProfileInfoUrl(UserProfile userProfile)
  {
    return GetUri(@"Account/UserProfile", userProfile);
  }

  public string GetUrlForgotPassword(UserProfile userProfile)
  {
    return GetUri(@"Account/ForgotPassword", userProfile);
  }

  public string GetUrlForJwtToken(UserProfile userProfile)
  {
    return GetUri(@"Home/GetJwtToken", userProfile);
  }
       
  public string GetUri(AccountingDataRequest request, UserProfile userProfile)
  {
    // The dates go through ConvertDateToUri and GroupBy is sent as its integer value. GetYears
    // becomes "True" or "False", as bool.ToString gives.
    return GetUri(@"AccountingData/GetConsumptionDataRated", userProfile, new Dictionary<string, string>
    {
      {"GroupBy",((int)request.GroupBy).ToString()},
      {"BeginDate", ConvertDateToUri(request.BeginDate)},
      {"EndDate", ConvertDateToUri(request.EndDate)},
      {"Id", request.NodeId.ToString()},
      {"GetYears", request.GetYears.ToString()} // Параметр для флага получения списка имеющихся за весь период годов для которых производился учет данных
    });
  }

  /// <summary>
  /// Invariant culture keeps the text the same on every device locale: 24-hour time, no fractional
  /// seconds and no time zone. This is the same shape as the "s" format used by the event and grid
  /// URLs.
  /// </summary>
  private static string ConvertDateToUri(DateTime date)
  {
    return date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
  }

  public string GetUri(MetersRequest request, UserProfile userProfile)
  {
    return GetUri(@"Account/MetersList", userProfile);
  }

  public string GetUri(MeasuringComplexRequest request, UserProfile userProfile)
  {
    // This date uses the invariant general format, month/day/year with a space before the time,
    // not ConvertDateToUri. Its slashes, colons and space are percent-escaped because it is a
    // query value.
    return GetUri(@"DeviceRegistry\GetData", userProfile, new Dictionary<string, string>
    {
      {"nodeId", request.NodeId.ToString()},
      {"date", request.DateTime.ToString(CultureInfo.InvariantCulture)},
      {"onlyGeneralData", request.OnlyGeneralData.ToString()}
    });
  }


  public string GetUrlForReportList(UserProfile userProfile)
  {
    return GetUri(@"ReportList/GetJsonModel",userProfile);
  }


  /// <summary>
  /// Полный путь к запрашиваемому ресурсу
  /// </summary>
  /// <param name="relativeUri">Ресурс</param>
  /// <param name="userProfile">Корневой путь задается в профиле. Туда добавляется ресурс путь</param>
  /// <returns></returns>
  private static Uri GetFullUri(string relativeUri, UserProfile userProfile)
  {
    // Trimming both sides joins root and path with exactly one slash: a ServerUrl ending in
    // "/app/" and "/Account/LogOn" give a URL ending in "/app/Account/LogOn". A path in the server
    // URL is kept, so the root may point at an application below the host.
    string root = userProfile.ServerUrl.TrimEnd('/');
    string relative = relativeUri.TrimStart('/');

    return new Uri(root + "/" + relative);
  }

  /// <summary>
  /// Создает полный url для построения отчета на сервере
  /// </summary>
  /// <param name="reportUrl">не полный путь получаем с сервера</param>
  /// <param name="reportParameters"></param>
  /// <param name="userProfile"></param>
  /// <returns></returns>
  public string GetUrlForBuildReport(string reportUrl, Dictionary<string, string> reportParameters, UserProfile userProfile)
  {
    // The first segment, with or without a leading slash: "/Ixrovel/Report/1" gives "ixrovel".
    var repUrlPart = reportUrl.TrimStart('/').Split('/')[0].ToLower(); // url полученный с сервера
    // Only the last segment of the server URL is compared with the report's first segment, and
    // both are lowercased first, so case does not matter.
    var serverUrlPart = userProfile.ServerUrl.TrimEnd('/');
    var serverNamePart = serverUrlPart.Substring(serverUrlPart.LastIndexOf('/') + 1).ToLower(); //ixrovel // url хоста                                                                                                                             //проверяем совпадает ли первое слово с названием приложения
    // On a match the server URL already ends with that segment, so the segment is cut from the
    // report path to keep it from repeating: server ".../app/" and report "/App/Report/1" give
    // ".../app/Report/1". Without a match the report path is appended whole.
    if (repUrlPart == serverNamePart)
    {
      // IndexOf starts at 1 to skip a leading slash and finds the end of the first segment; the
      // slash found there is kept. A matching report path needs a slash after its first segment,
      // or IndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
      reportUrl = reportUrl.Remove(0, reportUrl.IndexOf('/', 1)); //Например /Ixrovel/Report/CustomReport/1242634
    }

    // reportParameters become escaped query pairs, added after any query already present in
    // reportUrl.
    return GetUri(reportUrl, userProfile, reportParameters); // IXROVEL.SQL/Ixrovel/Report/CustomReport/1242634

  }

  /// <summary>
  /// Создает url для получения текущего статуса построения отчета.
  /// </summary>
  /// <param name="IdInQueue"></param>
  /// <param name="userProfile"></param>
  /// <returns></returns>
  public string GetUrlForReportStatus(Guid IdInQueue, UserProfile userProfile)
  {
    // The queue id is sent in Guid.ToString's default hyphenated form.
    return GetUri(@"Report\ReportStatus", userProfile, new Dictionary<string, string>
    {
      {"id", IdInQueue.ToString()}
    });
  }

  public string GetUrlForDownloadReport(Guid IdInQueue, UserProfile userProfile)
  {
    return GetUri(@"Report\Body", userProfile, new Dictionary<string, string>
    {
      {"id", IdInQueue.ToString()}
    });
  }

  public string GetUrlForOrderReportTOEmail(Guid IdInQueue, UserProfile userProfile)
  {
    // client is sent as the literal text "null", not left out.
    return GetUri(@"Report\OrderReportToEmail", userProfile, new Dictionary<string, string>
    {
      {"id", IdInQueue.ToString()},
      {"client", "null" }
    });
  }  

  public string GetUrlForEventJournal(long nodeId,
                                  DateTime timeBegin,
                                  DateTime timeEnd,
                                  bool joinEvents,
                                  UserProfile userProfile)
  {
    // "s" gives the invariant sortable form yyyy-MM-ddTHH:mm:ss, and joinEvents appears as "True"
    // or "False". Values built into the path string are not escaped by GetUri, unlike dictionary
    // values.
    string relativeUri = $"AccountingData/GetEvents?level={(int)ObjectType.Device}&pointIds={nodeId}&beginDate={timeBegin.ToString("s")}&endDate={timeEnd.ToString("s")}&joinEvents={joinEvents}";

    return GetUri(relativeUri, userProfile);
  }

  public string GetUrlForNetworkSettings(long nodeId,
                                    DateTime timeBegin,
                                    DateTime timeEnd,
                                    bool withCoeff,
                                    UserProfile userProfile)
  {
    string relativeUri = $"ServiceTask/GetPowerGridMetrics?level={(int)ObjectType.Device}&pointIds={nodeId}&beginDate={timeBegin.ToString("s")}&endDate={timeEnd.ToString("s")}&withCoeffs={withCoeff}";

    return GetUri(relativeUri, userProfile);
  }

  public string GetUrlForGridData(long nodeId,
                              DateTime timeBegin,
                              DateTime timeEnd,
                              bool withCoeff,
                              int groupBy,
                              int dataType,
                              bool getYears,
                              UserProfile userProfile,
                              bool withTariffs = true,              // Параметр запрещающий прогружать данные по тарифам
                              bool needForecastedConsumption = false,
                              string showAmount = "1,5,7,9")        // Параметр для отмены опроса энергоресурса потерь активных энергоресурсов и ТЕ-потерь. Они нам не нужны
  {
    // Only the arguments vary; every other query value is fixed in the string. showAmount is
    // inserted unescaped, so the caller's list, "1,5,7,9" by default, goes in as given. The bool
    // flags appear as "True" or "False".
    string relativeUri = $"AccountingData/GetGridData?ptIds=2,4,6,8&level={(int)ObjectType.Device}&pointIds={nodeId}&dataKind={dataType}&resourceTypeId=1&beginDate={timeBegin.ToString("s")}&endDate={timeEnd.ToString("s")}&groupBy={groupBy}&sumByPoint=false&withTariffs={withTariffs}&withCoeffs={withCoeff}&onlyTotals=false&cutFromEndDate=true&showAmount={showAmount}&GetYears={getYears}&NeedForecastedConsumption={needForecastedConsumption}";

    return GetUri(relativeUri, userProfile);
  }

  public string GetUrlForUnAccountedConsumption(long nodeId,
                                          DateTime timeBegin,
                                          DateTime timeEnd,
                                          bool withCoeff,
                                          int groupBy,
                                          int dataType,
                                          UserProfile userProfile)
  {
    // Same query shape as GetUrlForGridData, but with withTariffs and showAmount fixed and a
    // single ptIds value.
    string relativeUri = $"AccountingData/GetUnaccountedDetails?pointIds={nodeId}&ptIds=4&ByMeters=false&level={(int)ObjectType.Device}&dataKind={dataType}&resourceTypeId=1&beginDate={timeBegin.ToString("s")}&endDate={timeEnd.ToString("s")}&groupBy={groupBy}&sumByPoint=false&withTariffs=true&withCoeffs={withCoeff}&onlyTotals=false&cutFromEndDate=true&showAmount=1,5,7,9";

    return GetUri(relativeUri, userProfile);
  }

  public string GetUrlForLoosesDetails(long nodeId,
                                          DateTime timeBegin,
                                          DateTime timeEnd,
                                          bool withCoeff,
                                          int groupBy,
                                          int dataType,
                                          UserProfile userProfile)
  {
    // Differs from GetUrlForUnAccountedConsumption only in the action name.
    string relativeUri = $"AccountingData/GetLossesDetails?pointIds={nodeId}&ptIds=4&ByMeters=false&level={(int)ObjectType.Device}&dataKind={dataType}&resourceTypeId=1&beginDate={timeBegin.ToString("s")}&endDate={timeEnd.ToString("s")}&groupBy={groupBy}&sumByPoint=false&withTariffs=true&withCoeffs={withCoeff}&onlyTotals=false&cutFromEndDate=true&showAmount=1,5,7,9";

    return GetUri(relativeUri, userProfile);
  }


  /// <summary>
  /// Создает url для дерева учетов
  /// </summary>
  /// <param name="typeId">1 - электричество, 2 - тепло </param>
  /// <param name="detalized">true - до конца дерева</param>
  /// <param name="userProfile"></param>
  /// <returns></returns>
  public string GetUrlForGetMainTree(int typeId, bool detalized, UserProfile userProfile)
  {
    // detalized is written as "True" or "False".
    string relativeUri = $"AccountingData/GetMainTree?resourceTypeId={typeId}&isDetalized={detalized}";

    return GetUri(relativeUri, userProfile);
  }

  /// <summary>
  /// распоряжения
  /// </summary>
  /// <param name="userProfile"></param>
  /// <returns></returns>
  public string GetUrlForGetTasks(UserProfile userProfile)
  {

    return GetUri(@"ServiceTask/GetData", userProfile);
  }

  public string GetUrlForGetTasksReplace(UserProfile userProfile)
  {

    return GetUri(@"ServiceTask/GetDataReplace", userProfile);
  }

  public string GetUrlForConfirmGetData(UserProfile userProfile)
  {
    return GetUri(@"ServiceTask/LoadServiceTaskDetailIds", userProfile);
  }

  public string GetUrlForPostMeterData(UserProfile userProfile)
  {

    return GetUri(@"ServiceTask/Post", userProfile);
  }  

  public string GetUrlForPostMeterMountData(UserProfile userProfile)
  {

    return GetUri(@"ServiceTask/PostMount", userProfile);
  }

  public string GetUrlForPostMeterPhoto(UserProfile userProfile)
  {
    return GetUri(@"ServiceTask/SaveDocument", userProfile);
  }

  public string GetUrlForGetMountMeterCurrentData(int meterId, UserProfile userProfile)
  {
    // The meterId argument is sent as serviceTaskDetailId.
    string relativeUri = $"ServiceTask/GetMeterCurrentData?serviceTaskDetailId={meterId}";
    return GetUri(relativeUri, userProfile);
  }

  public string GetUrlForGetRequestCurrentStatus(int meterId, UserProfile userProfile)
  {
    // meterId is sent as serviceTaskDetailId, as in the current-data URL.
    string relativeUri = $"ServiceTask/GetRequestCurrentStatus?serviceTaskDetailId={meterId}";
    return GetUri(relativeUri, userProfile);
  }

  public string GetUrlForPostDetailState(UserProfile userProfile)
  {
    return GetUri(@"ServiceTask/PostDetailState", userProfile);
  }

  public string GetUrlForPostRequestCurrentStatus(UserProfile userProfile)
  {
    return GetUri(@"ServiceTask/PostRequestCurrentStatus", userProfile);
  }

  #endregion
}
