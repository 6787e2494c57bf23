namespace OperatorApp.Core.Models
{
    /// <summary>
    /// Only Success is defined, at 1; zero, the default, has no name.
    /// </summary>
    public enum Status : int
    {
        /// <summary>
        /// Работает как надо
        /// </summary>
        Success = 1,
    }
}
