/*
 * Supplies Android-specific paths and version strings. The database and other files live in the
 * app's external files directory, the app version comes from the package info, and the OS version
 * comes from the build release string.
 */
using OperatorApp.Core.Interfaces;

namespace OperatorApp.UI.Droid.Services
{
    public class AndroidEnvironmentService : IEnvironmentService
    {
        public string GetDatabasePath()
        {
            return GetFilePath("ESMain.db3");
        }
        /// <summary>
        /// Files go to the app's external files directory, in the subfolder named after
        /// DataDirectory.
        /// </summary>
        public string GetFilePath(string fileName)
        {
            // GetExternalFilesDir creates the folder if needed. It returns null when external
            // storage is unavailable, and reading Path would then throw.
            var androidPath = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DataDirectory.Name).Path;
            return Path.Combine(androidPath, fileName);
        }
        public string AppVersion
        {
            get
            {
                var context = Android.App.Application.Context;
                // Flags 0 asks for no extra package details, only the basic info that includes the
                // version name.
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            }
        }

        public string OsVersion => "Android " + Android.OS.Build.VERSION.Release;
    }
}
