/*
 * Outcomes of a server connection attempt, from NotAttempted at 0, which is also the default, to
 * NotFound at 8; the EnumDisplay attribute names a resources type of the same name.
 */
using Operator.Infrastructure.Utils;

namespace OperatorApp.Core.Enums
{
    [EnumDisplay(ResourceType = typeof(OperatorApp.Resources.ConnectionStatus))]
    public enum ConnectionStatus
    {
        NotAttempted = 0,
        Success = 1,
        AuthenticationFailed = 2,
        GeneralFailure = 3,
        Cancelled = 4,
        Forbidden = 5,
        NoNetwork = 6,

        DataFormatUnexpected = 7,

        NotFound = 8
    }
}
