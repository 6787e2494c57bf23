namespace Operator.Infrastructure.Dto.Reporting
{
    /// <summary>
    /// Strings represented mime-type of
    /// the result of providing of report
    /// </summary>
    /// <remarks>
    /// See original [spec](https://www.rfc-editor.org/rfc/rfc6839.txt)
    /// </remarks>
    public static class MimeType
    {
        /// <summary>
        /// pdf
        /// </summary>
        public const string Pdf = "application/pdf";

        /// <summary>
        /// xls
        /// </summary>
        public const string ExcelBinary = "application/vnd.ms-excel";

        /// <summary>
        /// xlsx
        /// </summary>
        public const string ExcelOpenXml = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        /// <summary>
        /// pp-ms-report [deprecated]
        /// </summary>
        public const string ReportingServices = "application/x-msreportingservices";

        /// <summary>
        /// json
        /// </summary>
        public const string Json = "application/json";

        /// <summary>
        /// plain
        /// </summary>
        public const string Plaintext = "text/plain";

        /// <summary>
        /// csv
        /// </summary>
        public const string Csv = "text/csv";

        /// <summary>
        /// Html file (MHT/MHTML)
        /// </summary>
        public const string Html = "text/html";
    }
}
