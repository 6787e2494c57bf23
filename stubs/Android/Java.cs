// Stand-in for the Java API surface (as bound by Xamarin.Android), not the real one: written from the
// app's callers in src/OperatorApp.UI/Droid, with only the members they call.

namespace Java.Lang
{
    /// <summary>Base of the bound Java types. No JVM here, so it carries no handle.</summary>
    public class Object
    {
    }

    /// <summary>A Java char sequence (NotificationChannel takes its name as one).</summary>
    public interface ICharSequence
    {
    }

    /// <summary>Java.Lang.String: wraps a .NET string (AndroidNotificationManager's channel name).</summary>
    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string original)
        {
            value = original ?? throw new System.ArgumentNullException(nameof(original));
        }

        public override string ToString() => value;
    }
}

namespace Java.IO
{
    /// <summary>
    /// A path name, as java.io.File: constructing one touches nothing on disk. Separators at the
    /// end are dropped, as Java does.
    /// </summary>
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname)
        {
            if (pathname == null) throw new System.ArgumentNullException(nameof(pathname));
            var trimmed = pathname.TrimEnd(System.IO.Path.DirectorySeparatorChar);
            path = trimmed.Length == 0 && pathname.Length > 0 ? pathname.Substring(0, 1) : trimmed;
        }

        /// <summary>The path as given (FileService, LogManager, AndroidEnvironmentService).</summary>
        public string Path => path;

        /// <summary>The last segment of the path (Environment.DataDirectory.Name).</summary>
        public string Name => System.IO.Path.GetFileName(path);

        public override string ToString() => path;
    }
}
