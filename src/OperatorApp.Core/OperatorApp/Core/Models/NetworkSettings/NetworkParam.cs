/*
 * Describes one network parameter: its name and units, phase ids, per-phase NetworkCoeff values in
 * an observable collection, a three-phase value, group, visibility and required or calculated
 * flags, plus separate message slots for per-phase and three-phase values.
 */
using System.Collections.ObjectModel;

namespace OperatorApp.Core.Models.NetworkSettings
{
    public class NetworkParam
    {
        private bool _visible;

        public int Id { get; set; }
        public string? Name { get; set; }
        public string? UnitsName { get; set; }
        /// <summary>
        /// A null part formats as empty, so Name null with UnitsName "V" gives ", V".
        /// </summary>
        public string? Header { get => $"{Name}, {UnitsName}"; }
        public List<int>? PhaseIds { get; set; }
        public ObservableCollection<NetworkCoeff>? PhaseValues { get; set; }

        public float Value3Phase { get; set; }
        public int GroupId { get; set; }
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
            }
        }

        public bool IsCalculated { get; set; }
        public bool isRequired { get; set; }
        public bool ExistMessages { get; set; }
        public string? Messages { get; set; }

        public bool ExistMessages3F { get; set; }
        public string? Messages3F { get; set; }
    }
}
