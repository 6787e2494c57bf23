namespace Operator.Infrastructure.Enums
{
    /// <summary>
    /// Состояние выключателя
    /// </summary>
    public enum MeterLoadState
    {
        /// <summary>
        /// Нет режима. Считать состояние нельзя.
        /// </summary>
        None = 0,

        /// <summary>
        /// Выключен. Нагрузка не запитана
        /// </summary>
        Off = 1,

        /// <summary>
        /// Включен. Нагрузка запитана.
        /// </summary>
        On = 2,

        /// <summary>
        /// Частично выключен.
        /// </summary>
        PartiallyOff = 3,

        /// <summary>
        /// Состояние не определено.
        /// </summary>
        Unknown = 4
    }
}
