/*
 * Contract to save bytes by name, view files by MIME type, and expose an app folder.
 */
namespace OperatorApp.UI.Services
{
    public interface IFileService
    {
        string AppFolder { get; }
        void SaveFile(byte[] data, string name);

        void ViewFile(string fileName, string mimeType);
    }
}
