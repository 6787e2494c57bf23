/*
 * Markup extension that uses Text as a key into the app's main resource file for the current
 * culture. It falls back to showing the key itself when no string is found.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using OperatorApp.Resources;
namespace OperatorApp.UI.Extensions;

/// <summary>
/// Lets the key be written as the element's content instead of as a Text attribute.
/// </summary>
[ContentProperty(nameof(Text))]
public class TranslateExtension : IMarkupExtension
{
    const string ResourceId = "OperatorApp.Resources.MainResourceFile";

    public string Text { get; set; } = null!;

    public object? ProvideValue(IServiceProvider serviceProvider)
    {
        if (Text == null)
            return null;

        var resourceManager = new ResourceManager(ResourceId, typeof(MainResourceFile).GetTypeInfo().Assembly);
        CultureInfo ci = CultureInfo.CurrentCulture;
        var translation = Text;
        try
        {
#pragma warning disable CA1416 // Проверка совместимости платформы
            // GetString returns null for a key the resources lack, so the key itself is shown.
            translation = resourceManager.GetString(Text, ci) ?? Text;
#pragma warning restore CA1416 // Проверка совместимости платформы
        }
        catch (MissingManifestResourceException)
        {
            translation = Text + " No translation found!"; // HACK: returns the key, which GETS DISPLAYED TO THE USER
        }

        return translation;
    }
}
