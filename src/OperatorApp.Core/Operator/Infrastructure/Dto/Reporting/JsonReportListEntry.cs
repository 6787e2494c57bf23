/*
 * Entries of a report list. The base holds a text EntryId, name, description and an editable flag.
 * The report entry adds the report name, format, URL, parameters, resource-type maps, time
 * boundaries and supported formats.
 */
namespace Operator.Infrastructure.Dto.Reporting
{
    using System.Collections.Generic;

    public class JsonReportListEntryBase
    {
        public string EntryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Editable { get; set; }

        /// <summary>
        /// The base constructors are protected, so only derived types create entries.
        /// </summary>
        protected JsonReportListEntryBase() {}

        /// <summary>
        /// This form stores entryId as it is given, with no parsing.
        /// </summary>
        protected JsonReportListEntryBase(string entryId, string name)
        {
            EntryId = entryId;
            Name = name;
        }

        /// <summary>
        /// The id is stored as its text in EntryId.
        /// </summary>
        protected JsonReportListEntryBase(long id, string name)
        {
            EntryId = id.ToString();
            Name = name;
        }
    }

    public class JsonReportListReportEntry : JsonReportListEntryBase
    {
        public string ReportName { get; set; }
        public bool PersonalReport { get; set; }
        public string Master { get; set; }
        public Metadata.ReportFormat PreferredFormat { get; set; }
        public string ReportUrl { get; set; }
        public IList<ReportParameterValueViewModel> ReportParameters { get; set; }
        public int ResourceTypeSelectParametersType { get; set; }
        public Dictionary<int, int[]> ResourceTypesWithParametersList { get; set; }
        /// <summary>
        /// SupportsHtml is computed, not stored: it is false exactly when IsControlAgeReport is
        /// true.
        /// </summary>
        public bool SupportsHtml => !IsControlAgeReport;
        public bool IsControlAgeReport { get; set; }
        public IDictionary<string, string> AdditionalProperties { get; set; }
        public Metadata.ReportTimeBoundaries TimeBoundaries { get; set; }

        /// <summary>
        /// Все поддерживаемые форматы отчета
        /// </summary>
        public IEnumerable<Metadata.ReportFormat> SupportedFormats { get; set; }

        /// <summary>
        /// EntryId is set from the id by this constructor.
        /// </summary>
        public JsonReportListReportEntry(long id, string name) : base(id, name) {}
    }
}
