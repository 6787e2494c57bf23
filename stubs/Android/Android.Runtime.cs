// Stand-in for the Android API surface (Xamarin.Android's Android.Runtime), not the real one: written
// from the app's callers in src/OperatorApp.UI/Droid, with only the members they call.
namespace Android.Runtime
{
    /// <summary>
    /// How a JNI handle passed to a bound type's constructor is owned (MainApplication's constructor).
    /// There is no JVM here: the value is accepted and nothing is transferred.
    /// </summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
    }
}
