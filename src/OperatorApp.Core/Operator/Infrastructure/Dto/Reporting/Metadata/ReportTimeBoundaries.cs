/*
 * Holds a report's period limits: a unit, whether any limit applies, an optional period count, and
 * start and end offsets stored as TimeSpans. Units come in as an int through AssignUnits or as an
 * enum name through AssignUnitsFromRdl, and GetDurationUnits reads them back as an int or null.
 * Offsets go through the string properties, which parse and format them, or are set in whole days.
 * AssignFrom copies another instance through these same conversions.
 */
namespace Operator.Infrastructure.Dto.Reporting.Metadata
{
    using System;

    public class ReportTimeBoundaries
    {
        private TimeSpan _startMoment;
        private TimeSpan _endMoment;

        public ReportPeriodUnit Unit { get; internal set; }
        public bool HasRestrictions { get; private set; }

        /// <summary>
        /// null or 0 - ограничений нет
        /// </summary>
        public int? AmountOfPeriods { get; internal set; }

        public TimeSpan StartMoment => _startMoment;
        public TimeSpan EndMoment => _endMoment;

        /// <summary>
        /// A new instance counts as restricted, and its zero offsets mean it has no start or end
        /// moment.
        /// </summary>
        public ReportTimeBoundaries(ReportPeriodUnit unit)
        {
            _startMoment = TimeSpan.Zero;
            _endMoment = TimeSpan.Zero;
            HasRestrictions = true;
            Unit = unit;
        }

        public ReportTimeBoundaries() : this(ReportPeriodUnit.Month) { }

        internal void AssignUnits(int? value)
        {
            // A null value clears HasRestrictions and leaves Unit as it was.
            HasRestrictions = value != null;
            if (value != null)
            {
                Unit = (ReportPeriodUnit)value.Value;
            }
        }

        internal int? GetDurationUnits()
        {
            if (HasRestrictions)
            {
                return (int)Unit;
            }

            return null;
        }

        internal void AssignUnitsFromRdl(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                HasRestrictions = false;
            }
            else
            {
                HasRestrictions = true;
                // Enum.Parse is case-sensitive here and throws on a name it does not recognise.
                Unit = (ReportPeriodUnit)Enum.Parse(typeof(ReportPeriodUnit), value);
            }
        }

        private static void AssignTimeSpan(out TimeSpan ts, string value)
        {
            // Offsets with nonzero seconds or milliseconds become zero, as do unparsable ones. For
            // example, "1.02:30" gives 1 day 2 h 30 min, while "02:30:15" gives zero.
            if (TimeSpan.TryParse(value, out ts))
            {
                if (ts.Seconds != 0 || ts.Milliseconds != 0)
                {
                    ts = TimeSpan.Zero;
                }
            }
            else
            {
                ts = TimeSpan.Zero;
            }
        }

        private static string TimeSpanToString(TimeSpan ts)
        {
            // Zero maps to null, which AssignTimeSpan turns back into zero, so the round trip
            // keeps it.
            if (TimeSpan.Zero.Equals(ts))
            {
                return null;
            }
            else
            {
                if (ts.Hours == 0 && ts.Minutes == 0)
                {
                    // Whole days are written as the day count alone, so 3 days gives "3".
                    return ts.ToString("%d");
                }

                if (ts.Days == 0)
                {
                    return ts.ToString(@"hh\:mm");
                }

                // For example, 1 day 2 h 30 min gives "1.02:30".
                return ts.ToString(@"d\.hh\:mm");
            }
        }

        public bool HasStartMoment
        {
            // Needs a Unit above zero as well as a nonzero start. HasRestrictions is not checked.
            get { return Unit > 0 && !TimeSpan.Zero.Equals(StartMoment); }
        }

        internal string StartMomentAsString
        {
            get
            {
                return TimeSpanToString(StartMoment);
            }

            set
            {
                AssignTimeSpan(out _startMoment, value);
            }
        }

        internal void AssignStartMomentAsDay(int dayNumber)
        {
            _startMoment = TimeSpan.FromDays(dayNumber);
        }

        public bool HasEndMoment
        {
            get { return Unit > 0 && !TimeSpan.Zero.Equals(EndMoment); }
        }

        internal string EndMomentAsString
        {
            get
            {
                return TimeSpanToString(EndMoment);
            }

            set
            {
                AssignTimeSpan(out _endMoment, value);
            }
        }

        internal void AssignEndMomentAsDay(int dayNumber)
        {
            _endMoment = TimeSpan.FromDays(dayNumber);
        }

        public void AssignFrom(ReportTimeBoundaries source)
        {
            // Goes through GetDurationUnits, so an unrestricted source also clears HasRestrictions
            // here.
            AssignUnits(source.GetDurationUnits());
            AmountOfPeriods = source.AmountOfPeriods;
            // Offsets are copied through their string forms: 1 day 2 h 30 min becomes "1.02:30"
            // and parses back unchanged.
            StartMomentAsString = source.StartMomentAsString;
            EndMomentAsString = source.EndMomentAsString;
        }
    }
}
