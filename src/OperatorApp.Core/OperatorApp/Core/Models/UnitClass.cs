/*
 * Row of the Units table of measurement units; every column, including numeric ones such as the
 * coefficient to the base unit, is held as a nullable string.
 */
namespace OperatorApp.Core.Models
{
    // таблица Units ед, измерения
    public class UnitClass
    {
        public string? ID_Units { get; set; }
        public string? UnitsName { get; set; }

        public string? ShortName { get; set; }

        public string? StandartName { get; set; }

        public string? ID_BaseUnits { get; set; }

        public string? CoeffToBase { get; set; }

        public string? AddToBase { get; set; }

        public string? ID_ValueType_Preferred { get; set; }
    }
}
