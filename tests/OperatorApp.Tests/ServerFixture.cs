using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using OperatorApp.Core.Interfaces;

namespace OperatorApp.Tests;

/// <summary>
/// Starts the server stand-in (stubs/Server) on 127.0.0.1 with a free port for one test.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    private readonly Process _process;
    private bool _disposed;

    public string Url { get; }

    public ServerFixture()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = $"http://127.0.0.1:{port}";

        var dll = typeof(ServerFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "ServerDll").Value;
        _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {Url}")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(dll)
        });
        _process.OutputDataReceived += (_, _) => { };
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
