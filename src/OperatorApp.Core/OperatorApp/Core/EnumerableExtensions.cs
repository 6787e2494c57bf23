/*
 * Two sequence helpers: run an action on each item, and treat a null sequence like an empty one.
 */
namespace OperatorApp.Core;

public static class EnumerableExtensions
{
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (var item in items)
            action(item);
    }

    /// <summary>
    /// Any stops at the first item, so at most one element is enumerated.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();
}
