using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using FluentValidation;
using Microsoft.Maui.Graphics;
using OperatorApp.Core;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.UI.Validation;
using System.Windows.Input;

namespace OperatorApp.UI.ViewModels
{
    /// <summary>
    /// View model for removing a meter within a replacement task: it validates the dismount
    /// readings, saves the removal and leads on to the install page.
    /// </summary>
    public class MeterRemovalPageViewModel : MeterReplacePageViewModel
    {
        private readonly IValidator<MeterRemovalPageViewModel> _validator;

        /// <summary>
        /// The removed meter's "no possible entry" flag, read by the validator.
        /// </summary>
        public bool NoPossibleEntry => Meter.NoPossibleEntry;

        public ICommand CompleteRemovalCommand { get; set; }

        public MeterRemovalPageViewModel(
            INavigationService navigationService,
            IMessenger eventAggregator,
            IPopupService popupService,
            IValidator<MeterRemovalPageViewModel> validator,
            IDialogService dialogService,
            IMediaService mediaService,
            ITasksDataService tasksDataService
        ) : base(
            navigationService,
            eventAggregator,
            mediaService,
            tasksDataService,
            dialogService,
            popupService
        )
        {
            this._validator = validator;

            this.Title = $"Замена прибора";

            this.CompleteRemovalCommand = new Command(this.CompleteRemoval);
        }

        protected override async Task ReloadData(bool forceUpdate = false)
        {
            // The removed meter and its replacement record come from the shared current
            // replacement; the dismount readings are the replacement's own values.
            Meter = _tasksDataService.CurrentMeterReplace.MeterRemove;
            MeterReplace = _tasksDataService.CurrentMeterReplace;

            MeterReplace.InitDismounDT();
            // Only the last segment of a backslash-separated object name goes into the short
            // title, while the full title keeps the whole path.
            var lastIndex = _tasksDataService.CurrentObject.Name.LastIndexOf("\\");
            var objectName = lastIndex >= 0 ? _tasksDataService.CurrentObject.Name.Substring(lastIndex + 1) : _tasksDataService.CurrentObject.Name;
            FullTitle = _tasksDataService.CurrentObject.Name + " " + Meter.Name;
            Title = $"{objectName} {Meter.Name}";

            MeterTitle = $"{Meter.ModelName} №{Meter.SerialNum}";

            MeterProperties = MeterReplace.Properties;

            ParamValues = MeterReplace.ParamValues;
            Communication = Meter.Communication;

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await LoadImagesFromDb(Meter.DbMeterId);
            });
            await Validate();
        }

        private async void CompleteRemoval()
        {
            await DoCompleteRemoval();
        }

        /// <summary>
        /// When CanSave is false, nothing is stored: the failed attempt is remembered and empty
        /// values are underscored, so the next validation lists every validator message.
        /// </summary>
        public async Task DoCompleteRemoval()
        {
            if (CanSave)
            {
                // An accepted removal completes the removed meter. Otherwise (no access) it and the
                // replacement are only marked as passed, as on the readings page, so the sync sends
                // the replacement with its access result.
                if (IsAccepted)
                {
                    Meter.Completed = true;
                }
                else
                {
                    Meter.Completed = false;
                    Meter.Passed = true;
                    MeterReplace.Passed = true;
                }
                MeterReplace.DismountDT = MeterReplace.DismountDate + MeterReplace.DismountTime;
                await _tasksDataService.UpdateDbMeter(_tasksDataService.CurrentMeterReplace);
                _tasksDataService.UpdateDbMeterRemove(_tasksDataService.CurrentMeterReplace);
                await _tasksDataService.SaveChangesAsync();

                // An accepted removal goes on to the install page; otherwise the work with the
                // meter ends here.
                if (IsAccepted)
                {
                    await NavigationService.NavigateAsync("MeterInstallPage");
                }
                else
                {
                    await NavigateAfterComplete();
                }
            }
            else
            {
                _hasTrySave = true;
                ParamValues.ForEach(pv => pv.Values.Where(v => v.Value == null).ForEach(v => v.ValueBorderColor = Color.FromUint(0xF60616)));
                await Validate();
                OnPropertyChanged("HasWarnings");
            }
        }

        public void EntryValueCompleted(TariffValue value)
        {
            OnEnteredValue();

            if (Meter.OnSetValue != null)
            {
                Meter.OnSetValue();
            }

            Validate();
        }

        /// <summary>
        /// Access flags are always refreshed. Warnings and CanSave are recomputed only when there
        /// are dismount values, and otherwise keep their last values.
        /// </summary>
        public async Task Validate()
        {
            HasErrors = false;

            AccessDenied = Meter.AccessDeniedCustomer || Meter.AccessDeniedObjective;
            IsAccepted = !_accessDenied && Meter.IsDataCorrect;

            if (ParamValues != null)
            {
                ApplyValidation(await _validator.ValidateAsync(this));
            }
        }

        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            await ReloadData();
        }
    }
}
