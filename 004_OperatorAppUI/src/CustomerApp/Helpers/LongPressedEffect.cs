using System.Windows.Input;

namespace CustomerApp.Helpers;

/// <summary>
/// Attached-property holder for a long-press effect; the string passed to the base constructor must
/// match the resolution group and effect name the platform handler is exported under, or the effect
/// is never resolved.
/// </summary>
public class LongPressedEffect : RoutingEffect
{
    public LongPressedEffect() : base("DorroVik.LongPressedEffect")
    {
    }

    /// <summary>
    /// Declared type is Command, so a binding must supply a Command instance; the getters below
    /// cast back to ICommand.
    /// </summary>
    public static readonly BindableProperty CommandProperty =
        BindableProperty.CreateAttached("Command", typeof(Command), typeof(LongPressedEffect), null);

    public static ICommand GetCommand(BindableObject view)
    {
        return (ICommand)view.GetValue(CommandProperty);
    }

    public static ICommand GetCommandLong(BindableObject view)
    {
        return (ICommand)view.GetValue(CommandLongProperty);
    }

    public static void SetCommand(BindableObject view, ICommand value)
    {
        view.SetValue(CommandProperty, value);
    }

    public static void SetCommandLong(BindableObject view, ICommand value)
    {
        view.SetValue(CommandLongProperty, value);
    }

    public static readonly BindableProperty CommandLongProperty =
        BindableProperty.CreateAttached("CommandLong", typeof(Command), typeof(LongPressedEffect), null);


    /// <summary>
    /// Registered under the name "CommandLongParameter" although the accessors are
    /// GetCommandParameter and SetCommandParameter; one parameter serves both commands.
    /// </summary>
    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.CreateAttached("CommandLongParameter", typeof(object), typeof(LongPressedEffect), null);

    public static object GetCommandParameter(BindableObject view)
    {
        return view.GetValue(CommandParameterProperty);
    }

    public static void SetCommandParameter(BindableObject view, object value)
    {
        view.SetValue(CommandParameterProperty, value);
    }
}
