namespace Operator.Infrastructure.Dto.GridData
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Grid column description with the same fields as ParameterType.
    /// </summary>
    public class GridDataColumnHeader
    {
        /// <summary>
        /// ID мнемоники
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// АКРОНИМ
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Наименование в/ед. измерения
        /// </summary>
        public string UnitsName { get; set; }

        /// <summary>
        /// ID в/ед измерения
        /// </summary>
        public int UnitsId { get; set; }

        /// <summary>
        /// Приб. знач.
        /// </summary>
        public bool IsSummable { get; set; }

        /// <summary>
        /// Отображать по умолчанию?
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// ID группы
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// ID сферы
        /// </summary>
        public int SphereId { get; set; }
    }
}
