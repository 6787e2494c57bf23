/*
 * Drives the page where one meter's readings are entered. Navigating to the page loads the task
 * service's current meter, sets its titles and properties, starts loading its photos and runs
 * validation. Each finished entry goes through EntryValueCompleted, which may recompute the
 * zero-tariff total and then calls Validate. Validate sets CanSave, HasErrors and WarningsList.
 * CompleteMeter either saves the meter and leaves the page, or records a save attempt so that
 * Validate shows every validator message. The meter's OnSetValue callback and the _hasTrySave flag
 * carry state between these steps.
 */
using System.Text.Json;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using FluentValidation;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using OperatorApp.Core;
using OperatorApp.Core.Extensions;
using Operator.Infrastructure.Utils;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.Infrastructure;
using OperatorApp.Infrastructure.DataAccess;
using OperatorApp.Resources;
using OperatorApp.UI.Extensions;
using OperatorApp.UI.Validation;
using OperatorApp.UI.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace OperatorApp.UI.ViewModels
{
    public class TrackMeterPageViewModel : MeterPageWithPhotosViewModel
    {
        private readonly IValidator<TrackMeterPageViewModel> _validator;
        private readonly IClock _clock;
        private readonly IExceptionHandler _exceptionHandler;
        private   bool _hasMeters = true;
        private bool _isEntered;
        private bool _readOnlyComment = true;
        private  bool setMeter;
        private bool _hasMetersNull;
        private int _paramTypeIndex;
        private TrackMeter _meter;
        /// <summary>
        /// Keyed by parameter code. The constructor joins it with unitsDict on the same keys to
        /// build the labels and codes shown on the page.
        /// </summary>
        private Dictionary<int, string> ParamTypeListInit = new Dictionary<int, string>()
        {
            {2, "Активная энергия отдача [кВт·ч]"},
            {4, "Активная энергия прием [кВт·ч]"},
            {6, "Реактивная энергия отдача [квар·ч]" },
            {8, "Реактивная энергия прием [квар·ч]" }
        };
        private Dictionary<int, string> unitsDict = new Dictionary<int, string>()
        {
            {2, "[кВт·ч]"},
            {4, "[кВт·ч]"},
            {6, "[квар·ч]" },
            {8, "[квар·ч]" }
        };
        private bool _existsManyParameters;
        private bool _hasErrors;
        private string _warning;
        private bool _hasTrySave;
        private List<string> _warningsList;
        private bool _canSave;
        private CancellationToken token;
        public List<string> ParamTypeList { get; set; }
        public List<UnitClass> UnitsList { get; }

        private List<int> ParamCodeList = new List<int>();
        private TariffValue nextValue;

        /// <summary>
        /// Returns the tariff-0 entry of a parameter, or null when the parameter has no such entry.
        /// </summary>
        public TariffValue ZeroRate(ParamValue paramValue) => paramValue.Values.FirstOrDefault(v => v.TariffNumber == 0);
        private void SetZeroRateValue(ParamValue paramValue, double value) => paramValue.Values.FirstOrDefault(v => v.TariffNumber == 0).Value = value;
        public bool ExistsManyParameters
        {
            get => _existsManyParameters;
            set
            {
                SetProperty(ref _existsManyParameters, value);
            }
        }

        public bool ReadOnlyComment
        {
            get => _readOnlyComment;
            set
            {
                SetProperty(ref _readOnlyComment, value);
            }
        }
        string _fullTitle;
        public string FullTitle
        {
            get => _fullTitle;
            set
            {
                SetProperty(ref _fullTitle, value);
            }
        }

        string _meterTitle;
        public string MeterTitle
        {
            get => _meterTitle;
            set
            {
                SetProperty(ref _meterTitle, value);
            }
        }

        string _completeButtonText;
        public string CompleteButtonText
        {
            get => _completeButtonText;
            set
            {
                SetProperty(ref _completeButtonText, value);
            }
        }

        ICollection<CommonProperty> _meterProperties;
        public ICollection<CommonProperty> MeterProperties
        {
            get => _meterProperties;
            set => SetProperty(ref _meterProperties, value);
        }


        public bool IsEntered
        {
            get => _isEntered;
            set{ 
                SetProperty(ref _isEntered, value);
            }
        }
        public string Warning
        {
            get => _warning;
            set
            {
                SetProperty(ref _warning, value);
                // HasWarnings is a computed property, so its change notification has to be raised
                // by hand.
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
        public bool HasWarnings => !WarningsList.IsNullOrEmpty();
        /// <summary>
        /// Reads the _hasErrors field, which gets no notification of its own, so Validate raises
        /// the change for this property once it finishes.
        /// </summary>
        public bool HasOnlyWarnings => !WarningsList.IsNullOrEmpty() && !_hasErrors;
        public bool HasErrors
        {
            get => _hasErrors;
            set
            {
                SetProperty(ref _hasErrors, value);
            }
        }
        public bool CanSave
        {
            get => _canSave; set => SetProperty(ref _canSave, value);
        }
        public ICommand MeterFilterCommand { get; }
        CancellationTokenSource source = new CancellationTokenSource();
        public ICommand CompleteIndicationsCommand { get; set; }
        public ICommand NextParameterGotoCommand { get; set; }
        public ICommand CommentEditCommand { get; set; }
        public ICommand CallTelNumberCommand { get; set; }
        

        /// <summary>
        /// ParamTypeList and ParamCodeList are both built by enumerating ParamTypeListInit, and
        /// every key has exactly one match in unitsDict, so index i in one list matches index i in
        /// the other. Each label is the dictionary text, a space, then the unit text.
        /// </summary>
        public TrackMeterPageViewModel(INavigationService navigationService, IMessenger eventAggregator,
            ITasksDataService tasksDataService,IDialogService dialogService,IMediaService mediaService,IValidator<TrackMeterPageViewModel> validator,IPopupService popupService,OperatorDbContext db)
                : base(navigationService, eventAggregator, mediaService,tasksDataService,dialogService, popupService)
        {
            Title = "загружаем ...";
            _validator = validator;
            ParamTypeList = ParamTypeListInit.Join(unitsDict, p => p.Key, u => u.Key, (p, u) => new { Code = p.Key, Label = p.Value + " " + u.Value }).Select(b => b.Label).ToList();
            ParamCodeList = ParamTypeListInit.Select(b => b.Key).ToList();
            // Lets MediaAssets be changed off the UI thread. ObservableCollectionCallback
            // serializes every access by locking on the collection itself.
            BindingBase.EnableCollectionSynchronization(MediaAssets, null, ObservableCollectionCallback);
            CompleteIndicationsCommand = new Command(CompleteMeter);
            DeletePhotoCommand = new Command<MeterPhotoSource>(DeletePhoto);
            ShowPhotoCommand = new Command<MeterPhotoSource>(ShowPhotoExecute);
            CommentEditCommand = new Command(CommentEditExecute);
            // Parses the Units string from FilesResource once, at construction. Invalid JSON there
            // throws from the constructor.
            UnitsList = JsonConvert.DeserializeObject<List<UnitClass>>(FilesResource.Units);
        }

        private void ObservableCollectionCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess)
        {
            lock (collection)
            {
                accessMethod?.Invoke();
            }
        }

        /// <summary>
        /// Reloads only when no meter is loaded yet or the service's current meter has changed, so
        /// returning to the same meter keeps the entered state. The short Title keeps only the part
        /// of the object name after the last backslash, so "A\B\C" gives "C". FullTitle keeps the
        /// whole name.
        /// </summary>
        protected override async Task ReloadData(bool forceUpdate = false)
        {
            if (Meter is null || Meter != _tasksDataService.CurrentMeter)
            {
                Meter = _tasksDataService.CurrentMeter;
                var lastInd = _tasksDataService.CurrentObject.Name.LastIndexOf(@"\");
                var objName = lastInd >= 0 ? _tasksDataService.CurrentObject.Name.Substring(lastInd + 1) : _tasksDataService.CurrentObject.Name;
                Title = objName + " " + this.Meter.Name;
                FullTitle = _tasksDataService.CurrentObject.Name + " " + Meter.Name;
                MeterTitle = !Meter.ModelName.IsNullOrEmpty() ? Meter.ModelName + " №" + Meter.SerialNum : string.Empty;
                // Routes value entry back to OnEnteredValue, which marks the meter as entered so
                // that SaveMeterProps updates its flags.
                Meter.OnSetValue = OnEnteredValue;
                OnPropertyChanged(nameof(Meter));
                MeterProperties = _tasksDataService.GetProperties(Meter);
                CompleteButtonText = Meter.Sended ? "Закрыть" : "Завершить";
                // Photo loading is posted to the main thread and not awaited, so validation below
                // can finish before the images arrive.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                   await LoadImagesFromDb(Meter.DbMeterId);
                });
                OnPropertyChanged(nameof(ParamTypeList));
                // A meter already passed or completed counts as entered even before any new input.
                IsEntered = Meter.Passed || Meter.Completed;
                await Validate();
            }
        }
        /// <summary>
        /// With CanSave set, the meter is saved as completed. The app then goes to the TrackManPage
        /// route when the whole task is complete, and otherwise back one page. Without CanSave, the
        /// save attempt is recorded and the page revalidates, which puts every validator message
        /// into WarningsList.
        /// </summary>
        public async void CompleteMeter()
        {
                if (CanSave)
                {
                    await SaveMeterProps(true);
                    if (_tasksDataService.isTaskComplete(_tasksDataService.CurrentTask))
                        await NavigationService.NavigateAsync("//TrackManPage");
                    else
                        await OnBack();
                   
                }
                else
                {
                    _hasTrySave = true;
                    Meter.UnderScoreNullValues();
                    await Validate();
                    OnPropertyChanged(nameof(HasWarnings));
                }
        }
        async Task OnBack(NavigationParameters navParams = null)
        {
            await NavigationService.GoBackAsync();
        }
        public async Task<bool> OnBackButtonPressed()
        {
            // Returns true and does nothing else.
            return true;
        }
        public async Task OnSoftBackButtonPressed()
        {
            await OnBack();
        }

        NavigationParameters currentPrameters = null;
        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters = null)
        {
            // Kept so DoConcreteNavigatedFrom can pass these parameters on to the next page.
            currentPrameters = parameters;
            await ReloadData();
        }
        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {
            // Adds SetMeter and forwards the stored arrival parameters, leaving out the
            // previous-page and meter-info keys.
            parameters.Add("SetMeter", true);
            currentPrameters.ForEach(p => {
                if (p.Key != NavigationKey.PreviousPage.GetDescription() && p.Key != NavigationKey.MeterInfo.GetDescription())
                    parameters.Add(p.Key, p.Value);
            });
            await Task.CompletedTask;
        }

        /// <summary>
        /// Flags change only when something was entered. Sended is reset so the meter is sent
        /// again. Passed and Completed are each set at most once, with the task counter raised in
        /// the same step, so repeated saves never count a meter twice. Completion is skipped when
        /// customer or objective access was denied. The meter is written to the database and
        /// changes are saved in every case.
        /// </summary>
        private async Task SaveMeterProps(bool complete)
        {
            if (IsEntered)
            {
                Meter.Sended = false;
                if (!Meter.Passed)
                    {
                        Meter.Passed = true;
                        _tasksDataService.CurrentTask.PassedCount++;
                    }
                    if (!(Meter.AccessDeniedCustomer || Meter.AccessDeniedObjective))
                    {
                        if (complete && !Meter.Completed)
                        {
                            Meter.Completed = true;
                            _tasksDataService.CurrentTask.CompletedCount++;
                        }
                    }
            }
            OnPropertyChanged("Meter.ProcessStatus");
            await _tasksDataService.UpdateDbMeter(Meter);
            await _tasksDataService.SaveChangesAsync();
        }

        void ShowPhotoExecute(MeterPhotoSource photoSource)
        {
            // The add-image tile opens the gallery and hides the add-photo button instead of
            // showing a photo.
            if (photoSource.IsAddImage)
            {
                GalleryVisible = true;
                AddPhotoVisible = false;
            }
            else
                ShowPhoto(photoSource);
        }
        void CommentEditExecute()
        {
            ReadOnlyComment = !ReadOnlyComment;
        }
        private void OnEnteredValue()
        {
                IsEntered = true;
        }
            
        /// <summary>
        /// A tariff above 0 changes the zero-tariff total. That total is recalculated only while
        /// the user has not typed it in, so a typed-in total is never overwritten. Any exception is
        /// caught here and goes no further.
        /// </summary>
        public async void EntryValueCompleted(TariffValue value)
        {
            try
            {
                if (Meter.OnSetValue is not null)
                    Meter.OnSetValue.Invoke();
                // A null value (a check box change) has no parameter, so only the revalidation runs.
                var paramValue = Meter.ParamValues.FirstOrDefault(pv => pv.ParamCode == value?.ParamCode);
                var zeroRate = paramValue is null ? null : ZeroRate(paramValue);
                if (value is not null && value.TariffNumber > 0 && zeroRate is not null && !zeroRate.IsUserEnter)
                {
                    var expectedZeroRate = GetExpectedZeroRate(paramValue);
                    if (expectedZeroRate.HasValue) zeroRate.Value = expectedZeroRate.GetValueOrDefault();
                }
                await Validate();
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
        }
        /// <summary>
        /// Clears the previous results first. When ParamValues is null, nothing else runs and
        /// CanSave keeps its last value. Only failures whose CustomState is Error block saving. For
        /// example, one Warning failure with no save attempt gives CanSave true, one entry in
        /// WarningsList, HasErrors false and HasOnlyWarnings true.
        /// </summary>
        public async System.Threading.Tasks.Task Validate()
        {
            Warning = null;
            WarningsList = new List<string>();
            HasErrors = false;
            if (Meter.ParamValues != null)
            {
                var result = await _validator.ValidateAsync(this);
                if (result.IsValid || !result.Errors.Any(b => b.CustomState != null && (ValidationState)(b.CustomState) == ValidationState.Error))
                {
                    CanSave = true;
                    if (result.IsValid)
                        return;
                }
                else
                    CanSave = false;
                var resultErr = result.Errors.Where(b => b.CustomState != null && (ValidationState)(b.CustomState) == ValidationState.Error).ToList();
               
               
                // Until CompleteMeter has been tried, only Warning messages are listed. After
                // that, every failure message is listed, errors included.
                WarningsList = result.Errors.Where(b => (b.CustomState != null && (ValidationState)(b.CustomState)== ValidationState.Warning) || _hasTrySave == true).Select(b => b.ErrorMessage).ToList();
                HasErrors = resultErr.Count>0 ;
                OnPropertyChanged(nameof(HasOnlyWarnings));
            }
        }
        /// <summary>
        /// Returns null when the parameter is missing or any of its values, the zero tariff
        /// included, is still empty. Otherwise it returns the sum of the tariffs above 0, so
        /// tariffs of 10 and 5 give 15.
        /// </summary>
        public double? SumByNonZeroRates(int paramCode)
        {
            var paramValue = Meter.ParamValues.FirstOrDefault(pv => pv.ParamCode == paramCode);
            if (paramValue is null 
                || !paramValue.Values.All(b => b.ParamCode != paramCode ||  b.Value != null)
                ) return null;
            return paramValue.Values.Where(b => b.ParamCode == paramCode && b.TariffNumber > 0).Sum(b => b.Value);
        }
        /// <summary>
        /// Adds the current tariff sum to the earlier gap between the previous zero-tariff value
        /// and the sum of previous tariff values. With tariffs 10 and 5, previous values 8 and 4
        /// and a previous zero tariff of 13, the gap is 13 - 12 = 1, so the result is 16. When the
        /// previous sum is 0 or the previous zero tariff is null, the gap is 0 and the result is
        /// 15. Returns null if the zero tariff is missing or any tariff is empty.
        /// </summary>
        public double? GetExpectedZeroRate(ParamValue paramValue)
        {
            var zeroRate = ZeroRate(paramValue);
            var tariffEntries = paramValue.Values.Where(b => b.TariffNumber > 0).ToList();
            if (zeroRate is null || tariffEntries.Any(b => b.Value is null))
                return null;
            var sum = tariffEntries.Aggregate(0d, (memo, tariffEntry) => memo + (tariffEntry?.Value ?? 0));         
            var prevSum = 0d;
            var prevSumBeforeZero = tariffEntries.Aggregate(0d, (memo, tariffEntry) => memo + (tariffEntry.PrevValue ?? 0));
            if(prevSumBeforeZero > 0  && zeroRate.PrevValue is not null)
                prevSum = (zeroRate.PrevValue ?? 0) - prevSumBeforeZero;
            return sum + prevSum;
        }
        public bool GetIsMultiRate(int paramCode)
        {
            var paramValue = Meter.ParamValues.FirstOrDefault(pv => pv.ParamCode == paramCode);
            var paramValues = paramValue.Values.ToList();
            // Requires more than one value, one of them tariff 0. Tariffs 0, 1 and 2 give true,
            // and a lone tariff 0 gives false.
            return paramValues.Count > 1
                    && paramValues.Exists(b => b.TariffNumber == 0);
        }
    }
}
