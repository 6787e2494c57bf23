using OperatorApp.Core.Models;

namespace OperatorApp.Core.Events
{
    /// <summary>
    /// Carries a pair of indices as the message value.
    /// </summary>
    public class FoundCurrentData : CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<(int ixFound,int ixMenuCommand)>
    {
        public FoundCurrentData((int ixFound, int ixMenuCommand) status) : base(status)
        {
        }
    }
    /// <summary>
    /// Carries no data; the message type alone is the signal.
    /// </summary>
    public class SyncTasksEvent
    {
    }

    public class UpdateConnectionStatusEvent : CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<ConnectionResult>
    {
        public UpdateConnectionStatusEvent(ConnectionResult cr ) : base(cr)
        {
        }
    }
}
