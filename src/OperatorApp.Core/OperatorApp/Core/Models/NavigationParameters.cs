namespace OperatorApp.Core.Models;

/// <summary>
/// Values handed to the page that is navigated to, by key.
/// </summary>
public class NavigationParameters : Dictionary<string, object>
{
    public NavigationParameters()
    {
    }

    public NavigationParameters(IDictionary<string, object> query) : base(query)
    {
    }

    public bool TryGetValue<T>(string key, out T value)
    {
        if (base.TryGetValue(key, out var item) && item is T typed)
        {
            value = typed;
            return true;
        }

        value = default;
        return false;
    }
}
