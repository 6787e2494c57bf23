/*
 * Carries a photo for a task detail as a stream with a file name and comment; nothing here opens
 * or closes the stream.
 */
using System.IO;

namespace OperatorApp.Core.Dto.TrackTypes
{
#pragma warning disable IDE1006 // Стили именования
    public class MeterSendPhoto
    {
        public int TaskDetailId { get; set; }
        public string Comment { get; set; }
        public string FileName { get; set; }
        public Stream Document { get; set; }
    }
#pragma warning restore IDE1006 // Стили именования
}
