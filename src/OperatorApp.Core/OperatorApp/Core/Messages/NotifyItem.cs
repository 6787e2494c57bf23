using System;

namespace OperatorApp.Core.Messages
{
    /// <summary>
    /// One in-app notification: what it concerns (Action), its title and text, when it was raised
    /// and, when it is tied to one, the node's id (0 otherwise).
    /// </summary>
    public class NotifyItem
    {
        public string Action { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public DateTime Timestamp { get; set; }

        public int NodeId { get; set; }
    }
}
