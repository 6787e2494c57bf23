using FluentValidation;
using OperatorApp.Core.Models;
using OperatorApp.Resources;
using OperatorApp.UI.ViewModels;
using System;
using System.Linq;

namespace OperatorApp.UI.Validation
{
    /// <summary>
    /// Validates the meter readings page. Missing values are an Error and block saving; a value below
    /// the previous one, consumption out of range and a total that differs from the tariffs are
    /// Warnings.
    /// </summary>
    public class TrackMeterPageValidator : AbstractValidator<TrackMeterPageViewModel>
    {
        public const double MaxConsumptionDifferencePercent = 120; //процент увеличения/уменьшения потребления по сравнению с предыдущим периодом

        public TrackMeterPageValidator()
        {
            // Passes when every value of every parameter is entered, or when no entry is needed:
            // access denied by customer or objective, or the meter is faulty.
            RuleFor(_ => _)
                .Must(m => m.Meter.ParamValues.All(p => p.Values.All(v => v.Value != null)) ||
                    m.Meter.AccessDeniedCustomer ||
                    m.Meter.AccessDeniedObjective ||
                    m.Meter.MeterStatus)
                    .WithState(b => ValidationState.Error)
                .WithMessage(MainResourceFile.NotEnteredDescription);
            // A value below the previous one (negative consumption) means the register overflowed.
            RuleForEach(m => m.Meter.ParamValues.SelectMany(p => p.Values))
                .Must(v => v.Value == null || v.Consumption == null || v.Consumption >= 0)
                    .WithState(b => ValidationState.Warning)
                .WithMessage((m, v) => $"{v.Parent?.ParamName}, {v.TariffName}: {MainResourceFile.OverflownDesctiption}")
                .OverridePropertyName("Values");
            // Consumption may differ from the previous period's by at most
            // MaxConsumptionDifferencePercent; e.g. 100 before allows up to 220 now.
            RuleForEach(m => m.Meter.ParamValues.SelectMany(p => p.Values))
                .Must(v => v.Value == null || v.Consumption == null || v.Consumption < 0 || !(v.PrevConsumption > 0) ||
                    Math.Abs(v.Consumption.Value - v.PrevConsumption.Value) * 100 / v.PrevConsumption.Value <= MaxConsumptionDifferencePercent)
                    .WithState(b => ValidationState.Warning)
                .WithMessage((m, v) => $"{v.Parent?.ParamName}, {v.TariffName}: " +
                    (v.Consumption > v.PrevConsumption ? MainResourceFile.ConsumptionUp : MainResourceFile.ConsumptionDown))
                .OverridePropertyName("Values");
            // For a multi-rate parameter with all values entered, the total (tariff 0) must match
            // the one expected from the tariff readings.
            RuleForEach(m => m.Meter.ParamValues)
                .Must((m, p) => !m.GetIsMultiRate(p.ParamCode) || m.SumByNonZeroRates(p.ParamCode) is null ||
                    Math.Round(m.ZeroRate(p).Value.GetValueOrDefault(), 3) == Math.Round(m.GetExpectedZeroRate(p).GetValueOrDefault(), 3))
                    .WithState(b => ValidationState.Warning)
                .WithMessage((m, p) => $"{p.ParamName}: {MainResourceFile.SumAndZeroRateDifferent}");
        }
    }
}
