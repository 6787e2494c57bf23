using FluentValidation;
using OperatorApp.Core.Models;
using OperatorApp.Resources;
using OperatorApp.UI.ViewModels;
using System.Linq;

namespace OperatorApp.UI.Validation
{
    /// <summary>
    /// Validates the whole meter-install page view model. Both rules report failures with the Error
    /// state.
    /// </summary>
    public class MeterInstallPageValidator : AbstractValidator<MeterInstallPageViewModel>
    {
        public MeterInstallPageValidator()
        {
            // Passes when every new meter value is entered, or when access is denied or the data
            // is marked not correct.
            RuleFor(_ => _)
                .Must(m => m.ParamValues.All(p => p.Values.All(v => v.NewMeterValue != null)) ||
                    m.Meter.AccessDeniedCustomer ||
                    m.Meter.AccessDeniedObjective ||
                    !m.Meter.IsDataCorrect)
                    .WithState(b => ValidationState.Error)
                .WithMessage(MainResourceFile.NotEnteredDescription);
            // When data is marked not correct, the entry needs a comment or at least one real
            // image. The name "DataNotCorrect" lets the view tell this failure apart.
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
