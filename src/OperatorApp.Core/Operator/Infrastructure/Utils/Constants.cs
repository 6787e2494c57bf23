using Operator.Infrastructure.Security;
using System;

namespace Operator.Infrastructure.Utils
{
    public static class Constants
    {
        public const string SelectedNode = "SelectedNode";

        /// <summary>
        /// Default value for integer place
        /// </summary>
        public const int DefaultIntegerPlaces = 8;

        /// <summary>
        /// Default value for fractional place
        /// </summary>
        public const int DefaultFractionalPlaces = 2;

        /// <summary>
        /// Because of rounding, some readings are 0.000000000000003 etc. This shows they are 0
        /// </summary>
        public const double EpsilonForReadings = 1e-10;

        /// <summary>
        /// The header in which we will send the JWS token, in version 6.7.5 client is using the 
        /// standard of authorization header
        /// </summary>
        public const string JwtTokenHeaderName = "Authorization";

        public const string LastManualEntryNotification = nameof(LastManualEntryNotification);

        public static readonly DateTime BeginningOfTimes = new(1990, 1, 1);

        public static readonly DateTime EndOfTimes = new(2050, 1, 1);

        public static bool IsEndOfTimes(DateTime? dateTime)
        {
            // True from one day before EndOfTimes onward, including any later date.
            return dateTime.HasValue && (Constants.EndOfTimes - dateTime.Value).TotalDays <= 1;
        }

        public static bool IsBeginningOfTimes(DateTime? dateTime)
        {
            // True up to one day after BeginningOfTimes, including any earlier date.
            return dateTime.HasValue && (Constants.BeginningOfTimes - dateTime.Value).TotalDays >= -1;
        }

        public static bool IsUnknownDate(DateTime? dateTime)
        {
            // A missing value also counts as unknown, as do both sentinel ranges.
            return !dateTime.HasValue
                || Constants.IsBeginningOfTimes(dateTime.Value)
                || Constants.IsEndOfTimes(dateTime);
        }
    }
}
