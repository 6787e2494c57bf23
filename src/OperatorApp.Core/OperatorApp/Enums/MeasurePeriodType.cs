namespace OperatorApp.Enums
{
    /// <summary>
    /// Period choices in the order of the period picker; the picker's last entry (5, a period set
    /// by hand) has no member here.
    /// </summary>
    public enum MeasurePeriodType
    {
        Day = 0,
        Week = 1,
        Mounth = 2,
        Quarter = 3,
        Year = 4
    }
}
