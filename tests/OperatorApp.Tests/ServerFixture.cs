using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using OperatorApp.Core.Interfaces;

namespace OperatorApp.Tests;

/// <summary>
/// Starts the server stand-in (stubs/Server) on 127.0.0.1 with a free port for one test.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    private readonly Process _process;
    private readonly StringBuilder _log = new();
    private bool _disposed;

    public string Url { get; }

    /// <summary>The lines the server printed: one per request, with what it stored.</summary>
    public string Log
    {
        get
        {
            lock (_log)
                return _log.ToString();
        }
    }

    public ServerFixture(string url = null)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = url ?? $"http://127.0.0.1:{port}";

        var dll = BuiltDll("OperatorServer");
        _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(dll)
        });
        _process.OutputDataReceived += (_, e) =>
        {
            lock (_log)
                _log.AppendLine(e.Data);
        };
        _process.BeginOutputReadLine();
        using var client = new HttpClient();
        for (var i = 0; i < 100; i++)
        {
            try
            {
                client.GetAsync(Url + "/Account/LogOn").Result.EnsureSuccessStatusCode();
                return;
            }
            catch (Exception) when (i < 99)
            {
                Thread.Sleep(200);
            }
        }
    }

    internal static string BuiltDll(string key) =>
        typeof(ServerFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == key).Value;

    /// <summary>
    /// Runs the app in the host (stubs/AndroidHost) with the device storage in dataDir, feeds it the
    /// script's lines as the user's input and returns what it printed.
    /// </summary>
    public static string RunApp(string dataDir, params string[] script)
    {
        var start = new ProcessStartInfo("dotnet", $"\"{BuiltDll("AndroidHost")}\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        start.Environment["OPERATOR_APP_DATA"] = dataDir;
        using var host = Process.Start(start);
        var error = host.StandardError.ReadToEndAsync();
        host.StandardInput.Write(string.Join("\n", script.Append("quit")) + "\n");
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEndAsync();
        if (!host.WaitForExit(120_000))
            host.Kill(true);
        return output.Result + error.Result;
    }

    /// <summary>What a user types and taps on the registration page to log in to this server.</summary>
    public string[] LogIn(string password = "pass1") => new[]
    {
        $"type \"URL сервера\" {Url}", "type \"Логин\" operator1", $"type \"Пароль\" {password}", "tap \"Войти\"", "wait 3"
    };

    /// <summary>Runs the app, logs in as operator1 and, once the task list shows, goes on with the script.</summary>
    public string RunLoggedIn(string dataDir, params string[] script) =>
        RunApp(dataDir, LogIn().Append("wait Снятие показаний").Concat(script).ToArray());

    public void Dispose()
    {
        if (_disposed)
            return;
        _disposed = true;
        _process.Kill(true);
        _process.WaitForExit();
        _process.Dispose();
    }
}

/// <summary>
/// What the platform registers as IHttpHelper: a client with its own cookie container.
/// </summary>
public class TestHttpHelper : IHttpHelper
{
    public HttpClient CreateHttpClient() => new(new HttpClientHandler { CookieContainer = new CookieContainer() });
}
