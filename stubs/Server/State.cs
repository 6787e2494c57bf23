// Stand-in for the utility company's server: its in-memory state, loaded from seed.json and changed
// only by what the app posts. Not the real server.
namespace OperatorServer;

public class Seed
{
    public string ServerVersion { get; set; }
    public List<string> SupportedApiVersions { get; set; }
    public List<OperatorAccount> Operators { get; set; } = new();
    /// <summary>Registers of the meters that can be read remotely, by service task detail id.</summary>
    public Dictionary<int, List<Register>> Registers { get; set; } = new();
    /// <summary>When the seeded registers were last read (before the app asks for a new read).</summary>
    public DateTime RegistersDate { get; set; }
}

public class OperatorAccount
{
    public int Id { get; set; }
    public string Login { get; set; }
    public string Password { get; set; }
    public string Name { get; set; }
    public List<TaskDto> Tasks { get; set; } = new();
}

public class Register
{
    public string Name { get; set; }             // for people reading the seed; not sent
    public int DataType { get; set; }
    public int IDParam { get; set; }
    public int Rate { get; set; }
    public float Value { get; set; }
}

/// <summary>One service task detail (= one meter of a task) and what the server knows about it.</summary>
public class Detail
{
    public OperatorAccount Operator;
    public TaskDto Task;
    public MeterDto Meter;
    public List<Register> Registers = new();
    public DateTime RegistersDate;
    public bool Received;
    public int Polls;
    public MeterSendDtoBase LastReport;
    public List<string> Documents = new();
}

public class ServerState
{
    public readonly Seed Seed;
    public readonly Dictionary<int, Detail> Details = new();
    public readonly Dictionary<string, OperatorAccount> Sessions = new();
    public readonly HashSet<string> Tokens = new();

    public ServerState(Seed seed)
    {
        Seed = seed;
        foreach (var op in seed.Operators)
            foreach (var task in op.Tasks)
                foreach (var point in task.TaskDetails)
                    foreach (var meter in point.Meters)
                        Details[meter.Id] = new Detail
                        {
                            Operator = op, Task = task, Meter = meter, RegistersDate = seed.RegistersDate,
                            Registers = seed.Registers.TryGetValue(meter.Id, out var regs) ? regs : new List<Register>()
                        };
    }

