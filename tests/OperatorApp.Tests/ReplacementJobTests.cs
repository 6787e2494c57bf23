/*
 * Plays the meter replacement job through scripted runs. It checks the screens printed before
 * chosen inputs, the rows stored in the app's SQLite file and the requests in _server.Log.
 * OpenReplacedMeter reaches the replaced meter. RemoveAndFillInstall extends it with the dismount
 * readings, the tap that completes removal and the install readings, so tests append only their
 * own steps. Where order matters, it is checked by comparing IndexOf positions of log lines.
 */
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using OperatorApp.Infrastructure.DataAccess;
using OperatorApp.Resources;

namespace OperatorApp.Tests;

/// <summary>
/// The replacement of a meter as a user does it in the host, against the server stand-in: the removal
/// of the old meter (MeterRemovalPage), the install of the new one (MeterInstallPage) and the reading
/// of its current data.
/// </summary>
public class ReplacementJobTests : IDisposable
{
    private readonly ServerFixture _server = new();
    private readonly string _data = Path.Combine(Path.GetTempPath(), $"operator-app-{Guid.NewGuid():N}");

    public void Dispose() => _server.Dispose();

    /// <summary>
    /// Taps the replacement task, its point and the meter in turn, waiting after each so the page
    /// is printed before the next tap.
    /// </summary>
    private static readonly string[] OpenReplacedMeter =
    {
        "tap \"Замена ПУ: ул. Гагарина\"", "wait 1", "tap \"ТП-7, ул. Гагарина, 10\"", "wait 1", "tap \"Нежилое помещение 1\"", "wait 2"
    };

    /// <summary>
    /// Begins with OpenReplacedMeter, so a test that needs extra taps on the removal page can split
    /// it with Skip(OpenReplacedMeter.Length).
    /// </summary>
    private static readonly string[] RemoveAndFillInstall = OpenReplacedMeter.Concat(new[]
    {
        "type \"Общий тариф\" 37100.5", "type \"Дневной тариф\" 26000", "type \"Ночной тариф\" 11100.5",
        "tap \"Счетчик демонтирован\"", "wait MeterInstallPage", "wait 1",
        "type \"Общий тариф\" 12.5", "type \"Дневной тариф\" 8.25", "type \"Ночной тариф\" 4.25"
    }).ToArray();

    private string RunLoggedIn(params string[] script) => _server.RunLoggedIn(_data, script);

    /// <summary>The last screen the host printed before it took this input line.</summary>
    private static string ScreenBefore(string output, string input)
    {
        // Keeps the output before the echo "> input", then its last "== " header onward, giving
        // the screen shown when that input was read. An input that never ran makes IndexOf return
        // -1, and Substring throws.
        var upTo = output.Substring(0, output.IndexOf("> " + input));
        return upTo.Substring(upTo.LastIndexOf("== "));
    }

    [Fact]
    public void RemovalRefusesAnEmptyReadingThenStoresTheDismountValuesAndLeadsToTheInstallPage()
    {
        // Removal is tried first with only two of the three tariffs, so the first "Счетчик
        // демонтирован" tap must be refused. The night tariff is then typed and the tap repeated.
        var output = RunLoggedIn(OpenReplacedMeter.Concat(new[]
        {
            "type \"Общий тариф\" 37100.5", "type \"Дневной тариф\" 26000", "tap \"Счетчик демонтирован\"", "wait 1",
            "type \"Ночной тариф\" 11100.5", "tap \"Счетчик демонтирован\"", "wait MeterInstallPage", "wait 1"
        }).ToArray());

        var opened = ScreenBefore(output, "type \"Общий тариф\" 37100.5");
        Assert.Contains("== MeterRemovalPage", opened);
        // The regex ties the label to the very next printed line, so it checks that the checkbox
        // right after "Соответствует" is the active one.
        Assert.Matches(new Regex("label \"Соответствует\"\n +\\d+ +image checkbox_active.png\n"), opened);
        var refused = ScreenBefore(output, "type \"Ночной тариф\" 11100.5");
        Assert.Contains("== MeterRemovalPage", refused);
        Assert.Contains($"label \"{MainResourceFile.NotEnteredDescription}\"", refused);
        Assert.Contains("== MeterInstallPage", output);
        Assert.Contains("label \"Меркурий 234 ARTM-03 №45890123\"", output.Substring(output.LastIndexOf("== MeterInstallPage")));

        // The test opens the app's database file under _data itself. Pooling=False stops SQLite
        // from keeping the file open after the context is disposed.
        var options = new DbContextOptionsBuilder<OperatorDbContext>().UseSqlite($"Filename={Path.Combine(_data, "files", "EnergoOperatorData.db")};Pooling=False").Options;
        using var db = new OperatorDbContext(options);
        var removal = db.ReplaceMeters.Include(m => m.Values).Include(m => m.MeterRemove).Single(m => m.MeterId == 4001);
        // Ordered by tariff number, the old values must be the three typed readings: total, day,
        // night.
        Assert.Equal(new double?[] { 37100.5, 26000, 11100.5 }, removal.Values.OrderBy(v => v.TariffNumber).Select(v => v.OldMeterValue));
        Assert.NotNull(removal.DisMountDT);
        Assert.True(removal.MeterRemove.Completed);

        // A new run opening the same meter must go straight to the install page, because the
        // stored removal is completed.
        var reopened = ServerFixture.RunApp(_data, OpenReplacedMeter);
        Assert.Contains("== MeterInstallPage", reopened);
        Assert.DoesNotContain("== MeterRemovalPage", reopened);
    }

