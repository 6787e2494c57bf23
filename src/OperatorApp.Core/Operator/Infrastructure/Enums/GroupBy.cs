namespace Operator.Infrastructure.Enums
{
    /// <summary>
    ///     Тип группировки данных для среза значений точек. Высчитывается на основе названия группы.
    /// </summary>
    public enum GroupBy
    {
        /// <summary>
        ///     Не знаем что
        /// </summary>
        None = 0,

        /// <summary>
        ///     Получасовка
        /// </summary>
        HalfAnHour = 1,

        /// <summary>
        ///     Часовка
        /// </summary>
        Hour = 2,

        /// <summary>
        ///     Суточка
        /// </summary>
        Day = 3,

        /// <summary>
        ///     Месяц
        /// </summary>
        Month = 4,

        /// <summary>
        ///     Квартал
        /// </summary>
        Quarter = 5,

        /// <summary>
        ///     Год
        /// </summary>
        Year = 6,

        /// <summary>
        ///     Неделя
        /// </summary>
        Week = 7
    }
}
