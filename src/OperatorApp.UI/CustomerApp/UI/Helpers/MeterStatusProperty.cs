using System.Windows.Input;
using Operator.Infrastructure.Enums;

namespace CustomerApp.UI.Helpers;

/// <summary>
/// One line of a meter's status list: a caption, its value, an optional hint, and whether the
/// value is a bad status.
/// </summary>
public class MeterStatusProperty
{
    public string DisplayName { get; set; }

    public string DisplayValue { get; set; }

    public string Hint { get; set; }

    public bool IsBadStatus { get; set; }

    /// <summary>
    /// Runs when the line is tapped; null when the line does nothing.
    /// </summary>
    public ICommand PropertyCommand { get; set; }
}

/// <summary>
/// The manual input line, which also carries the manual input state.
/// </summary>
public class MeterStatusManualInputProperty : MeterStatusProperty
{
    public ManualInputState State { get; set; }
}
