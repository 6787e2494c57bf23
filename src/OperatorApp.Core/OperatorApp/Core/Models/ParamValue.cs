/*
 * Holds one tariff parameter with its selectable units and its tariff values. Selecting a unit
 * index sets Unit and rescales every value by the ratio of the previous and new units' base
 * coefficients. The static reference list of units is loaded once from an embedded JSON resource.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using OperatorApp.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;

namespace OperatorApp.Core.Models
{
    [INotifyPropertyChanged]
    public partial class ParamValue
    {
        public int TRackParamValuesId { get; set; }
        public int ParamCode { get; set; }
        public bool ManyUnits { get; set; }
        public IList<UnitClass> UnitsList { get; set; }
        public int UnitSelectedIndex
        {
            get => _unitSelectedIndex;
            set
            {
                // Unit changes only when the index actually changes and lies inside UnitsList, so
                // an index of -1 leaves Unit as it was.
                if (SetProperty(ref _unitSelectedIndex, value) && value >= 0 
                    && UnitsList != null && value < UnitsList.Count)
                {
                    this.Unit = UnitsList.ElementAt(value);
                    UnitsChanged(Unit);
                }
            }
        }

        public static IList<UnitClass> UnitsReference { get; set; }

        static ParamValue()
        {
            UnitsReference = JsonConvert.DeserializeObject<List<UnitClass>>(FilesResource.Units);
        }

        public void UnitsChanged(UnitClass unit)
        {
            // The coefficient stays 1 when there is no previous unit, the unit is unchanged, or
            // either coefficient fails to parse.
            float coef = 1;
            float newCoef, prevCoef;
            if (PrevUnit != null &&
                unit.ID_Units != PrevUnit.ID_Units &&
                float.TryParse(PrevUnit.CoeffToBase, NumberStyles.Float, CultureInfo.InvariantCulture, out prevCoef) &&
                float.TryParse(unit.CoeffToBase, NumberStyles.Float, CultureInfo.InvariantCulture, out newCoef))
            {
                  
                // For example, a previous coefficient of 1000 and a new one of 1 give 1000.
                coef = prevCoef / newCoef;
            }
            // Values must be non-null here, or selecting a unit throws.
            foreach (TariffValue val in Values)
            {
                val.TransformCoeff = coef;
                val.CalcConsumption(val.Value);
            }

        }

        public UnitClass PrevUnit { get; set; }
        private int _unitSelectedIndex;
        public UnitClass Unit { get; set; }
        public string ParamName { get; set; }
        public List<TariffValue> Values { get; set; }
        public System.Windows.Input.ICommand ChangeCommand { get; set; }
        
    }
}
