/*
 * Supplies the database path, a path for a given file name, and the app and OS version strings.
 */
namespace OperatorApp.Core.Interfaces
{
    public interface IEnvironmentService
    {
        string GetDatabasePath();

        string GetFilePath(string fileName);

        string AppVersion { get; }

        string OsVersion { get; }
    }
}