    [Fact]
    public void InstallIsStoredAndSentAsMountDataOnSync()
    {
        // The seal-violation tap goes on the removal page ahead of the dismount readings. To fit
        // it in, RemoveAndFillInstall is split after its OpenReplacedMeter part.
        var output = RunLoggedIn(OpenReplacedMeter.Append("tap \"Нарушение пломбы\"").Concat(RemoveAndFillInstall.Skip(OpenReplacedMeter.Length)).Concat(new[]
        {
            "type \"Добавить комментарий\" Пломба 0042", "type \"time \" 10:45", "tap \"Завершить\"", "wait 2", "back", "wait 2",
            "tap \"Обновить\"", "wait 3"
        }).ToArray());

        // The screen before "back" is the one after Завершить, where the point must show the OK
        // icon.
        Assert.Matches(new Regex("label \"Нежилое помещение 1\"\n +\\d+ +image ic_status_ok.png\n"), ScreenBefore(output, "back"));
        // Only today's date is fixed for dismount, since the script sets no dismount time. Mount
        // uses the typed 10:45.
        Assert.Contains($"replacement 4001: ResultState=1 MeterDataState=0 dismount={DateTime.Today:yyyy-MM-dd}T", _server.Log);
        Assert.Contains($"mount={DateTime.Today:yyyy-MM-dd}T10:45:00 values [40011/T0 old=37100.5 new=12.5, 40011/T1 old=26000 new=8.25, 40011/T2 old=11100.5 new=4.25]", _server.Log);
        // seal=1 comes from the seal-violation tap, and the comment is the typed text.
        Assert.Contains("valid=0 damaged=0 seal=1 deniedCustomer=False deniedOther=False comment=\"Пломба 0042\"", _server.Log);
    }

    [Fact]
    public void RemovalWithNoAccessIsSentWithTheCustomerResult()
    {
        RunLoggedIn(OpenReplacedMeter.Concat(new[]
        {
            "tap \"Нет доступа по вине потребителя\"", "wait 1", "tap \"Завершить работу с прибором\"", "wait 2", "back", "wait 1",
            "tap \"Обновить\"", "wait 3"
        }).ToArray());

        // A no-access removal must be sent with ResultState 2, empty dates and values, and
        // deniedCustomer True.
        Assert.Contains("replacement 4001: ResultState=2 MeterDataState=0 dismount= mount= values [] valid=0 damaged=0 seal=0 deniedCustomer=True", _server.Log);
    }

    [Fact]
    public void APhotoTakenFromTheGalleryCameraSlotIsShownOnTheRemovalPage()
    {
        // The photo sits directly in _data, and its full path is typed as an input line after the
        // second permission prompt.
        var photo = Path.Combine(Directory.CreateDirectory(_data).FullName, "camera.png");
        File.WriteAllBytes(photo, Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));

        var output = RunLoggedIn(OpenReplacedMeter.Concat(new[]
        {
            "tap \"Загрузить фото\"", "Разрешить", "wait item 1:", "tap \"item 1:\"", "Разрешить", photo, "wait 1", "show"
        }).ToArray());

