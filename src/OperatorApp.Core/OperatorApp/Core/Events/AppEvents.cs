using OperatorApp.Core.Models;

namespace OperatorApp.Core.Events
{
    /// <summary>
    /// Carries a meter id and its new read state (a ReadDataStep value) as the message value.
    /// </summary>
    public class FoundCurrentData : CommunityToolkit.Mvvm.Messaging.Messages.ValueChangedMessage<(int meterId, int readDataStep)>
    {
        public FoundCurrentData((int meterId, int readDataStep) status) : base(status)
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
