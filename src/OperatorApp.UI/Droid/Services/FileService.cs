/*
 * Writes files to the app's documents folder and opens them in another app. SaveFile writes the
 * bytes under the given name. ViewFile exposes the file as a FileProvider content URI with
 * temporary read permission and starts a view activity. When the file is missing or opening fails,
 * it shows a toast instead.
 */
using Android.Content;
using AndroidX.Core.Content;
using Microsoft.Maui.Storage;
using OperatorApp.Core.Interfaces;
using OperatorApp.Resources;
using Android.Net;
using Microsoft.Maui.Controls;

namespace OperatorApp.UI.Droid.Services
{
    public class FileService : IFileService
    {
        private Context _appContext = Android.App.Application.Context;


        public string AppFolder
        {
            get
            {
                // On Android, MyDocuments maps to the app's private files directory, which other
                // apps cannot read directly. For that reason ViewFile shares files through a
                // FileProvider.
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        public void ViewFile(string name, string mimeType)
        {
            try
            {
                var path = Path.Combine(AppFolder, name);
                if (!File.Exists(path))
                {
                    ShowError(MainResourceFile.ReportFileNotExist);
                    return;
                }

                var intent = new Intent(Intent.ActionView);
                // NewTask is required because the activity is started from the application context
                // rather than from an activity. GrantReadUriPermission lets the viewer read the
                // content URI.
                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);

                var jFile = new Java.IO.File(path);
                // The authority must match a FileProvider declared for the app, and the folder
                // must be among its shared paths; otherwise this throws and the catch below shows
                // the error toast.
                var uri = FileProvider.GetUriForFile(_appContext, "ESM.FileProvider", jFile);

                intent.SetDataAndType(uri, mimeType);
                _appContext.StartActivity(intent);



            }
            catch
            {
                // Any failure, including no installed app that handles the MIME type, shows the
                // same message.
                ShowError(MainResourceFile.ActivityNotFoundException);
            }
        }

        public async Task<string> SaveFile(byte[] data, string name)
        {
            var path = Path.Combine(AppFolder, name);
            // Writes synchronously and replaces any file with the same name. The zero delay only
            // gives the async method something to await.
            File.WriteAllBytes(path, data);
            await Task.Delay(0);
            return "";
        }

        private void ShowError(string errorText)
        {
            Android.Widget.Toast.MakeText(_appContext, errorText, Android.Widget.ToastLength.Long).Show();
        }
    }
}
