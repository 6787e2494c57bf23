/*
 * Months numbered 1 to 12, the same range as DateTime.Month; default(MonthOfTheYear) is 0, which
 * has no name.
 */
namespace Operator.Infrastructure.Enums
{
    public enum MonthOfTheYear
    {
        January = 1,

        February = 2,

        March = 3,

        April = 4,

        May = 5,

        June = 6,

        July = 7,

        August = 8,

        September = 9,

        October = 10,

        November = 11,

        December = 12
    }
}
