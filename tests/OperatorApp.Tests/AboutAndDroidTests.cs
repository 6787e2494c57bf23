/*
 * Runs the app through ServerFixture with scripted input lines and checks the screens it prints,
 * the files it leaves under the data folder and its log. Each test instance gets its own folder
 * under the temp path. A second RunApp on the same _data starts from what the first run stored,
 * which is how a restart is tested.
 */
namespace OperatorApp.Tests;

/// <summary>
/// The About page (J11) and the Droid services on the Android stand-in (J13), run from the host.
/// </summary>
public class AboutAndDroidTests
{
    /// <summary>
    /// A new GUID for each test instance keeps the stored profile, settings and log of one test out
    /// of another.
    /// </summary>
    private readonly string _data = Path.Combine(Path.GetTempPath(), $"operator-app-{Guid.NewGuid():N}");

    /// <summary>
    /// Keeps the output from the last occurrence of marker onward, so asserts see only the final
    /// print of that screen. If marker is absent, LastIndexOf gives -1 and Substring throws, which
    /// fails the test.
    /// </summary>
    private static string After(string output, string marker) => output.Substring(output.LastIndexOf(marker));

    [Fact]
    public void AutoSyncSwitchedOnTheAboutPageIsOnAfterARestart()
    {
        using var server = new ServerFixture();
        var first = server.RunLoggedIn(_data, "tap settings.png", $"wait {server.Url}", "check \"Автосинхронизация\"", "wait 1");
        Assert.Contains("label \"5.3.1.0\"", After(first, "== AboutPage"));
        Assert.Contains("switch [on]", After(first, "== AboutPage"));

        // The second run on the same folder has no login lines. Finding the switch still on shows
        // the setting was stored in _data.
        var second = ServerFixture.RunApp(_data, "wait settings.png", "tap settings.png", $"wait {server.Url}");
        Assert.Contains("switch [on]", After(second, "== AboutPage"));
    }

    [Fact]
    public void LogOutStaysOnNoAndOnYesClearsTheProfileAndOpensRegistration()
    {
        using var server = new ServerFixture();
        var output = server.RunLoggedIn(_data, "tap settings.png", "wait Выход", "tap \"Выход\"", "Нет", "wait 1", "show", "tap \"Выход\"", "Да", "wait 2");
        // The slice runs from the "> Нет" input to the "> Да" input, so it holds only what was
        // printed after answering no.
        var onNo = output.Substring(output.IndexOf("> Нет"), output.IndexOf("> Да") - output.IndexOf("> Нет"));
        Assert.Contains("== AboutPage", onNo);
        Assert.DoesNotContain("== RegistrationPage", onNo);
        Assert.Contains("== RegistrationPage", After(output, "> Да"));

        // A fresh run shows whether logging out cleared the stored profile: registration opens and
        // the task list does not.
        var next = ServerFixture.RunApp(_data, "wait 2");
        Assert.Contains("== RegistrationPage", next);
        Assert.DoesNotContain("== TrackManPage", next);
    }

    [Fact]
    public void FileLogUnderTheDataFolderHoldsTheStartLine()
    {
        ServerFixture.RunApp(_data, "wait 1");
        var log = Directory.GetFiles(Path.Combine(_data, "external", "files", "data"), "ESAndroid*.txt").Single();
        Assert.Contains("[WRN] Старт приложения: ServerUrl:", File.ReadAllText(log));
    }

    [Fact]
    public void TouchOutsideTheFocusedFieldClearsItsFocusAndHidesTheKeyboard()
    {
        var output = After(ServerFixture.RunApp(_data, "wait URL сервера", "type \"URL сервера\" http://127.0.0.1:1", "tap \"Вход\""), "> tap \"Вход\"");
        Assert.Matches(@"\[android focus\] MainActivity: EditText#\d+ lost focus", output);
        Assert.Contains("[android keyboard] hidden (window of MainActivity)", output);
    }
}
