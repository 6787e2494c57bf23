// Stand-in for the Android implementations of MAUI Essentials, not the real ones: on net10.0
// FileSystem, Preferences, MediaPicker, Map, PhoneDialer and MainThread have no implementation and throw.
// The host installs these through Essentials' own (internal) setters, by reflection: files live under the
// Android stand-in's app-data root, a map request and a dialled number are printed, a "photo" is a file the user names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using AndroidStandIn;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace AndroidHost
{
    /// <summary>
    /// Puts host implementations behind MAUI Essentials' static FileSystem, Preferences,
    /// MediaPicker, Map, PhoneDialer and MainThread by invoking their non-public setters. The app's
    /// calls then reach files under the app-data root, the console and the host's UI loop instead
    /// of Android's APIs.
    /// </summary>
    static class Essentials
    {
        public static void Install(UiLoop loop, Dialogs dialogs)
        {
            Set(typeof(FileSystem), "SetCurrent", new HostFileSystem());
            Set(typeof(Preferences), "SetDefault", new HostPreferences());
            Set(typeof(MediaPicker), "SetDefault", new HostMediaPicker(dialogs));
            Set(typeof(Map), "SetDefault", new HostMap());
            Set(typeof(PhoneDialer), "SetDefault", new HostPhoneDialer());
            typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(null, new object[] { (Func<bool>)(() => loop.OnLoop), (Action<Action>)loop.Post });
        }

        static void Set(Type type, string setter, object implementation) =>
            type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(null, new[] { implementation });

        internal static string Folder(string name)
        {
            var dir = Path.Combine(AppData.Root, name);
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>The app's private folders (Context.FilesDir, CacheDir) under the app-data root; the package's files beside the host.</summary>
    sealed class HostFileSystem : IFileSystem
    {
        public string CacheDirectory => Essentials.Folder("cache");

        public string AppDataDirectory => Essentials.Folder("files");

        /// <summary>
        /// Opens the file beside the host program, where MAUI's Android implementation reads the
        /// APK's assets.
        /// </summary>
        public Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    /// <summary>
    /// Shared preferences: one file per name under APPDATA/shared_prefs (JSON here, XML on Android);
    /// without a name, the package's default file. Values are kept as invariant text.
    /// </summary>
    sealed class HostPreferences : IPreferences
    {
        readonly object gate = new object();

        static string FileOf(string sharedName) =>
            Path.Combine(Essentials.Folder("shared_prefs"),
                (string.IsNullOrEmpty(sharedName) ? Android.App.Application.Context.PackageName + "_preferences" : sharedName) + ".json");

        static Dictionary<string, string> Load(string sharedName)
        {
            var file = FileOf(sharedName);
            return File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                : new Dictionary<string, string>();
        }

        static void Save(string sharedName, Dictionary<string, string> values) =>
            File.WriteAllText(FileOf(sharedName), JsonSerializer.Serialize(values));

        public bool ContainsKey(string key, string sharedName = null)
        {
            lock (gate) return Load(sharedName).ContainsKey(key);
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (gate)
            {
                var values = Load(sharedName);
                if (values.Remove(key)) Save(sharedName, values);
            }
        }

        public void Clear(string sharedName = null)
        {
            lock (gate) Save(sharedName, new Dictionary<string, string>());
        }

        /// <summary>
        /// Stores any IFormattable, or any other value through ToString. MAUI instead throws
        /// NotSupportedException for types outside its supported primitives, string, DateTime and
        /// DateTimeOffset.
        /// </summary>
        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (gate)
            {
                var values = Load(sharedName);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value switch
                    {
                        DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
                        DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
                        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                        _ => value.ToString(),
                    };
                Save(sharedName, values);
            }
        }

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            string text;
            lock (gate)
                if (!Load(sharedName).TryGetValue(key, out text))
                    return defaultValue;
            if (typeof(T) == typeof(DateTime))
                return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
            if (typeof(T) == typeof(DateTimeOffset))
                return (T)(object)DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>There is no camera or gallery here: the user names an existing file, which is "taken" or "picked".</summary>
    sealed class HostMediaPicker : IMediaPicker
    {
        readonly Dialogs dialogs;

        public HostMediaPicker(Dialogs dialogs)
        {
            this.dialogs = dialogs;
        }

        public bool IsCaptureSupported => true;

        public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Ask("camera (photo)");
        public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => Ask("camera (video)");
        public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Ask("gallery (photo)");
        public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Ask("gallery (video)");
        public async Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => List(await Ask("gallery (photos)"));
        public async Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => List(await Ask("gallery (videos)"));

        static List<FileResult> List(FileResult one) => one == null ? new List<FileResult>() : new List<FileResult> { one };

        Task<FileResult> Ask(string what)
        {
            var answer = new TaskCompletionSource<FileResult>();
            dialogs.Ask($"[android {what}] type the path of a file, or an empty line to cancel", line =>
            {
                if (line.Length == 0) { answer.SetResult(null); return true; }
                if (!File.Exists(line)) { Console.WriteLine("no such file: " + line); return false; }
                answer.SetResult(new FileResult(Path.GetFullPath(line)));
                return true;
            });
            return answer.Task;
        }
    }

    /// <summary>There is no maps app here: the place asked for is printed.</summary>
    sealed class HostMap : IMap
    {
        public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            Console.WriteLine($"[android map] open {latitude.ToString(CultureInfo.InvariantCulture)}, {longitude.ToString(CultureInfo.InvariantCulture)} {options?.Name}");
            return Task.CompletedTask;
        }

        public Task OpenAsync(Placemark placemark, MapLaunchOptions options)
        {
            var place = new[] { placemark.FeatureName, placemark.Thoroughfare, placemark.SubThoroughfare, placemark.SubLocality, placemark.Locality,
                placemark.AdminArea, placemark.PostalCode, placemark.CountryName }.Where(part => !string.IsNullOrEmpty(part)).Distinct();
            Console.WriteLine($"[android map] open {string.Join(", ", place)} {options?.Name}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always gives true, where MAUI's TryOpenAsync reports false when the map cannot be
        /// opened.
        /// </summary>
        public async Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            await OpenAsync(latitude, longitude, options);
            return true;
        }

        public async Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options)
        {
            await OpenAsync(placemark, options);
            return true;
        }
    }

    /// <summary>There is no phone app here: the number dialled is printed.</summary>
    sealed class HostPhoneDialer : IPhoneDialer
    {
        public bool IsSupported => true;

        /// <summary>
        /// Prints any number, null or blank included, unlike MAUI's PhoneDialer.Open, which throws
        /// ArgumentNullException for a null or blank number.
        /// </summary>
        public void Open(string number) => Console.WriteLine("[android phone] dial " + number);
    }
}
