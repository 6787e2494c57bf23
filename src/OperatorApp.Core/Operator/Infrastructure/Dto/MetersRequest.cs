/*
 * Holds a month and a year. The constructor sets both, and they are read-only after that.
 */
namespace Operator.Infrastructure.Dto
{
    public class MetersRequest
    {
        public MetersRequest(int month, int year)
        {
            Month = month;
            Year = year;
        }

        public int Month { get; private set; }
        public int Year { get; private set; }
    }
}
