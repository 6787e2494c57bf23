namespace OperatorApp.Core;

public static class StringExtensions
{
    /// <summary>
    /// Upper-cases the first letter and leaves the rest as it is; null or empty text is returned
    /// unchanged.
    /// </summary>
    public static string FirstLetterToUppercase(this string text) =>
        string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
}
