/*
 * Drives whole user jobs (logging in, opening tasks, points and meters, entering readings,
 * attaching photos, syncing), then checks the printed screens and _server.Log. _server is made per
 * test instance and released in Dispose. All runs of one test share _data, so a later RunApp
 * starts logged in with what earlier runs saved. One test disposes the server midway and starts
 * another ServerFixture on the same Url, to play an outage and a recovery.
 */
namespace OperatorApp.Tests;

/// <summary>
/// The jobs run as a user runs them: the app in the host, typing and tapping, against the server stand-in.
/// </summary>
public class AppJobTests : IDisposable
{
    private readonly ServerFixture _server = new();
    private readonly string _data = Path.Combine(Path.GetTempPath(), $"operator-app-{Guid.NewGuid():N}");

    public void Dispose() => _server.Dispose();

    /// <summary>
    /// Binds the shared data folder, so each test passes only its script lines.
    /// </summary>
    private string RunLoggedIn(params string[] script) => _server.RunLoggedIn(_data, script);

    [Fact]
    public void LogInRefusesAWrongPasswordThenListsTheTasksAndStartsThereNextTime()
    {
        // The login lines from _server.LogIn("wrong") run first and must be refused. The password
        // is then retyped as pass1, and the run waits for the task list.
        var first = ServerFixture.RunApp(_data, _server.LogIn("wrong").Concat(new[] { "type \"Пароль\" pass1", "tap \"Войти\"", "wait Снятие показаний" }).ToArray());
        Assert.Contains("== RegistrationPage", first);
        Assert.Contains("Ошибка аутентификации", first);
        Assert.Contains("== TrackManPage", first);
        Assert.Contains("Замена ПУ: ул. Гагарина", first);
        // The server log must show this exact id list as received.
        Assert.Contains("received [3001,3002,3003,3004,4001,4002]", _server.Log);

        // This run has no login lines. Reaching the tasks without RegistrationPage shows the
        // profile persisted in _data.
        var second = ServerFixture.RunApp(_data, "wait 2");
        Assert.DoesNotContain("== RegistrationPage", second);
        Assert.Contains("Снятие показаний: ул. Ленина", second);
    }

    [Fact]
    public void TheServerListOffersTheDemoServerWhichFillsTheUrlField()
    {
        var output = ServerFixture.RunApp(_data, "tap \"button_list.png\"", "wait 1", "Демо-сервер", "wait 1");
        Assert.Contains("answer: 1 = Демо-сервер", output);
        var chosen = output.Substring(output.IndexOf("> Демо-сервер"));
        Assert.Contains("entry \"Демо-сервер\"", chosen);
        Assert.Contains("entry \"demo\"", chosen);
    }

    [Fact]
    public void TaskPageListsPointsAndOpensEachMeterByTaskType()
    {
        // Two runs are joined. The first logs in and opens a reading task's meter. The second, on
        // the same data, opens a replacement task's meter, so the asserts below see both pages.
        var output = RunLoggedIn("tap \"Снятие показаний\"", "wait 1", "tap \"Дом 5\"", "wait 1", "tap \"Кв. 12\"", "wait 2")
            + ServerFixture.RunApp(_data, "tap \"Замена ПУ\"", "wait 1", "tap \"ТП-7\"", "wait 1", "tap \"Нежилое помещение 1\"", "wait 2");
        var taskPage = output.Substring(output.IndexOf("== TrackTaskPage"));
        Assert.Contains("Дом 7, ул. Ленина", taskPage);
        Assert.Contains("label \"Кв. 14\"", taskPage);
        Assert.Contains("== TrackMeterPage", output);
        Assert.Contains("Меркурий 200.04 №34512987", output);
        Assert.Contains("== MeterRemovalPage", output);
        Assert.Contains("Демонтируемый прибор", output);
    }