        Assert.Contains($"image {photo}", output.Substring(output.LastIndexOf("== MeterRemovalPage")));
    }

    [Fact]
    public void CommunicationEditClosedWithoutAChoiceKeepsTheMetersType()
    {
        // Opening the communication-type editor and closing it with Готово without a choice must
        // neither crash the app nor change the shown GSM.
        var output = RunLoggedIn(RemoveAndFillInstall.Concat(new[] { "tap \"Тип связи\"", "wait 1", "tap \"Готово\"", "wait 1" }).ToArray());

        Assert.DoesNotContain("the app crashed", output);
        Assert.Matches(new Regex("label \"Тип связи\"\n +\\d+ +label \"GSM\"\n"), output.Substring(output.LastIndexOf("== MeterInstallPage")));
    }

    [Fact]
    public void CompleteAndReadSendsTheMountThenPollsTheReadUntilSuccess()
    {
        // After requesting current data, the script goes back three times to the task list and
        // waits for the info icon there.
        var output = RunLoggedIn(RemoveAndFillInstall.Concat(new[]
        {
            "tap \"Текущие показания\"", "wait 2", "back", "wait 1", "back", "wait 1", "back", "wait info_black.png", "wait 1"
        }).ToArray());

        Assert.Contains("button \"Закрыть\"", ScreenBefore(output, "back"));
        var log = _server.Log;
        // Each IndexOf finds the first matching log line. The assert needs all of them present, in
        // the order mount, request, poll at state 1, poll at state 2, and prints the whole log on
        // failure.
        var mount = log.IndexOf("POST /ServiceTask/PostMount -> 200 [operator1] Result=0 replacement 4001: ResultState=1");
        var request = log.IndexOf("POST /ServiceTask/PostRequestCurrentStatus -> 200 [operator1] Result=0 meter 4001: read requested, state 1 (sent)");
        var poll = log.IndexOf("GET /ServiceTask/GetRequestCurrentStatus?serviceTaskDetailId=4001 -> 200 [operator1] meter 4001: state 1");
        var success = log.IndexOf("GET /ServiceTask/GetRequestCurrentStatus?serviceTaskDetailId=4001 -> 200 [operator1] meter 4001: read finished, state 2");
        Assert.True(mount >= 0 && mount < request && request < poll && poll < success, log);
        var taskList = output.Substring(output.LastIndexOf("== TrackManPage"));
        Assert.Matches(new Regex("label \"Замена ПУ: ул. Гагарина\"\n +\\d+ +image info_black.png\n"), taskList);
        // The hourglass must appear after the read request, while the read is pending.
        Assert.Contains("image hourglass_empty.png", output.Substring(output.IndexOf("> tap \"Текущие показания\"")));
    }

    [Fact]
    public void NetworkSettingsShowTheCurrentValuesAndAcceptAReadOnTheServer()
    {
        // The run waits until today's UTC date is printed before tapping Принять.
        var output = RunLoggedIn(OpenReplacedMeter.Concat(new[]
        {
            "type \"Общий тариф\" 37100.5", "type \"Дневной тариф\" 26000", "type \"Ночной тариф\" 11100.5",
            "tap \"Счетчик демонтирован\"", "wait MeterInstallPage", "wait 1", "tap \"Параметры сети\"", "wait Частота, Гц",
            "pick \"Точность\" 0", "tap \"Отображаемый период\"", "tap \"Текущие показания\"",
            $"wait {DateTime.UtcNow:dd.MM.yyyy}", "tap \"Принять\"", "wait MeterInstallPage"
        }).ToArray());

        var values = ScreenBefore(output, "pick \"Точность\" 0");
        Assert.Contains("== NetworkSettingsPage", values);
        // Values first show two decimals. After picking precision 0, the same voltage shows as
        // 230, rounded from 229.93.
        Assert.Matches(new Regex("label \"Напряжение, В\"\n +\\d+ +label \"229.93\"\n +\\d+ +label \"A \\(AB\\)\"\n +\\d+ +label \"229.80\""), values);
        Assert.Contains("label \"Полная мощность, кВА\"", values);
        Assert.Matches(new Regex("label \"Напряжение, В\"\n +\\d+ +label \"230\"\n"), ScreenBefore(output, "tap \"Отображаемый период\""));
        var log = _server.Log;
        var request = log.IndexOf("meter 4001: read requested, state 1 (sent)");
        var accepted = log.IndexOf("POST /ServiceTask/PostRequestCurrentStatus -> 200 [operator1] Result=0 meter 4001: data accepted, state 4");
        // The accepted data must reach the server after the read request.
        Assert.True(request >= 0 && request < accepted, log);
        Assert.Contains("== MeterInstallPage", output.Substring(output.LastIndexOf("> tap \"Принять\"")));
    }
}
