/*
 * Turns a meter's relay load states and manual-input flags into display rows of a name, a value
 * and a bad-status flag, and offers a generic tree walk. The two load-state methods apply the same
 * rules to two numberings of the load-state enum, each reading meter.LoadStates.
 */
using OperatorApp.Core;
using OperatorApp.UI.ViewModels;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Enums;
using Resources = OperatorApp.Resources;

namespace CustomerApp.UI.Helpers;

public static class CustomerMeterwithStatusExtensions
{
    public static MeterStatusProperty GetMeterLoadState(this CustomerMeterWithStatus meter)
    {
        // Relays with a null or empty name are dropped. The query is lazy, so each later Any/All
        // runs it again over LoadStates.
        IEnumerable<RelayLoadStateDescription> loadStates = meter.LoadStates?
            .Where(b => !b.RelayName.IsNullOrEmpty());

        // No row at all when LoadStates is null, has no named relay, or every named relay is None.
        if (loadStates == null || !loadStates.Any() || loadStates.All(b => b.LoadState == (int)MeterLoadState.None))
        {
            return null;
        }

        // The defaults stand for any mix with no Off relay, such as one On and one None, which
        // shows as unknown power and counts as bad.
        var loadStateValue = Resources.MeterStatus.LoadStateDisplayValuePowerUnknown;
        var isBadStatus = true;

        // Only the case where every named relay is On clears the bad-status flag.
        if (loadStates.All(b => b.LoadState == (int)MeterLoadState.On))
        {
            loadStateValue = Resources.MeterStatus.LoadStateDisplayValuePowerOn;
            isBadStatus = false;
        }
        else if (loadStates.All(b => b.LoadState == (int)MeterLoadState.Off))
        {
            loadStateValue = Resources.MeterStatus.LoadStateDisplayValuePowerOff;
        }
        else if (loadStates.Any(b => b.LoadState == (int)MeterLoadState.Off))
        {
            // Mixed states with at least one Off list only the Off relays, joined by "; ". Trim
            // removes the trailing space left when a relay has no timestamp: relay "R2" off with a
            // null Timestamp becomes "R2 " + off text, not "R2 " + off text + " ".
            loadStateValue = string.Join("; ",
                loadStates
                    .Where(b => b.LoadState == (int)MeterLoadState.Off)
                    .Select(b => (b.RelayName + " " + Resources.MeterStatus.LoadStateDisplayValuePowerOff + " " + b.Timestamp?.ToString("dd.MM.yyyy HH:mm:ss")).Trim()));
        }

        return new MeterStatusProperty
        {
            DisplayName = Resources.MeterStatus.LoadStateDisplayName,
            DisplayValue = loadStateValue,
            IsBadStatus = isBadStatus,
        };
    }
    /// <summary>
    /// The rules of GetMeterLoadState, for load states in the MeterLoadState_v2 numbering: returns
    /// null when there are no named relays or none is configured, so such a meter shows no row.
    /// </summary>
    public static MeterStatusProperty GetMeterLoadState_v2(this CustomerMeterWithStatus meter)
    {
        IEnumerable<RelayLoadStateDescription> loadStates = meter.LoadStates?
            .Where(b => !b.RelayName.IsNullOrEmpty());

        if (loadStates == null || !loadStates.Any() || loadStates.All(b => b.LoadState == (int)MeterLoadState_v2.None))
        {
            return null;
        }

        var loadStateValue = Resources.MeterStatus.LoadStateDisplayValuePowerUnknown;
        var isBadStatus = true;

        if (loadStates.All(b => b.LoadState == (int)MeterLoadState_v2.On))
        {
            loadStateValue = Resources.MeterStatus.LoadStateDisplayValuePowerOn;
            isBadStatus = false;
        }
        else if (loadStates.All(b => b.LoadState == (int)MeterLoadState_v2.Off))
        {
            loadStateValue = Resources.MeterStatus.LoadStateDisplayValuePowerOff;
        }
        else if (loadStates.Any(b => b.LoadState == (int)MeterLoadState_v2.Off))
        {
            // This one is not trimmed, so an Off relay without a timestamp keeps a trailing space
            // in its entry.
            loadStateValue = string.Join("; ",
                loadStates
                    .Where(b => b.LoadState == (int)MeterLoadState_v2.Off)
                    .Select(b => b.RelayName + " " + Resources.MeterStatus.LoadStateDisplayValuePowerOff + " " + b.Timestamp?.ToString("dd.MM.yyyy HH:mm:ss")));
        }

        return new MeterStatusProperty
        {
            DisplayName = Resources.MeterStatus.LoadStateDisplayName,
            DisplayValue = loadStateValue,
            IsBadStatus = isBadStatus,
        };
    }
    /// <summary>
    /// Rules, in order: a null meter or no manual input means IsForbidden; having data, or values
    /// that cannot be entered, means IsAllowed; otherwise IsNeeded, which is flagged as a bad
    /// status.
    /// </summary>
    public static MeterStatusManualInputProperty GetMeterManualInputState(this CustomerMeterWithStatus meter)
    {
        // Starts from the forbidden values so the early return for a null meter needs no extra
        // setup. Later steps overwrite DisplayValue and State, and only the IsNeeded case sets
        // IsBadStatus.
        var result = new MeterStatusManualInputProperty
        {
            DisplayName = Resources.MeterStatus.MeterDataEntryDisplayName,
            DisplayValue = Resources.MeterStatus.MeterDataEntryBannedValue,
            IsBadStatus = false,
            State = ManualInputState.IsForbidden
        };

        if (meter is null || !meter.ManualInput)
        {
            return result;
        }

        result.DisplayValue = Resources.MeterStatus.MeterDataEntryAllowedValue;
        result.State = ManualInputState.IsAllowed;

        if (meter.HasData || !meter.ValuesCanBeEntered)
        {
            return result;
        }

        result.DisplayValue = Resources.MeterStatus.MeterDataEntryValue;
        result.IsBadStatus = true;
        result.State = ManualInputState.IsNeeded;

        return result;
    }

    /// <summary>
    /// Lazy depth-first walk in pre-order: the root first, then each child's whole subtree in the
    /// order next returns them. Root A with children B (which has child D) and C yields A, B, D, C.
    /// Nothing runs until enumeration, and next is called again on each enumeration.
    /// </summary>
    public static IEnumerable<T> Walk<T>(T root, Func<T, IEnumerable<T>> next)
    {
        var children = next(root).SelectMany(n => Walk(n, next));
        return Enumerable.Repeat(root, 1).Concat(children);
    }
}
