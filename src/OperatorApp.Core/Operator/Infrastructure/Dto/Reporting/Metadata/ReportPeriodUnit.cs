namespace Operator.Infrastructure.Dto.Reporting.Metadata
{
    /// <summary>
    /// Единица длительности периода отчета
    /// </summary>
    public enum ReportPeriodUnit
    {
        /// <summary>
        /// Произвольный период (явно указываются границы дат)
        /// </summary>
        Custom = 0,

        /// <summary>
        /// День
        /// </summary>
        Day = 1,

        /// <summary>
        /// Неделя
        /// </summary>
        Week = 2,

        /// <summary>
        /// Месяц
        /// </summary>
        Month = 3,

        /// <summary>
        /// Квартал
        /// </summary>
        Quarter = 4,

        /// <summary>
        /// Год
        /// </summary>
        Year = 5
    }
}
