namespace Operator.Infrastructure.Dto.Reporting.Metadata
{
    /// <summary>
    /// Тип параметра отчета
    /// </summary>
    public enum ReportParameterKind
    {
        /// <summary>
        /// Неизвестный тип
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Логическое значение
        /// </summary>
        Boolean = 1,

        /// <summary>
        /// Дата и время
        /// </summary>
        DateTime = 2,

        /// <summary>
        /// Число с плавающей точкой
        /// </summary>
        Float = 3,

        /// <summary>
        /// Целочисленное значение
        /// </summary>
        Integer = 4,

        /// <summary>
        /// Строка
        /// </summary>
        String = 5
    }
}
