/*
 * Forwards the app's ILogger calls to a Serilog logger, passing message templates and arguments
 * through unchanged. Warn maps to Serilog's Warning level.
 */
using System;
using OperatorApp.Core.Interfaces;

namespace OperatorApp.Infrastructure.Infrastructure;

public class LoggerProxyForSerilog : ILogger
{
  private readonly Serilog.ILogger _serilog;

  /// <summary>
  /// The Serilog instance comes from the caller and is stored as given.
  /// </summary>
  public LoggerProxyForSerilog(Serilog.ILogger serilog)
  {
    _serilog = serilog;
  }

  public void Debug(string text, params object[] args)
  {
    _serilog.Debug(text, args);
  }

  public void Warn(string text, params object[] args)
  {
    _serilog.Warning(text, args);
  }

  public void Warn(Exception exception, string message, params object[] args)
  {
    _serilog.Warning(exception, message, args);
  }

  public void Error(string text, params object[] args)
  {
    _serilog.Error(text, args);
  }

  public void Error(Exception exception, string message, params object[] args)
  {
    _serilog.Error(exception, message, args);
  }
}
