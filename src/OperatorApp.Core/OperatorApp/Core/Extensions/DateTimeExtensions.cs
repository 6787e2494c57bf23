using Operator.Infrastructure.Enums;
using System.Globalization;

namespace OperatorApp.Core.Extensions;

internal static class DateTimeExtensions
{
    /// <summary>
    /// Получить локализованное название месяца
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static string GetLocalizationMonth(this DateTime dt) =>
        CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dt.Month);
    /// <summary>
    /// Заполнить перечень дней
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static IEnumerable<DateTime> PopulateDaysForMonth(this DateTime dt) =>
        Enumerable.Range(1, DateTime.DaysInMonth(dt.Year, dt.Month)).Select(d => new DateTime(dt.Year, dt.Month, d));
    /// <summary>
    /// Заполнить перечень месяц для года
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static IEnumerable<DateTime> PopulateMonthForYear(this DateTime dt) =>
        Enumerable.Range(1, 12).Select(d => new DateTime(dt.Year, d, 1));
    /// <summary>
    /// Заполнить последовательность интервалов
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="groupBy"></param>
    /// <returns></returns>
    public static IEnumerable<DateTime> PopulateTimeSpan(this DateTime dt, GroupBy groupBy)
    {
        // ts is captured and advanced inside the lambda; the sequence is built once into a list,
        // so every enumeration of it starts at midnight.
        TimeSpan ts = new(0, 0, 0);
        TimeSpan deltaTs = new(0, 30, 0);
        if (groupBy == GroupBy.HalfAnHour)
        {
            // There are 48 half-hour steps from 00:00 to 23:30.
            return Enumerable.Range(1, 48).Select(_ =>
            {
                DateTime result = new(dt.Year, dt.Month, dt.Day, ts.Hours, ts.Minutes, ts.Seconds);
                ts = ts.Add(deltaTs);
                return result;
            }).ToList();
        }
        // Any grouping other than HalfAnHour gives 24 hourly steps from 00:00 to 23:00.
        deltaTs = new(hours: 1, 0, 0);
        return Enumerable.Range(0, 24).Select(_ =>
        {
            DateTime result = new(dt.Year, dt.Month, dt.Day, ts.Hours, ts.Minutes, ts.Seconds);
            ts = ts.Add(deltaTs);
            return result;
        }).ToList();
    }
    /// <summary>
    /// Дата в будущем
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static bool InFuture(this DateTime dt) => DateTime.Now.CompareTo(dt) < 1;

    /// <summary>
    /// Аббревиатура дня недели
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static string AbbreviatedDayOfTheWeekLocalized(this DateTime dt) =>
        new CultureInfo("ru-RU").DateTimeFormat.GetAbbreviatedDayName(dt.DayOfWeek);

    /// <summary>
    /// День недели
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static string DayOfTheWeekLocalized(this DateTime dt) =>
        new CultureInfo("ru-RU").DateTimeFormat.GetDayName(dt.DayOfWeek);

    public static DateTime BeginningOfDay(this DateTime dt) => dt.Date;
    public static DateTime EndOfDay(this DateTime dt) => dt.Date.AddDays(1).AddTicks(-1);
    public static DateTime BeginningOfMonth(this DateTime dt) => new(dt.Year, dt.Month, 1);
    public static DateTime EndOfMonth(this DateTime dt) => dt.BeginningOfMonth().AddMonths(1).AddTicks(-1);
    public static DateTime BeginningOfYear(this DateTime dt) => new(dt.Year, 1, 1);
    public static DateTime EndOfYear(this DateTime dt) => dt.BeginningOfYear().AddYears(1).AddTicks(-1);
}
