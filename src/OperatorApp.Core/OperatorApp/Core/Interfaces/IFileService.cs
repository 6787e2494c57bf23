/*
 * Saves a byte array under a name and returns a string when done, and opens a file by name with a
 * MIME type string such as those in MimeType.
 */
using System.Threading.Tasks;

namespace OperatorApp.Core.Interfaces
{
    public interface IFileService
    {
        string AppFolder { get; }

        Task<string> SaveFile(byte[] data, string name);

        void ViewFile(string fileName, string mimeType);
    }
}