    public static string NewToken() => Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(24));

    public Detail Find(OperatorAccount op, int id) =>
        Details.TryGetValue(id, out var d) && d.Operator == op ? d : null;

    public List<TaskDto> GetTasks(OperatorAccount op)
    {
        foreach (var task in op.Tasks)
        {
            var meters = task.TaskDetails.SelectMany(p => p.Meters).ToList();
            task.CompletedCount = meters.Count(m => m.ResultState == 1);
            task.PassedCount = meters.Count(m => m.ResultState is 2 or 3 or 10);
            task.CompletedPercent = meters.Count == 0 ? 0 : 100f * task.CompletedCount / meters.Count;
            task.PassedPercent = meters.Count == 0 ? 0 : 100f * task.PassedCount / meters.Count;
        }
        return op.Tasks;
    }

    public IEnumerable<MeterDto> Meters(OperatorAccount op) =>
        op.Tasks.SelectMany(t => t.TaskDetails).SelectMany(p => p.Meters);

    /// <summary>Marks the task started / finished once results come in.</summary>
    private static void Touch(Detail d)
    {
        var now = DateTime.UtcNow;
        if (d.Task.TaskBeginFact == DateTime.MinValue) d.Task.TaskBeginFact = now;
        if (d.Task.TaskEndFact == DateTime.MinValue && d.Task.TaskDetails.SelectMany(p => p.Meters).All(m => m.ResultState is not null and not 99))
            d.Task.TaskEndFact = now;
    }

    private static TrackValueDto Tariff(List<TrackParamDto> ps, int paramId, int tariff) =>
        ps?.FirstOrDefault(p => p.ParamId == paramId)?.Values.FirstOrDefault(v => v.TariffNumber == tariff);

    /// <summary>A value for a parameter/tariff the meter does not have: error, nothing stored.</summary>
    private static (JsonOperationResult, string) Unknown(int id, List<string> unknown) =>
        (JsonOperationResult.Fail("Не найдены параметры/тарифы: " + string.Join(", ", unknown)), $"meter {id}: unknown [{string.Join(", ", unknown)}], nothing stored");

    private static string Flags(MeterSendDtoBase r) =>
        $"valid={r.IsValid} damaged={r.IsDamaged} seal={r.IsSealDamaged} deniedCustomer={r.AccessDeniedCustomer} deniedOther={r.AccessDeniedObjective} comment=\"{r.Comment}\"";

    /// <summary>POST ServiceTask/Post: readings become the meter's previous values.</summary>
    public (JsonOperationResult, string) PostReadings(OperatorAccount op, MeterSendDto dto)
    {
        if (dto == null) return (JsonOperationResult.Fail("Неверный формат данных"), "bad body");
        var d = Find(op, dto.Id);
        if (d == null) return (JsonOperationResult.Fail($"Неизвестный прибор учёта {dto.Id}"), $"unknown detail {dto.Id}");
        if (d.Task.TaskType != 0) return (JsonOperationResult.Fail($"Прибор учёта {dto.Id} относится к заданию на замену"), $"detail {dto.Id} is not a readings task");
        var unknown = (dto.Values ?? new()).Where(v => Tariff(d.Meter.Values, v.ParamId, v.TariffNumber) == null).Select(v => $"{v.ParamId}/T{v.TariffNumber}").ToList();
        if (unknown.Count > 0) return Unknown(dto.Id, unknown);
        var stored = new List<string>();
        foreach (var v in dto.Values ?? new())
        {
            var p = d.Meter.Values.First(x => x.ParamId == v.ParamId);
            var tv = Tariff(d.Meter.Values, v.ParamId, v.TariffNumber);
            if (v.Value == null) continue;
            tv.PrevConsumption = tv.PrevValue.HasValue ? Math.Round(v.Value.Value - tv.PrevValue.Value, 6) : null;
            tv.PrevValue = v.Value;
            tv.PrevDate = v.Date;
            tv.DateValue = v.Date;
            if (v.IDUnits.HasValue) p.PrevIdUnits = v.IDUnits;
            stored.Add($"{v.ParamId}/T{v.TariffNumber}={v.Value}");
        }
        d.Meter.ResultState = dto.ResultState != 0 ? dto.ResultState
            : stored.Count > 0 ? 1 : dto.AccessDeniedCustomer ? 2 : dto.AccessDeniedObjective ? 3 : 10;
        d.LastReport = dto;
        Touch(d);
        return (JsonOperationResult.Ok(), $"meter {dto.Id}: ResultState={d.Meter.ResultState} values [{string.Join(", ", stored)}] {Flags(dto)}");
    }

    /// <summary>POST ServiceTask/PostMount: the removed meter's last readings, dates and result.</summary>
    public (JsonOperationResult, string) PostMount(OperatorAccount op, MeterMountSendDto dto)
    {
        if (dto == null) return (JsonOperationResult.Fail("Неверный формат данных"), "bad body");
        var d = Find(op, dto.Id);
        if (d == null) return (JsonOperationResult.Fail($"Неизвестный прибор учёта {dto.Id}"), $"unknown detail {dto.Id}");
        if (d.Meter.MeterMount == null) return (JsonOperationResult.Fail($"Прибор учёта {dto.Id} не относится к заданию на замену"), $"detail {dto.Id} is not a replacement");
        var unknown = (dto.Values ?? new()).Where(v => Tariff(d.Meter.MountValues, v.ParamId, v.TariffNumber) == null).Select(v => $"{v.ParamId}/T{v.TariffNumber}").ToList();
        if (unknown.Count > 0) return Unknown(dto.Id, unknown);
        var stored = new List<string>();
        foreach (var v in dto.Values ?? new())
        {
            var tv = Tariff(d.Meter.MountValues, v.ParamId, v.TariffNumber);
            tv.PrevConsumption = tv.PrevValue.HasValue ? Math.Round(v.DisMountValue - tv.PrevValue.Value, 6) : null;
            tv.PrevValue = v.DisMountValue;
            tv.PrevDate = dto.DismountDT ?? DateTime.UtcNow;
            tv.DateValue = tv.PrevDate.Value;
            stored.Add($"{v.ParamId}/T{v.TariffNumber} old={v.DisMountValue} new={v.MountValue}");
        }
        d.Meter.ResultState = dto.ResultState;
        d.Meter.MeterMount.MeterDataState = dto.MeterDataState;
        d.LastReport = dto;
        Touch(d);
        return (JsonOperationResult.Ok(), $"replacement {dto.Id}: ResultState={dto.ResultState} MeterDataState={dto.MeterDataState} dismount={dto.DismountDT:s} mount={dto.MountDT:s} values [{string.Join(", ", stored)}] {Flags(dto)}");
    }

    /// <summary>POST ServiceTask/LoadServiceTaskDetailIds: receipt of these details confirmed.</summary>
    public (JsonOperationResult, string) ConfirmReceipt(OperatorAccount op, List<long> ids)
    {
        if (ids == null) return (JsonOperationResult.Fail("Неверный формат данных"), "bad body");
        var unknown = new List<long>();
        foreach (var id in ids)
        {
            var d = id is > 0 and <= int.MaxValue ? Find(op, (int)id) : null;
            if (d == null) unknown.Add(id); else d.Received = true;
        }
        var note = $"received [{string.Join(",", ids.Except(unknown))}]" + (unknown.Count > 0 ? $" unknown [{string.Join(",", unknown)}]" : "");
        return (unknown.Count > 0 ? JsonOperationResult.Warn("Неизвестные идентификаторы: " + string.Join(", ", unknown)) : JsonOperationResult.Ok(), note);
    }

    /// <summary>POST ServiceTask/PostDetailState: the meter's state (100 = alert seen).</summary>
    public (JsonOperationResult, string) PostDetailState(OperatorAccount op, MeterStatusSendDto dto)
    {
        if (dto == null) return (JsonOperationResult.Fail("Неверный формат данных"), "bad body");
        var d = Find(op, dto.Id);
        if (d == null) return (JsonOperationResult.Fail($"Неизвестный прибор учёта {dto.Id}"), $"unknown detail {dto.Id}");
        var old = d.Meter.State;
        d.Meter.State = dto.MeterStatus;
        return (JsonOperationResult.Ok(), $"meter {dto.Id}: State {old} -> {dto.MeterStatus}");
    }

    /// <summary>POST ServiceTask/PostRequestCurrentStatus: 0 = read the meter now, 4 = accept the data read.</summary>
    public (JsonOperationResult, string) PostRequestCurrentStatus(OperatorAccount op, MeterStatusSendDto dto)
    {
        if (dto == null) return (JsonOperationResult.Fail("Неверный формат данных"), "bad body");
        var d = Find(op, dto.Id);
        if (d == null) return (JsonOperationResult.Fail($"Неизвестный прибор учёта {dto.Id}"), $"unknown detail {dto.Id}");
        var mount = d.Meter.MeterMount;
        if (mount == null) return (JsonOperationResult.Fail($"Прибор учёта {dto.Id} не относится к заданию на замену"), $"detail {dto.Id} is not a replacement");
        switch (dto.MeterStatus)
        {
            case 0:
                mount.MeterDataState = 1;
                d.Polls = 0;
                return (JsonOperationResult.Ok(), $"meter {dto.Id}: read requested, state 1 (sent)");
            case 4 when mount.MeterDataState == 2:
                mount.MeterDataState = 4;
                return (JsonOperationResult.Ok(), $"meter {dto.Id}: data accepted, state 4");
            case 4:
                return (JsonOperationResult.Warn("Нет успешно считанных данных для подтверждения"), $"meter {dto.Id}: accept refused, state {mount.MeterDataState}");
            default:
                return (JsonOperationResult.Fail($"Неизвестный статус {dto.MeterStatus}"), $"meter {dto.Id}: unknown status {dto.MeterStatus}");
        }
    }

    /// <summary>GET ServiceTask/GetRequestCurrentStatus: 1 on the first poll after a request, then 2 or 3.</summary>
    public (MeterReadState, string) GetRequestCurrentStatus(Detail d)
    {
        var mount = d.Meter.MeterMount;
        if (mount.MeterDataState == 1 && d.Polls++ > 0)
        {
            mount.MeterDataState = d.Registers.Count > 0 ? 2 : 3;
            if (mount.MeterDataState == 2) d.RegistersDate = DateTime.UtcNow;
            return (new MeterReadState { ReadCurrentState = mount.MeterDataState }, $"meter {d.Meter.Id}: read finished, state {mount.MeterDataState}");
        }
        return (new MeterReadState { ReadCurrentState = mount.MeterDataState }, $"meter {d.Meter.Id}: state {mount.MeterDataState}");
    }

    public List<MeterCurrentDataDto> CurrentData(Detail d) =>
        d.Registers.Select(r => new MeterCurrentDataDto { DataType = r.DataType, IDParam = r.IDParam, Rate = r.Rate, Date = d.RegistersDate, Value = r.Value }).ToList();

    public List<CustomerMeterWithStatus> MetersList(OperatorAccount op) =>
        Meters(op).Select(m => new CustomerMeterWithStatus
        {
            Id = m.Id,
            Name = m.Name,
            ManualInput = m.MeterMount == null,
            ValuesCanBeEntered = m.MeterMount == null && m.ResultState == null,
            HasData = (m.Values ?? m.MountValues ?? new()).Any(p => p.Values.Any(v => v.PrevValue.HasValue)),
        }).ToList();
}
