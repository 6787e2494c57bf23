/*
 * Configures the global Serilog logger to write to a daily rolling file in the app's external
 * files directory, then wraps it in the app's ILogger interface.
 */
using OperatorApp.Core.Interfaces;
using OperatorApp.Infrastructure.Infrastructure;
using static Serilog.FileLoggerConfigurationExtensions;

namespace OperatorApp.UI.Droid.Services
{
    public static class LogManager
    {
        public static ILogger CreateLogger()
        {
            var logFilenamePath = Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DataDirectory.Name).Path, "ESAndroid.txt");
            // The Debug minimum level drops Verbose events even though the file sink accepts them.
            // Each file is capped at 1024*1024*1024 bytes (1 GiB), and once a day's file reaches
            // that size, further events are dropped until the next day. Only the 10 most recent
            // files are kept.
            Serilog.Log.Logger = new Serilog.LoggerConfiguration()
                  .MinimumLevel.Debug()
                  .WriteTo
                  .File(logFilenamePath, restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                          outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                          fileSizeLimitBytes: (long)1024 * 1024 * 1024,
                          rollingInterval: Serilog.RollingInterval.Day,
                          retainedFileCountLimit: 10)
                  .CreateLogger();
            // Because Serilog.Log.Logger is assigned globally, code that uses the static Serilog
            // API also writes to this file.
            return new LoggerProxyForSerilog(Serilog.Log.Logger);
        }
    }
}
