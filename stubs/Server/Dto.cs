// Stand-in for the utility company's server: the wire shapes. Property names copy the app's DTOs
// (OperatorApp.Core.Dto.TrackTypes, Operator.Infrastructure.Dto, ...) one to one, because the app
// reads and writes them with Newtonsoft's default settings (C# property names).
namespace OperatorServer;

public class TaskDto
{
    public int Id { get; set; }
    public int TaskType { get; set; }            // 0 readings, 1 install, 2 replace, 4 restore communication, 5 verification
    public string Name { get; set; }
    public int UserCreatedId { get; set; }
    public DateTime DT_Created { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public DateTime TaskBeginFact { get; set; }  // not nullable in the app: MinValue until the first result
    public DateTime TaskEndFact { get; set; }    // MinValue until every meter has a result
    public int CompletedCount { get; set; }
    public float CompletedPercent { get; set; }
    public int PassedCount { get; set; }
    public float PassedPercent { get; set; }
    public int CalcBackground { get; set; }
    public List<TreeObjectDto> TaskDetails { get; set; } = new();
}

public class TreeObjectDto
{
    public int Id { get; set; }
    public int? ID_Point { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public int TypeId { get; set; }
    public bool IsRef { get; set; }
    public string ToolTip { get; set; }
    public int TariffCount { get; set; }
    public string Comment { get; set; }
    public List<int> Params { get; set; }
    public List<MeterDto> Meters { get; set; } = new();
    public bool IsMeterCommunication { get; set; }  // only for MPZ; the app reads it on replacement points
}

/// <summary>MeterDtoBase + MeterDto flattened. Id is the service task detail id.</summary>
public class MeterDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string Address { get; set; }
    public string Type { get; set; }
    public string SerialNumber { get; set; }
    public int? TypeId { get; set; }
    public int? ResourceType { get; set; }
    public int TariffCount { get; set; }
    public List<int> Params { get; set; }
    public string Comment { get; set; }
    public string ErrorMessage { get; set; }
    public List<TrackParamDto> Values { get; set; }
    public Dictionary<string, string> Properties { get; set; }
    public int IDPoint { get; set; }
    public string CustomerName { get; set; }
    public int? State { get; set; }              // 99 = alert for the operator, 100 = alert seen
    public int? ResultState { get; set; }        // 1 done, 2/3 no access, 10 nothing done; 99 = left out
    public List<TrackParamDto> MountValues { get; set; }
    public MeterMountDto MeterMount { get; set; }
}

public class MeterMountDto
{
    public string Name { get; set; }
    public string Type { get; set; }
    public string SerialNumber { get; set; }
    public int CanReadCurrents { get; set; }
    public int MeterDataState { get; set; }      // the replacement's read step: 1 sent, 2 success, 3 failed, 4 accepted
    public string OldMeterCommunicationType { get; set; }
    public string NewMeterCommunicationType { get; set; }
}

public class TrackParamDto
{
    public int ParamId { get; set; }
    public int ParamTypeId { get; set; }         // 2/4 active energy out/in, 6/8 reactive out/in
    public string ParamName { get; set; }
    public List<TrackValueDto> Values { get; set; } = new();
    public int? PrevIdUnits { get; set; }
}

public class TrackValueDto
{
    public DateTime? PrevDate { get; set; }
    public DateTime DateValue { get; set; }
    public int TariffNumber { get; set; }        // 0 total, 1..3 day/night/peak
    public string TariffName { get; set; }
    public double? PrevValue { get; set; }
    public double? PrevConsumption { get; set; }
}

public class MeterSendDtoBase
{
    public int Id { get; set; }
    public int IsValid { get; set; }
    public int IsDamaged { get; set; }
    public int IsSealDamaged { get; set; }
    public bool AccessDeniedCustomer { get; set; }
    public bool AccessDeniedObjective { get; set; }
    public string Comment { get; set; }
    public int ResultState { get; set; }
}

public class MeterSendDto : MeterSendDtoBase
{
    public List<TrackValuesSendDto> Values { get; set; }
}

public class TrackValuesSendDto
{
    public int ParamId { get; set; }
    public int TariffNumber { get; set; }
    public DateTime Date { get; set; }
    public double? Value { get; set; }
    public int? IDUnits { get; set; }
}

public class MeterMountSendDto : MeterSendDtoBase
{
    public int MeterDataState { get; set; }
    public DateTime? DismountDT { get; set; }
    public DateTime? MountDT { get; set; }
    public List<TrackValueMountSendDto> Values { get; set; }
}

public class TrackValueMountSendDto
{
    public int ParamId { get; set; }
    public int TariffNumber { get; set; }
    public double DisMountValue { get; set; }
    public double MountValue { get; set; }
}

public class MeterStatusSendDto
{
    public int Id { get; set; }
    public int MeterStatus { get; set; }
}

public class MeterCurrentDataDto
{
    public int DataType { get; set; }
    public int IDParam { get; set; }
    public int Rate { get; set; }
    public DateTime Date { get; set; }
    public float Value { get; set; }
}

public class MeterReadState
{
    public int ReadCurrentState { get; set; }
}

public class JsonOperationResult
{
    public string Error { get; set; } = "";
    public string Warning { get; set; } = "";
    public string Message { get; set; } = "";
    public int Result { get; set; }              // 0 ok, 1 error, 2 warning
    public object Tag { get; set; }
    public List<KeyValuePair<string, string>> Validations { get; set; }

    public static JsonOperationResult Ok(string message = "") => new() { Result = 0, Message = message };
    public static JsonOperationResult Fail(string error) => new() { Result = 1, Error = error };
    public static JsonOperationResult Warn(string warning) => new() { Result = 2, Warning = warning };
}

public class ServerInformation
{
    public string ServerVersion { get; set; }
    public List<string> SupportedApiVersions { get; set; }
}

public class CustomerMeterWithStatus
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool NeedVerification { get; set; }
    public bool TakenOffline { get; set; }
    public bool ManualInput { get; set; }
    public bool ValuesCanBeEntered { get; set; }
    public bool HasData { get; set; }
    public bool SwitchedOf { get; set; }
    public bool BelongSupplyPoint { get; set; }
    public List<RelayLoadStateDescription> LoadStates { get; set; } = new();
}

public class RelayLoadStateDescription
{
    public int LoadState { get; set; }
    public int RelayNumber { get; set; }
    public string RelayName { get; set; }
    public DateTime? Timestamp { get; set; }
}
