namespace Operator.Infrastructure.Dto.Reporting.Metadata
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Known report output formats; each instance registers itself in Formats when it is created.
    /// </summary>
    public class ReportFormat
    {
        private readonly byte[] _filePrefix;

        /// <summary>
        /// Formats must be declared before the static format fields: static initializers run in
        /// textual order, and Create adds to this list.
        /// </summary>
        private static readonly List<ReportFormat> Formats = new List<ReportFormat>();

        /// <summary>
        /// Формат Excel 97-2003 (*.xls)
        /// </summary>
        private static readonly byte[] Excel97Prefix = StringToByteArray("D0CF11E0A1B11AE1");

        /// <summary>
        /// Формат Excel 2007+ (*.xlsx)
        /// </summary>
        private static readonly byte[] Excel2007Prefix = StringToByteArray("504B03041400");

        /// <summary>
        /// This signature stops before the PDF version, so a file of any PDF version is matched.
        /// </summary>
        private static readonly byte[] PdfPrefix = Encoding.ASCII.GetBytes("%PDF-");

        /// <summary>
        /// The prefix fields above must be initialized before these Create calls, or null prefixes
        /// are stored.
        /// </summary>
        public static readonly ReportFormat Pdf = Create("Pdf", "PDF", "application/pdf", "pdf", PdfPrefix);

        public static readonly ReportFormat Excel972003 = Create(
            "Excel",
            "Excel 2003",
            "application/vnd.ms-excel",
            "xls",
            Excel97Prefix);

        public static readonly ReportFormat Excel2007 = Create(
            "EXCELOPENXML",
            "Excel 2007+",
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            "xlsx",
            Excel2007Prefix);

        /// <summary>
        /// Builds a format and adds it to the registry; formats are matched in the order they are
        /// created.
        /// </summary>
        private static ReportFormat Create(
            string shortName,
            string userName,
            string contentType,
            string @extension,
            byte[] filePrefix)
        {
            var newFormat = new ReportFormat(filePrefix) { ShortName = shortName, UserName = userName, ContentType = contentType, FileExtension = @extension };
            Formats.Add(newFormat);

            return newFormat;
        }

        /// <summary>
        /// Leading and trailing spaces are trimmed and case is ignored; null or empty gives null,
        /// and an unknown name also gives null.
        /// </summary>
        public static ReportFormat FindFormatByShortName(string shortName)
        {
            if (string.IsNullOrEmpty(shortName))
            {
                return null;
            }

            return Formats.FirstOrDefault(
                (ReportFormat d) => d.ShortName.Equals((shortName).Trim(), StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Expects an even number of hex digits; with an odd count the loop reads past the end and
        /// Substring throws.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            var numChars = hex.Length;
            var bytes = new byte[numChars / 2];
            for (var i = 0; i < numChars; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(
                    hex.Substring(i, 2),
                    16);
            }

            return bytes;
        }

        /// <summary>
        /// True when arr begins with every byte of expectedStart; an empty expectedStart always
        /// matches.
        /// </summary>
        private static bool StartsWith(byte[] arr, byte[] expectedStart)
        {
            if (arr.Length < expectedStart.Length)
            {
                return false;
            }

            return !expectedStart.Where((t, index) => arr[index] != t).Any();
        }

        /// <summary>
        ///     Find a ReportFormat based upon known magical numbers.
        ///     In general, the magic describes what an application
        ///     is, which means it can also be equal to the extension.
        /// </summary>
        /// <param name="filePrefix">10 - ish characters that describe the current format.</param>
        /// <returns>Desired format or null.</returns>
        public static ReportFormat FindFormatByFilePrefix(byte[] filePrefix)
        {
            // Fewer than two bytes give null; a null array throws here.
            if (filePrefix.Length < 2)
            {
                return null;
            }

            // The first registered format whose whole prefix matches wins, so a buffer shorter
            // than a format's prefix never matches that format.
            return Formats.FirstOrDefault(format => StartsWith(filePrefix, format._filePrefix));
        }

        /// <summary>
        /// Creation goes only through Create so every format is registered.
        /// </summary>
        private ReportFormat()
        {
        }

        private ReportFormat(byte[] filePrefix)
        {
            this._filePrefix = filePrefix;
        }

        /// <summary>
        ///     Name to refer format by inside WAS
        /// </summary>
        public string ShortName { get; private set; }

        /// <summary>
        ///     Name to refer format in the UI
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        ///     HTTP content type for the format
        /// </summary>
        public string ContentType { get; private set; }

        /// <summary>
        ///     File extension for the format
        /// </summary>
        public string FileExtension { get; private set; }
    }
}
