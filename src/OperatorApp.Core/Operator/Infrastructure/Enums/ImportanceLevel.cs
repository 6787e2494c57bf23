namespace Operator.Infrastructure.Enums
{
    /// <summary>
    ///     Уровень важности записи в журнале событий
    /// </summary>
    public enum ImportanceLevel
    {
        /// <summary>
        ///     Не определен
        /// </summary>
        None = 0,

        /// <summary>
        /// Numeric values rise from Info to Fail; None stays zero as the default.
        /// </summary>
        Info = 1,

        Warning = 2,

        Fail = 3
    }
}