    [Fact]
    public void CompletedReadingsWaitWhileTheServerIsDownAndAreSentOnSync()
    {
        // 3150 and 1410 are typed for day and night. The next assert expects an entry showing
        // 4560, their sum, filled in by the page.
        var meter = RunLoggedIn("tap \"Снятие показаний\"", "wait 1", "tap \"Дом 5\"", "wait 1", "tap \"Кв. 12\"", "wait 2",
            "type \"Дневной тариф\" 3150", "type \"Ночной тариф\" 1410", "wait 1", "tap \"Завершить\"", "wait 2");
        Assert.Contains("entry \"4560\"", meter);
        Assert.Contains("image ic_status_ok.png", meter.Substring(meter.LastIndexOf("== TrackTaskPage")));

        // With the server gone, the sync must show the no-network message, and the stored reading
        // must survive it.
        _server.Dispose();
        Assert.Contains("Нет подключения к сети", ServerFixture.RunApp(_data, "tap \"Обновить\"", "wait 3", "show"));

        // A new fixture on the same Url plays the server coming back. The sync lands in its log,
        // not in _server's.
        using var again = new ServerFixture(_server.Url);
        ServerFixture.RunApp(_data, "tap \"Обновить\"", "wait 8");
        // T0 carries the summed 4560, and T1 and T2 carry the typed values, all under parameter
        // 30011.
        Assert.Contains("meter 3001: ResultState=1 values [30011/T0=4560, 30011/T1=3150, 30011/T2=1410] valid=0 damaged=0 seal=0", again.Log);
        Assert.Contains("meter 4002: State 99 -> 100", again.Log);
    }

    [Fact]
    public void ChosenPhotosAreShownKeptWithTheMeterAndUploadedOnSync()
    {
        // The file is placed in the Pictures folder under _data before the run, so the script can
        // wait for meter1.png and tap it.
        var pictures = Directory.CreateDirectory(Path.Combine(_data, "external", "files", "Pictures")).FullName;
        File.WriteAllBytes(Path.Combine(pictures, "meter1.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));

        var output = RunLoggedIn("tap \"Снятие показаний\"", "wait Дом 5", "tap \"Дом 5\"", "wait Кв. 12", "tap \"Кв. 12\"",
            "wait Загрузить фото", "tap \"Загрузить фото\"", "Разрешить", "wait meter1.png", "tap \"meter1.png\"", "tap \"Готово\"", "wait 1",
            "type \"Дневной тариф\" 3150", "type \"Ночной тариф\" 1410", "tap \"Завершить\"", "wait 2", "back", "wait 1", "tap \"Обновить\"", "wait 8");
        var meterPage = output.Substring(output.LastIndexOf("== TrackMeterPage"));
        Assert.Contains($"image {Path.Combine(pictures, "meter1.png")}", meterPage);
        Assert.Contains("image close_white.png (tappable)", meterPage);
        // After going back and tapping Обновить, the server must have received a document for
        // detail 3001.
        Assert.Contains("detail 3001: document", _server.Log);
    }

    [Fact]
    public void AReadingBelowThePreviousOneIsWarnedWithTheAcceptSwitch()
    {
        // 3000 is typed for the day tariff. The page is expected to mark it Переполнен and show
        // the accept switch off.
        var output = RunLoggedIn("tap \"Снятие показаний\"", "wait Дом 5", "tap \"Дом 5\"", "wait Кв. 12", "tap \"Кв. 12\"", "wait 2",
            "type \"Дневной тариф\" 3000", "type \"Ночной тариф\" 1410", "wait 1", "show");
        var meterPage = output.Substring(output.LastIndexOf("== TrackMeterPage"));
        Assert.Contains("label \"Активная энергия прием, Дневной тариф: Переполнен\"", meterPage);
        Assert.Contains("switch [off]", meterPage);
    }

    [Fact]
    public void APhotoAddedThenDeletedIsNotKept()
    {
        var pictures = Directory.CreateDirectory(Path.Combine(_data, "external", "files", "Pictures")).FullName;
        File.WriteAllBytes(Path.Combine(pictures, "meter1.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        // The same steps open the meter in both runs, so the second run reaches the page from a
        // fresh start.
        string[] openMeter = { "tap \"Снятие показаний\"", "wait Дом 5", "tap \"Дом 5\"", "wait Кв. 12", "tap \"Кв. 12\"", "wait Загрузить фото" };

        // Within one run the photo is added and then removed by tapping close_white.png.
        var added = RunLoggedIn(openMeter.Concat(new[]
        {
            "tap \"Загрузить фото\"", "Разрешить", "wait meter1.png", "tap \"meter1.png\"", "tap \"Готово\"", "wait 1", "tap \"close_white.png\"", "wait 1"
        }).ToArray());
        Assert.Contains("image close_white.png (tappable)", added);

        // Reopening in a new run and finding no meter1.png on the last meter page shows the
        // deleted photo was not stored.
        var reopened = ServerFixture.RunApp(_data, openMeter.Append("show").ToArray());
        Assert.DoesNotContain("meter1.png", reopened.Substring(reopened.LastIndexOf("== TrackMeterPage")));
    }
}
