/*
 * Holds the state shared by the replacement pages: the replacement record, titles, readings and
 * the save and warning state. A subclass loads its data, runs its validator and passes the result
 * to ApplyValidation. ApplyValidation sets WarningsList, CorrectWarning, CanSave and HasErrors.
 * HasWarnings and HasOnlyWarnings are computed from these, so their change notices are raised by
 * hand. After a completed save, NavigateAfterComplete picks the route by whether the current task
 * is done.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using FluentValidation.Results;
using OperatorApp.Core;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.UI.Validation;

namespace OperatorApp.UI.ViewModels
{
    /// <summary>
    /// Common part of the meter replacement pages (removal and install): the replacement record,
    /// titles, readings, validation state and the navigation after completing.
    /// </summary>
    public abstract class MeterReplacePageViewModel : MeterPageWithPhotosViewModel
    {
        private TrackMeterReplace _meterReplace;
        public TrackMeterReplace MeterReplace
        {
            get => _meterReplace;
            set
            {
                SetProperty(ref _meterReplace, value);
            }
        }

        private bool _canSave;
        public bool CanSave
        {
            get => _canSave;
            set
            {
                SetProperty(ref _canSave, value);
            }
        }

        private string _meterTitle;
        private string _correctWarning;
        private bool _hasErrors;
        private List<string> _warningsList;
        private bool _isEntered;
        private ICollection<TrackProperty> _meterProperties;
        private bool _isAccepted;
        /// <summary>
        /// Protected so that a subclass can read the flag straight after setting AccessDenied, as
        /// the removal page's Validate does.
        /// </summary>
        protected bool _accessDenied;
        private string _fullTitle;
        private MeterCommunication _communication;
        private List<ParamValue> _paramValues;

        public bool IsEntered
        {
            get => _isEntered;
            set 
            { 
                SetProperty(ref _isEntered, value);
            }
        }

        public bool IsAccepted
        {
            get => _isAccepted;
            set
            {
                SetProperty(ref _isAccepted, value);
            }
        }

        public bool AccessDenied
        {
            get => _accessDenied;
            set
            {
                SetProperty(ref _accessDenied, value);
            }
        }

        public string CorrectWarning 
        { 
            get => _correctWarning; 
            set
            {
                SetProperty(ref _correctWarning, value);
                // HasWarnings has no setter of its own, so bound views learn of a change only
                // through this notice.
                OnPropertyChanged(nameof(HasWarnings));
            }
        }
        public List<string> WarningsList 
        { 
            get => _warningsList;
            set
            {
                SetProperty(ref _warningsList, value);
                OnPropertyChanged(nameof(HasWarnings));
            }
        }

        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                SetProperty(ref _hasErrors, value);
            }
        }

        public bool HasWarnings => !WarningsList.IsNullOrEmpty();
        /// <summary>
        /// Reads the _hasErrors field, so it follows HasErrors only once that setter has run.
        /// </summary>
        public bool HasOnlyWarnings => !WarningsList.IsNullOrEmpty() && !_hasErrors;

        /// <summary>Set once a save was refused, so the next validation lists every message.</summary>
        protected bool _hasTrySave;

        /// <summary>Takes a validation result of the page into the warnings and the save state.</summary>
        protected void ApplyValidation(ValidationResult validateResult)
        {
            // A failure with no CustomState is never listed. Before a refused save, only failures
            // flagged Warning are shown; after one, every stated failure is shown. For example,
            // with missing values (Error) and an overflow (Warning), the list first holds only the
            // overflow message and then both.
            WarningsList = validateResult.Errors.Where(b => b.CustomState != null && (((ValidationState)b.CustomState).HasFlag(ValidationState.Warning) || _hasTrySave)).Select(b => b.ErrorMessage).ToList();

            // Null when no failure has the property name "DataNotCorrect", which clears the
            // message.
            CorrectWarning = validateResult.Errors.FirstOrDefault(b => b.PropertyName == "DataNotCorrect")?.ErrorMessage;
            // Only a failure flagged Error blocks saving; a result with only warnings still sets
            // CanSave. HasErrors is only ever set to true here, so callers clear it before
            // validating, as the removal page does.
            if (!validateResult.IsValid && validateResult.Errors.Any(b => b.CustomState != null && ((ValidationState)b.CustomState).HasFlag(ValidationState.Error)))
            {
                CanSave = false;
                HasErrors = true;
            }
            else
            {
                CanSave = true;
                if (validateResult.IsValid)
                {
                    // A fully valid result returns before the HasOnlyWarnings notice, because an
                    // empty list was already announced through the WarningsList setter.
                    return;
                }
            }

            OnPropertyChanged("HasOnlyWarnings");
        }

        public MeterCommunication Communication
        {
            get => _communication;
            set
            {
                SetProperty(ref _communication, value);
            }
        }

        public string FullTitle
        {
            get => _fullTitle;
            set
            {
                SetProperty(ref _fullTitle, value);
            }
        }
        public string MeterTitle
        {
            get => _meterTitle;
            set
            {
                SetProperty(ref _meterTitle, value);
            }
        }

        public ICollection<TrackProperty> MeterProperties
        {
            get => _meterProperties;
            set
            {
                SetProperty(ref _meterProperties, value);
            }
        }

        public List<ParamValue> ParamValues
        {
            get => _paramValues;
            set
            {
                SetProperty(ref _paramValues, value);
            }
        }

        protected MeterReplacePageViewModel(INavigationService navigationService, IMessenger eventAggregator,
            IMediaService mediaService, ITasksDataService tasksDataService, IDialogService dialogService, IPopupService popupService)
            : base(navigationService, eventAggregator, mediaService, tasksDataService, dialogService, popupService)
        {
        }

        /// <summary>
        /// Absolute routes reset the navigation stack: a finished task goes back to the task list,
        /// and an unfinished one goes to its task page under that list.
        /// </summary>
        protected async Task NavigateAfterComplete()
        {
            if (_tasksDataService.isTaskComplete(_tasksDataService.CurrentTask))
            {
                await NavigationService.NavigateAsync("//TrackManPage");
            }
            else
            {
                await NavigationService.NavigateAsync("//TrackManPage/TrackTaskPage");
            }
        }

        protected void OnEnteredValue()
        {
            // IsEntered is only set to true here and never cleared in this class.
            IsEntered = true;
        }

        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {
            // Leaving the page always adds "SetMeter" = true to the parameters passed on with the
            // navigation.
            parameters.Add("SetMeter", true);
            await Task.CompletedTask;
        }
    }
}
