/*
 * Outcome of a connection attempt: a status, an optional exception, and a message that falls back
 * to the exception's message.
 */
namespace OperatorApp.Core.Models;

public class ConnectionResult
{
    public Enums.ConnectionStatus Status { get; set; }

    public Exception? Exception { get; set; }

    private string? _message;

    public string? Message
    {
        // An explicit message takes priority, then the exception's message; the result is null if
        // neither is set.
        get => _message ?? Exception?.Message;
        set => _message = value;
    }

    public static ConnectionResult NotAttempted()
    {
        return new ConnectionResult
        {
            Status = Enums.ConnectionStatus.NotAttempted
        };
    }

    public static ConnectionResult Success()
    {
        return new ConnectionResult
        {
            Status = Enums.ConnectionStatus.Success
        };
    }
}
