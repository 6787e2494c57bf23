/*
 * Extension methods on GroupBy that turn a grouping choice into date formatting and test whether a
 * moment sits on a boundary of that grouping. FormatDateTime and GetFormatString use the same
 * patterns, except for None, where FormatDateTime returns a fixed label instead of a date.
 * IsDateTimeRounded checks each coarse grouping by calling itself for the next finer one, so each
 * level adds only its own field test.
 */
using System;

namespace Operator.Infrastructure.Enums
{
    public static class GroupByUtils
    {
        public static string FormatDateTime(this GroupBy groupBy, DateTime moment)
        {
            switch (groupBy)
            {
                case GroupBy.None:
                    return "Весь ОП"; 
                case GroupBy.Day:
                    return $"{moment:dd.MM.yyyy}";
                case GroupBy.Month:
                case GroupBy.Quarter:
                    // Quarter shares the month-and-year pattern, so a quarter is labelled with the
                    // month of the moment passed in.
                    return $"{moment:MMM yyyy}";

                case GroupBy.Year:
                    return $"{moment:yyyy}";

                default:
                    return $"{moment:dd.MM.yy HH:mm}";
            }
        }

        public static string GetFormatString(this GroupBy groupBy)
        {
            switch (groupBy)
            {
                case GroupBy.None:
                    return "dd.MM.yy HH:mm";
                case GroupBy.Day:
                    return "dd.MM.yyyy";
                case GroupBy.Month:
                case GroupBy.Quarter:
                    return "MMM yyyy";

                case GroupBy.Year:
                    return "yyyy";

                default:
                    return "dd.MM.yy HH:mm";
            }
        }

        public static bool IsDateTimeRounded(this GroupBy groupBy, DateTime moment)
        {
            switch (groupBy)
            {
                case GroupBy.None:
                    return true;

                case GroupBy.HalfAnHour:
                    return moment.Second == 0 && moment.Millisecond == 0 && (moment.Minute == 0 || moment.Minute == 30);

                case GroupBy.Hour:
                    return moment.Second == 0 && moment.Millisecond == 0 && moment.Minute == 0;

                case GroupBy.Day:
                    return moment.Hour == 0 && GroupBy.Hour.IsDateTimeRounded(moment);

                case GroupBy.Month:
                    return moment.Day == 1 && GroupBy.Day.IsDateTimeRounded(moment);

                case GroupBy.Quarter:
                    // Month is always 1 to 12 on a DateTime. For example, 2024-03-01 00:00 gives
                    // (3-1)%3 = 2, so the result is false. For 2024-04-01 00:00 the test gives 0,
                    // then Month needs day 1, Day needs hour 0, and Hour needs zero minutes,
                    // seconds and milliseconds, so the result is true.
                    return moment.Month > 0 && (moment.Month - 1) % 3 == 0 && GroupBy.Month.IsDateTimeRounded(moment);

                case GroupBy.Year:
                    return moment.Month == 1 && GroupBy.Month.IsDateTimeRounded(moment);

                // Any value not listed here is never treated as rounded.
                default:
                    return false;
            }
        }
    }
}
