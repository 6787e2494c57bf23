/*
 * FluentValidation rules for the meter removal page, both applied to the whole view model and both
 * reporting ValidationState.Error as custom state. The first rule requires every value to be
 * entered unless an exemption flag is set. The second rule allows data marked incorrect only when
 * a comment or a real image accompanies it.
 */
using FluentValidation;
using OperatorApp.Core.Models;
using OperatorApp.Resources;
using OperatorApp.UI.ViewModels;
using System.Linq;

namespace OperatorApp.UI.Validation
{
    public class MeterRemovalEntryValidator : AbstractValidator<MeterRemovalPageViewModel>
    {
        public const double MaxConsumptionDifferencePercent = 120; //процент увеличения/уменьшения потребления по сравнению с предыдущим периодом

        public MeterRemovalEntryValidator()
        {
            // Passes when every parameter value is non-null or when any of these holds: no
            // possible entry, customer or objective access denied, MeterStatus is set, or the data
            // is flagged as incorrect.
            RuleFor(_ => _)
                .Must(m => m.ParamValues.All(p => p.Values.All(v => v.Value != null)) || 
                    m.NoPossibleEntry || 
                    m.Meter.AccessDeniedCustomer || 
                    m.Meter.AccessDeniedObjective || 
                    m.Meter.MeterStatus ||
                    !m.Meter.IsDataCorrect)
                    .WithState(b => ValidationState.Error)
                .WithMessage(MainResourceFile.NotEnteredDescription);
            // Passes when data is correct, when the replacement comment is non-empty, or when at
            // least one image has IsAddImage false. The name "DataNotCorrect" labels this failure.
            RuleFor(_ => _)
                .Must(viewModel => viewModel.Meter.IsDataCorrect || 
                    !string.IsNullOrEmpty(viewModel.MeterReplace.Comment) ||
                    viewModel.MeterImages.Any(b => !b.IsAddImage))
                .WithState(b => ValidationState.Error)
                .WithName("DataNotCorrect")
                .WithMessage(MainResourceFile.DataNotCorrect);
        }
    }
}
