// Stand-in for the Android API surface (the app's generated Resource ids), not the real one: a
// hand-written class with the drawables that the app's callers in src/OperatorApp.UI/Droid name.
// It sits in the Droid code's namespace, where the generated class would be.
using System.Linq;
using System.Reflection;

namespace OperatorApp.UI.Droid
{
    public static class Resource
    {
        /// <summary>
        /// Drawable ids, numbered as the resource compiler does: package 0x7f, one type, the names
        /// in alphabetical order.
        /// </summary>
        public static class Drawable
        {
            /// <summary>Icon of ScheduleCustomNotification's notifications.</summary>
            public const int logo_n = 0x7f080000;
            /// <summary>Background of BorderedPicker and BorderedSearch (MainApplication).</summary>
            public const int picker_border = 0x7f080001;
            /// <summary>Icon of ScheduleNotification's notifications and of the "Ввести данные" action.</summary>
            public const int small_icon = 0x7f080002;
        }
    }
}

namespace AndroidStandIn
{
    /// <summary>Turns a drawable id back into its name, for what the stand-in prints.</summary>
    internal static class ResourceNames
    {
        public static string Drawable(int id)
        {
            var field = typeof(OperatorApp.UI.Droid.Resource.Drawable)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id);
            return field != null ? field.Name : "0x" + id.ToString("x8");
        }
    }
}
