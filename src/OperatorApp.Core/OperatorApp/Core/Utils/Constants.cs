namespace OperatorApp.Core.Utils
{
    /// <summary>
    /// Constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Selected node
        /// </summary>
        public const string SelectedNode = "SelectedNode";
        
        /// <summary>
        /// Default count of integer digits for displayed values.
        /// </summary>
        public const int DefaultIntegerPlaces = 8;
        
        /// <summary>
        /// Default count of fractional digits for displayed values.
        /// </summary>
        public const int DefaultFractionalPlaces = 2;
        
        /// <summary>
        /// Epsilon for Readings
        /// </summary>
        public const double EpsilonForReadings = 1e-10;
        
        /// <summary>
        /// Jwt token header
        /// </summary>
        public const string JwtTokenHeaderName = "Authorization";
        
        /// <summary>
        /// LastManualEntryNotification
        /// </summary>
        public const string LastManualEntryNotification = "LastManualEntryNotification";
        
        /// <summary>
        /// Min time
        /// </summary>
        public static readonly DateTime BeginningOfTimes = new(1990, 1, 1);

        /// <summary>
        /// Max time
        /// </summary>
        public static readonly DateTime EndOfTimes = new(2050, 1, 1);

        /// <summary>
        /// Gets is end of the time. Max
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Bool. True = end</returns>
        public static bool IsEndOfTimes(DateTime? dateTime) => dateTime.HasValue && (EndOfTimes - dateTime.Value).TotalDays <= 1;

        /// <summary>
        /// Gets is beginning of the time. Min
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Bool. True = beginning</returns>
        public static bool IsBeginningOfTimes(DateTime? dateTime) => dateTime.HasValue && (BeginningOfTimes - dateTime.Value).TotalDays >= -1;

        /// <summary>
        /// Gets is unknown date.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Bool. True = unknown</returns>
        public static bool IsUnknownDate(DateTime? dateTime) =>
            dateTime == null || (IsBeginningOfTimes(dateTime.Value) || IsEndOfTimes(dateTime));
    }
}
