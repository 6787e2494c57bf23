using OperatorApp.UI.ViewModels.Meter;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls.Xaml;

namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MeterRemovalPage : BaseContentPage
{
    /// <summary>
    /// Rewrites the entry as a three-decimal number, so "12.5" becomes "12.500". Text that does not
    /// parse clears the entry.
    /// </summary>
    private void BorderedEntry_Completed(object sender, EventArgs e)
    {
        string value = ((sender as Controls.BorderedEntry)!.Value as string)!;
        var parsed = ParseValue(value);

        (sender as Controls.BorderedEntry)!.Text = parsed.HasValue
            ? parsed.Value.ToString("F3", CultureInfo.InvariantCulture)
            : string.Empty;
    }

    private void BorderedEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        string value = ((sender as Controls.BorderedEntry)!.Value as string)!;
        var parsed = ParseValue(value);

        // Text that does not parse is left as typed.
        if (parsed is null) 
            return;
        
        (sender as Controls.BorderedEntry)!.Text = parsed.Value.ToString();
        return;
    }

    private decimal? ParseValue(string? strValue)
    {
        if (string.IsNullOrWhiteSpace(strValue))
            return null;

        var value = strValue.Trim();
        if (value.Length is < 1 or > 20)
            return null;

        // Проверки
        var r1 = new Regex(@"^\d+|\-\d+[\,,\.]{0,1}[0-9]{0,3}$", RegexOptions.Singleline);
        if (!r1.IsMatch(value)) return null;

        var r2 = new Regex(@"[\,,\.]");
        if (r2.IsMatch(value))
        {
            var parts = r2.Split(value);
            if (parts.Length > 2)
                return null;

            // The integer part may have up to 16 characters (15 digits plus an optional sign) and
            // the fraction up to 3 digits. For example, "12.3456" is rejected.
            if (parts[0].Length > 15 + 1 || parts[1].Length > 3)
                return null;
        }

        // Парсинг числа
        decimal number;
        var numberStyles = NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign;

        // With the invariant culture and only AllowDecimalPoint, only '.' is accepted as the
        // decimal separator, so text containing ',' ends up returning null.
        if (decimal.TryParse(value, numberStyles, CultureInfo.InvariantCulture, out number))
            return number;
        
        return null;
    }
    
    private void BorderedEntry_Unfocused(object sender, FocusEventArgs e)
    {
        var parsed = ParseValue(((Controls.BorderedEntry)sender!).Text);
        // Invalid text leaves both consumption values unchanged.
        if (parsed == null)
        {
            return;
        }

        if (ViewModel is null)
            return;

        // Расчет потребление в разбивке по тарифам
        ViewModel.RemovalTariff1.Consumption = ViewModel.RemovalTariff1.PrevValue == null || ViewModel.RemovalTariff1.Value == null
            ? 0
            : decimal.Round(ViewModel.RemovalTariff1.Value.Value - ViewModel.RemovalTariff1.PrevValue.Value, 3);

        // Both tariffs are recalculated whichever entry lost focus. A missing previous or current
        // value gives 0.
        ViewModel.RemovalTariff2.Consumption = ViewModel.RemovalTariff2.PrevValue == null || ViewModel.RemovalTariff2.Value == null
            ? 0
            : decimal.Round(ViewModel.RemovalTariff2.Value.Value - ViewModel.RemovalTariff2.PrevValue.Value, 3);
    }
}
