namespace OperatorApp.Core.Models;

/// <summary>
/// A value read from the server together with how the connection went.
/// </summary>
public class ServerDataAccessResult<T>
{
    public ServerDataAccessResult(T value, ConnectionResult connectionResult)
    {
        Value = value;
        ConnectionResult = connectionResult;
    }

    public T Value { get; }

    public ConnectionResult ConnectionResult { get; }

    public bool Success => ConnectionResult?.Status == Enums.ConnectionStatus.Success;
}
