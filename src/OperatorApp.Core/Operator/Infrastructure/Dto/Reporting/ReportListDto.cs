namespace Operator.Infrastructure.Dto.Reporting
{
    using System.Collections.Generic;
    using Operator.Infrastructure.Dto.Reporting.Metadata;

    /// <summary>
    /// Загрузка списка отчетов и описателей параметров из таблиц
    /// </summary>
    public class ReportListDto
    {
        /// <summary>
        /// Report list together with the lookup data reports need: parameter types, formats and
        /// preloaded contracts.
        /// </summary>
        public bool IsolatedReport { get; set; }
        public bool SkipTabs { get; set; }
        public bool SkipCommands { get; set; }
        public string SelectedReportTitle { get; set; }

        /// <summary>
        /// Мнемоники телеметрии для отображения в фильтрах и колонках в отчетах паспортной части
        /// </summary>
        public Dictionary<int, ParameterType> ParametersType { get; set; }

        /// <summary>
        /// Все поддерживаемые форматы программой отчетов (PDF, Excel и тд)
        /// </summary>
        public IEnumerable<ReportFormat> SupportedFormats { get; set; }

        /// <summary>
        /// Договоры, которые нужно заранее загрузить в кэш, т.к. они прочитаются отчетами без передачи контекстов CLR сущностей в параметрах запросов
        /// </summary>
        public IEnumerable<JsonContractSearchCard> PreloadedContracts { get; set; }

        /// <summary>
        /// Дерево отчетов
        /// </summary>
        public IEnumerable<JsonReportListReportEntry> ReportTree { get; set; }

        public string PageTitle { get; set; }
        /// <summary>
        /// When null, no page context override is applied.
        /// </summary>
        public int? OverridePageContext { get; set; }
    }
}
