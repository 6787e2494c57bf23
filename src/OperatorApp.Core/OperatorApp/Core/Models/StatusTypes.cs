namespace OperatorApp.Core.Models
{
    /// <summary>
    /// Error takes 2 implicitly after Normal; zero, the default, has no name.
    /// </summary>
    public enum StatusTypes : int
    {
        /// <summary>
        /// Работает как надо
        /// </summary>
        Normal = 1,
        /// <summary>
        /// Проблемы со связью/счетчиком
        /// </summary>
        Error
    }
}
