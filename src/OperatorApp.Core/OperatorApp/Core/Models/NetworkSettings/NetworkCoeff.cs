/*
 * Per-phase coefficient value with flags for whether it was calculated and whether it carries
 * messages; the constructor sets phase, value and that calculated flag, leaving the message fields
 * unset.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace OperatorApp.Core.Models.NetworkSettings
{
    public class NetworkCoeff
    {
        public string? phase { get; set; }
        public float fValue { get; set; }
        public bool IsCalculated { get; set; }
        public bool ExistMessages { get; set; }
        public string? Messages { get; set; }
        public NetworkCoeff(string phase, float value, bool isCalculated)
        {
            this.phase = phase;
            this.fValue = value;
            IsCalculated = isCalculated;
        }
    }
}
