/*
 * Shows network-parameter readings for the current meter. On navigation, ReloadData fetches the
 * meter's data rows into _data. extract_Structure then turns those rows into the bound
 * NetworkParams, PQChartValues and LoadTypeByPhase collections, using parameter templates
 * deserialized from an embedded JSON resource. The period fields PeriodTypeIndex, TimeBegin and
 * TimeEnd are kept consistent by getInitialPeriod, moveDate and onSelectBeginDate, which call
 * RefreshView only while _isRefreshing is false. Reading live values is a two-step exchange:
 * LoadCurrentValues posts a status request and starts a polling loop, then FoundCurrentData
 * messages reach UpdateReadState, which clears the wait flag and refreshes when the read finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using OperatorApp.Core;
using OperatorApp.Core.Constants;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.Core.Models.NetworkSettings;
using OperatorApp.Resources;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using System.IO;
using OperatorApp.UI.Converters;
using OperatorApp.UI.Services;
using OperatorApp.Core.Dto.TrackTypes;
using Operator.Core.Dto.TrackTypes;
using OperatorApp.Infrastructure.Connectivity;
namespace OperatorApp.UI.ViewModels
{
	public class NetworkSettingsPageViewModel : ServerConnectionAwareBaseViewModel
    {
		private readonly SettingsService _settingsService;
		private readonly IDataProvider _dataProvider;
        private readonly ITasksDataService _tasksDataService;
        private readonly ISyncService _syncService;
        private readonly IRequestService _requestService;

        /// <summary>
        /// Index into PrecisionTypeList; the constructor writes it directly, so the static
        /// converter precision is not pushed at construction.
        /// </summary>
        private int _precisionTypeIndex;
        private NetworkParam[] powerParams;
        private bool _existData;
        private bool _filterCategoryExpanded;
        private bool _filterExpanded;
        private int _periodTypeIndex;
        private bool _visibleManualPeriod;
        private bool _cKTNCoeff;
        private bool _isLoadCurrentWait;
        private List<FilterItem> _valuesFilterList;
        private DateTime _timeBegin;
        private DateTime _timeEnd;
        private DateTime _dateReceived;
        private bool _isRefreshing;
        private string NextPage;

        /// <summary>
        /// The setter writes the static FloatValueToStringPrecConverter.Precision, which every
        /// binding using that converter shares, then rebuilds NetworkParams from the cached _data
        /// so the values are formatted again. The index matches the count in each list label, e.g.
        /// index 3 is "3 знака".
        /// </summary>
        public int PrecisionTypeIndex
        {
            get => _precisionTypeIndex;
            set
            {
                _precisionTypeIndex = value;
                FloatValueToStringPrecConverter.Precision = value;
                extract_Structure();
                OnPropertyChanged(nameof(NetworkParams));
            }
        }
		public List<string> PrecisionTypeList { get; set; }
        public ObservableCollection<NetworkParam> NetworkParams { get; set; }
        public ObservableCollection<NetworkParam> PQChartValues { get; set; }
        public ObservableCollection<NetworkCoeff> LoadTypeByPhase { get; set; }

        public ObservableCollection<FilterItem> ValuesFilterList { get; set; }
        /// <summary>
        /// Set by extract_Structure, and true only when _data holds at least one row.
        /// </summary>
        public bool ExistData { get => _existData; set => SetProperty(ref _existData, value); }
        public bool FilterExpanded
        {
            get => _filterExpanded;
            set => SetProperty(ref _filterExpanded, value);
        }
        public bool FilterCategoryExpanded
        {
            get => _filterCategoryExpanded; 
            set => SetProperty(ref _filterCategoryExpanded, value);
        }

        public bool IsLoadCurrentWait { get => _isLoadCurrentWait; set => SetProperty(ref _isLoadCurrentWait, value); }
        public bool FilterDateExpanded { get; set; }
        public string PeriodTypeName { get; set; }
        /// <summary>
        /// Every assignment runs getInitialPeriod, which resets TimeBegin and TimeEnd to the preset
        /// period containing today; an index that matches no case in that switch leaves both dates
        /// as they are.
        /// </summary>
        public int PeriodTypeIndex
        {
            get => _periodTypeIndex;
            set
            {
                SetProperty(ref _periodTypeIndex, value);
                getInitialPeriod();
            }
        }

        private Newtonsoft.Json.JsonSerializer _serializer;
        public ICommand FilterExpandCommand { get; set; }
        public ICommand FilterCategoryExpandCommand { get; set; }
        public ICommand FilterDateExpandCommand { get; set; }
        public ICommand DateMoveBackCommand { get; set; }
        public ICommand DateMoveForwardCommand { get; set; }
        public ICommand LoadCurrentValuesCommand { get; set; }
        public ICommand AcceptDataCommand { get; set; }
		/// <summary>
		/// These are plain delegates rather than ICommand; the constructor points them at
		/// onSelectBeginDate, onChangeTypePeriod and onChangeEventPeriod.
		/// </summary>
		public Action ChangeBeginDateCommand { get; set; }
		public Action<int> ChangePeriodTypeCommand { get; set; }
        public Action ChangePeriodCommand { get; set; }
        public List<string> PeriodTypeList { get; set; }
        private TrackMeterReplace _meter;

        /// <summary>
        /// Template parameter lists keyed by "ThreePhase" and "OnePhase", read by
        /// extract_Structure; null when the resource fails to deserialize.
        /// </summary>
        private Dictionary<string, List<NetworkParam>> ResourceParams  { get; set; }
        /// <summary>
        /// Maps bit-flag keys to message text; getStateMessages tests each key against a state
        /// value.
        /// </summary>
        private Dictionary<int, string> PowerStates { get; set; }

        /// <summary>
        /// Rows from the last non-null result of GetMountMeterData; null until the first successful
        /// load. A null fetch result leaves the previous rows in place.
        /// </summary>
        private IList<MeterCurrentDataDto> _data = null;
        private int dataLength = 0;
        public bool VisibleManualPeriod
        {
            get => _visibleManualPeriod;
            set => SetProperty(ref _visibleManualPeriod, value);
        }
        /// <summary>
        /// Picked out of NetworkParams by fixed Id in extract_Structure; each stays null when no
        /// parameter with that Id survives the filtering there.
        /// </summary>
        public NetworkParam UParam;
        public NetworkParam IParam;
        public NetworkParam AngleParam;
        public NetworkParam AngleUParam;
        public DateTime TimeBegin
        {
            get => _timeBegin;
            set => SetProperty(ref _timeBegin, value);
        }
        public DateTime TimeEnd
        {
            get => _timeEnd;
            set => SetProperty(ref _timeEnd, value);
        }

        /// <summary>
        /// The setter calls RefreshView without awaiting it; the constructor writes _cKTNCoeff
        /// directly so no refresh runs during construction.
        /// </summary>
        public bool CKTNCoeff
        {
            get => _cKTNCoeff;
            set
            {
                SetProperty(ref _cKTNCoeff, value);
                RefreshView(true);
            }
        }

        private bool _pqDiagramVisible = true;
        public bool PQDiagramVisible
        {
            get => _pqDiagramVisible;
            set => SetProperty(ref _pqDiagramVisible, value);
        }
        private bool _iuDiagramVisible = true;
        public bool IUDiagramVisible
        {
            get => _iuDiagramVisible;
            set => SetProperty(ref _iuDiagramVisible, value);
        }
        private bool _valuesVisible = true;
        public bool ValuesVisible
        {
            get => _valuesVisible;
            set => SetProperty(ref _valuesVisible, value);
        }

        public DateTime DateReceived { get => _dateReceived; set => SetProperty(ref _dateReceived, value); }
        /// <summary>
        /// extract_Structure assigns this before choosing which template list to read; as an
        /// auto-property it raises no change notification.
        /// </summary>
        public bool IsThreePhases { get; set; }

        public TrackMeterReplace Meter
        {
            get { return _meter; }
            set { SetProperty(ref _meter, value); }
        }

        public int MeterDataId { get; set; }

        /// <summary>
        /// Wires the commands and delegates, selects the month period, loads the JSON templates and
        /// subscribes to FoundCurrentData. No data is fetched here; that happens in ReloadData on
        /// navigation.
        /// </summary>
        public NetworkSettingsPageViewModel(IDataProvider dataProvider,
            INavigationService navigationService, SettingsService settingsService,
            IMessenger eventAggregator, IClock clock, INotificationManager notificationManager, NotifyService notifyService,
            ISyncService syncService,
            IRequestService requestService,
            ITasksDataService tasksDataService
            )
            : base(navigationService, eventAggregator)
        {
            _settingsService = settingsService;
            _dataProvider = dataProvider;
            _tasksDataService = tasksDataService;
            _syncService = syncService;
            _requestService = requestService;

            Title = "Параметры сети";

            FilterExpandCommand = new Command(ExpandFilterExecute);
            FilterCategoryExpandCommand = new Command(ExpandFilterCategoryExecute);
            FilterDateExpandCommand = new Command(ExpandFilterDateExecute);
            FilterExpanded = false;
            FilterCategoryExpanded = false;
            FilterDateExpanded = false;

            TimeBegin = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            TimeEnd = TimeBegin.AddMonths(1);
            PeriodTypeList = new List<string> { "Сутки", "Неделя", "Месяц", "Квартал", "Год", "Другой (указать вручную)" };

            // The PeriodTypeIndex setter runs getInitialPeriod, which resets TimeBegin and TimeEnd
            // to the current month. That makes the two assignments above redundant for the month period.
            PeriodTypeIndex = (int)Enums.MeasurePeriodType.Mounth;
            // Both fields are written directly so that CKTNCoeff's setter does not call
            // RefreshView. _isRefreshing stays true until the first ReloadData finishes, which
            // keeps the period handlers from refreshing before any meter is loaded.
            _cKTNCoeff = true;
            _isRefreshing = true;
            VisibleManualPeriod = false;
            // PeriodTypeName is an auto-property, so its change is raised by hand after each
            // assignment.
            PeriodTypeName = PeriodTypeList[PeriodTypeIndex];
            OnPropertyChanged(nameof(PeriodTypeName));
            ChangePeriodTypeCommand = new Action<int>(onChangeTypePeriod);
            ChangePeriodCommand = new Action(onChangeEventPeriod);

            DateMoveBackCommand = new Command(dateMoveBack);
            DateMoveForwardCommand = new Command(dateMoveForward);
            LoadCurrentValuesCommand = new Command(LoadCurrentValues);
            AcceptDataCommand = new Command(acceptData);

            ChangeBeginDateCommand = new Action(onSelectBeginDate);

            _valuesFilterList = new List<FilterItem>();
            NetworkParams = new ObservableCollection<NetworkParam>();
            // Written to the field so the setter does not run; that setter would call
            // extract_Structure, which reads ResourceParams before LoadCategories has filled it.
            _precisionTypeIndex = 2;

            // The server reports progress for a meter through FoundCurrentData.
            EventAggregator.Register<FoundCurrentData>(this, (obj, message) =>
            {
                // message.Value carries the meter id and read step; UpdateReadState ignores
                // messages for other meters.
                UpdateReadState(message.Value.meterId, message.Value.readDataStep);
            });

            // Must run in the constructor, because extract_Structure indexes ResourceParams
            // without a null check.
            LoadCategories();
        }
        /// <summary>
        /// _isRefreshing is raised for the duration of the load so that period changes made
        /// meanwhile do not start their own refresh.
        /// </summary>
        protected override async Task ReloadData(bool forceUpdate = false)
        {
            _isRefreshing = true;
            // The meter comes from the shared tasks data service and is dereferenced without a
            // check, so CurrentMeterReplace must be set before this page is navigated to.
            Meter = _tasksDataService.CurrentMeterReplace;
            var meterPointId = Meter.IdPoint;

            MeterDataId = -1;

            var meterData =
                await GetServerDataGuarded(() => _dataProvider.GetMountMeterData(Meter));
                
            // A null result keeps the earlier _data and the displayed collections unchanged; a
            // non-null result, even an empty one, replaces them.
            if (meterData != null)
            {
                _data = meterData.ToList();
                extract_Structure();
            }
            _isRefreshing = false;
        }
        private void LoadCategories()
        {
            // Position in this list is the precision index passed to the converter through
            // PrecisionTypeIndex.
            PrecisionTypeList = new List<string>() { "Целое", "1 знак", "2 знака", "3 знака", "4 знака", "5 знаков", "6 знаков" };

            // Tapping any of the three items re-runs extract_Structure on the cached _data without
            // a server call.
            ValuesFilterList = new ObservableCollection<FilterItem>
                {
                    new FilterItem { Name = NetworkSettingsRes.VoltageAndCurrent, FilterTappedCommand = new Command(() => { extract_Structure(); }) },
                    new FilterItem { Name = NetworkSettingsRes.Powers, FilterTappedCommand = new Command(() => { extract_Structure(); }) },
                    new FilterItem { Name = NetworkSettingsRes.Frequence, FilterTappedCommand = new Command(() => { extract_Structure(); }) },
                };
            _serializer = new Newtonsoft.Json.JsonSerializer();
            // A parse failure is swallowed and leaves the dictionary null; the callers index it
            // directly, so data display depends on this resource deserializing.
            Newtonsoft.Json.JsonTextReader jtr = new Newtonsoft.Json.JsonTextReader(new StringReader(MainResourceFile.PowerGridParameters));
            try
            {
                ResourceParams = _serializer.Deserialize<Dictionary<string, List<NetworkParam>>>(jtr);
            }
            catch
            {
                ResourceParams = null;
            }
            // A new reader is needed because the first one has already been consumed by the
            // previous Deserialize call.
            jtr = new Newtonsoft.Json.JsonTextReader(new StringReader(MainResourceFile.PowerGridStates));
            try
            {
                PowerStates = _serializer.Deserialize<Dictionary<int, string>>(jtr);
            }
            catch
            {
                PowerStates = null;
            }
        }

        void ExpandFilterExecute()
        {
            FilterExpanded = !FilterExpanded;
        }
        void ExpandFilterCategoryExecute()
        {
            FilterCategoryExpanded = !FilterCategoryExpanded;
        }
        void ExpandFilterDateExecute()
        {
            FilterDateExpanded = !FilterDateExpanded;
            // FilterDateExpanded is an auto-property, so the toggle must raise its own change
            // notification.
            OnPropertyChanged(nameof(FilterDateExpanded));
        }
        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            // Every arrival on the page fetches the meter data again rather than reusing _data.
            await ReloadData();
        }
        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {

        }
        private async Task OnBack(NavigationParameters navParams = null)
        {
        }

        /// <summary>
        /// Returns true on every path.
        /// </summary>
        public async Task<bool> OnBackButtonPressed()
        {
            if (NextPage == null)
            {
                await OnBack(null);
            }
            return true;
        }
        public async Task OnSoftBackButtonPressed()
        {
            await OnBack(null);
        }
        /// <summary>
        /// Rebuilds all bound collections from _data. Each template is mapped through
        /// getNetworkParam, which drops templates with no matching rows. A parameter is kept if it
        /// is required or its total value is not NaN. Because a missing total becomes 0 rather than
        /// NaN, any parameter with at least one matching row is kept unless its total row holds
        /// NaN.
        /// </summary>
        private void extract_Structure()
        {
            if ((_data != null) && (_data.Count > 0))
            {
                ExistData = true;
                // The date of the first row is taken as the reading date for the whole set.
                DateReceived = _data.ElementAt(0).Date;

                IsThreePhases = true;
                if (IsThreePhases)
                {
                    var presentParams = ResourceParams["ThreePhase"].Select(b => getNetworkParam(b)).Where(b => (b != null) && (b.isRequired || !float.IsNaN(b.Value3Phase))).ToArray();

                    NetworkParams = new ObservableCollection<NetworkParam>(presentParams);
                    UParam = NetworkParams.FirstOrDefault(b => b.Id == 121);
                    IParam = NetworkParams.FirstOrDefault(b => b.Id == 123);
                    AngleParam = NetworkParams.FirstOrDefault(b => b.Id == 89);//89 - непонятно есть такой параметр в ресурсе
                    // The load type is derived from the per-phase values of the angle parameter; a
                    // null AngleParam yields an empty collection.
                    LoadTypeByPhase = GetLoadTypeByPhase(AngleParam);

                    // Only parameters with GroupId 1 feed the PQ chart.
                    PQChartValues = new ObservableCollection<NetworkParam>(presentParams.Where(b => b.GroupId == 1));
                }
                else
                {
                    var oneParams = ResourceParams["OnePhase"].Select(b => getNetworkOneParam(b)).Where(b => (b.isRequired || !float.IsNaN(b.Value3Phase))).ToList();

                    NetworkParams = new ObservableCollection<NetworkParam>(oneParams);
                    PQChartValues = new ObservableCollection<NetworkParam>(oneParams.Where(b => b.GroupId == 1));
                    UParam = NetworkParams.FirstOrDefault(b => b.Id == 404);
                    IParam = NetworkParams.FirstOrDefault(b => b.Id == 404);
                    AngleParam = NetworkParams.FirstOrDefault(b => b.Id == 419);

                    // Wraps the single total angle as phase "A" so that GetLoadTypeByPhase, which
                    // reads only PhaseValues, can classify it.
                    NetworkParam AngleValuePhase = new NetworkParam
                    {
                        PhaseValues = new ObservableCollection<NetworkCoeff>()
                    };
                    AngleValuePhase.PhaseValues.Add(new NetworkCoeff("A", AngleParam.Value3Phase, false));
                    LoadTypeByPhase = GetLoadTypeByPhase(AngleValuePhase);
                }
            }
            else
            {
                ExistData = false;
                NetworkParams = new ObservableCollection<NetworkParam>();
                PQChartValues = new ObservableCollection<NetworkParam>();
            }
            // The collections are replaced rather than mutated, and the properties do not notify,
            // so bindings are told explicitly.
            OnPropertyChanged(nameof(NetworkParams));
            OnPropertyChanged(nameof(PQChartValues));
            OnPropertyChanged(nameof(LoadTypeByPhase));
        }
        /// <summary>
        /// Posts status 0 for the meter. On success it shows the wait indicator, starts the request
        /// loop for this meter and marks the step RequestSent. On failure only the server access
        /// status is updated.
        /// </summary>
        private async void LoadCurrentValues()
        {
            var sendModel = new MeterStatusSendDto { Id = Meter.MeterId, MeterStatus = 0 };
            var response = await _dataProvider.PostRequestCurrentStatus(sendModel);
            UpdateServerAccessStatus(response.ConnectionResult);
            if (response.Success)
            {
                IsLoadCurrentWait = true;
                _requestService.StartLoop(Meter.MeterId);
                Meter.ReadDataStep = ReadDataStep.RequestSent;
            }
        }
        /// <summary>
        /// Posts status 4; only a successful response updates the meter's step and leaves the page.
        /// </summary>
        private async void acceptData()
        {
            var sendModel = new MeterStatusSendDto { Id = Meter.MeterId, MeterStatus = 4 };
            var response = await _dataProvider.PostRequestCurrentStatus(sendModel);
            UpdateServerAccessStatus(response.ConnectionResult);
            if (response.Success)
            {
                Meter.ReadDataStep = 4;
                await NavigationService.GoBackAsync();
            }
        }
        /// <summary>
        /// Declared async void because it is called from the messenger callback; its awaited
        /// refresh cannot be observed by the caller.
        /// </summary>
        public async void UpdateReadState(int meterId, int dataState)
        {
            if (Meter.MeterId == meterId)
            {
                // Only the Success and NotSuccess steps end the wait and reload. Any other state keeps the wait
                // indicator on.
                if ((dataState == ReadDataStep.Success) || (dataState == ReadDataStep.NotSuccess))
                {
                    IsLoadCurrentWait = false;
                    await RefreshView(true);
                }
            }
        }
        /// <summary>
        /// Returns null unless some row matches the template's own Id or one of its PhaseIds.
        /// Example: Id 10 with PhaseIds [11,12,13] and rows only for 11 and 13 gives PhaseValues "A
        /// (AB)" and "C (CA)" and a Value3Phase of 0.
        /// </summary>
        private NetworkParam getNetworkParam(NetworkParam source)
        {
            if ((_data.Any(b => b.IDParam == source.Id)) || (_data.Any(b => source.PhaseIds != null && source.PhaseIds.Contains(b.IDParam))))
            {
                // Per-phase values are built only when exactly three PhaseIds are listed, which
                // also keeps GetParamByPhase within its three labels; only the first tuple item is
                // used.
                var phaseParam = (source.PhaseIds != null && source.PhaseIds.Count == 3) ? GetParamByPhase(source.PhaseIds.ToArray()) : (new ObservableCollection<NetworkCoeff>(), 0, false);
                var dataPar = _data.FirstOrDefault(b => b.IDParam == source.Id);
                return new NetworkParam
                {
                    Id = source.Id,
                    Name = source.Name,
                    UnitsName = source.UnitsName,
                    GroupId = source.GroupId,
                    PhaseValues = phaseParam.Item1,
                    Value3Phase = dataPar != null ? Convert.ToSingle(dataPar.Value) : 0f,
                    isRequired = source.isRequired
                };
            }
            return null;
        }
        /// <summary>
        /// Expects a row with the template Id to exist, since FirstOrDefault's result is
        /// dereferenced directly.
        /// </summary>
        private NetworkParam getNetworkOneParam(NetworkParam source)
        {
            return new NetworkParam
            {
                Id = source.Id,
                Name = source.Name,
                UnitsName = source.UnitsName,
                GroupId = source.GroupId,
                PhaseValues = new ObservableCollection<NetworkCoeff>(),
                Value3Phase = Convert.ToSingle(_data.FirstOrDefault(b => b.IDParam == source.Id).Value),
                isRequired = source.isRequired
            };
        }
        /// <summary>
        /// Joins the text of every PowerStates key whose bits overlap stateVal. Example: stateVal 5
        /// with keys 1, 2 and 4 gives the texts for 1 and 4, separated by ";\n". isCalc appends one
        /// fixed sentence after them.
        /// </summary>
        private string getStateMessages(int stateVal, bool isCalc)
        {
            string stateNames = "";
            foreach (var item in PowerStates)
            {
                if ((stateVal & item.Key) > 0)
                {
                    stateNames += (stateNames != "" ? ";\n" : "") + item.Value;
                }
            }
            if (isCalc)
            {
                stateNames += (stateNames != "" ? ";\n" : "") + "Параметр вычислен по значениям других параметров группы";

            }
            return stateNames;
        }

        /// <summary>
        /// Labels are positional: the first id is phase A (AB), the second B (BC), the third C
        /// (CA).
        /// </summary>
        private (ObservableCollection<NetworkCoeff>, int, bool) GetParamByPhase(int[] paramIndex)
        {
            
            string[] phaseNames = new string[] { "A (AB)","B (BC)","C (CA)" };
            ObservableCollection<NetworkCoeff> phaseValues = new ObservableCollection<NetworkCoeff>();
            int phaseIndex = 0;
            int stateVal = 0;
            bool isCalc = false;
            foreach (var pIndex in paramIndex)
            {
                if (_data.Any(b => b.IDParam == pIndex))
                {
                    float pVal = Convert.ToSingle(_data.FirstOrDefault(b => b.IDParam == pIndex).Value);

                    phaseValues.Add(new NetworkCoeff(phaseNames[phaseIndex], pVal, isCalc));
                    
                }
                // The index advances even when a phase has no row, so labels stay aligned.
                // Example: with no row for the first id, the second value is still labelled "B
                // (BC)".
                phaseIndex++;
            }
            return (phaseValues, stateVal, isCalc);
        }
        /// <summary>
        /// Produces one load-type code per phase from its angle in degrees. The angle is first
        /// shifted by a single 360 turn toward the range -180 to 180.
        /// </summary>
        private ObservableCollection<NetworkCoeff> GetLoadTypeByPhase(NetworkParam anglePar)
        {
            ObservableCollection<NetworkCoeff> loadTypeByPhase = new ObservableCollection<NetworkCoeff>();
            if (anglePar != null)
            {
                foreach (var phaseValue in anglePar.PhaseValues)
                {
                    //Имитация расширения угла в sharedValues
                    float calcValue = 0;
                    // In C# the remainder keeps the dividend's sign, so this test splits
                    // non-negative from negative angles. For example, 270 becomes -90 and -270
                    // becomes 90.
                    if ((phaseValue.fValue % 360) >= 0)
                    {
                        calcValue = phaseValue.fValue < 180 ? phaseValue.fValue : phaseValue.fValue - 360;
                    }
                    else
                    {
                        calcValue = phaseValue.fValue >= -180 ? phaseValue.fValue : phaseValue.fValue + 360;
                    }

                    //определяем тип нагрузки
                    float paramAngle = Math.Abs(calcValue);
                    int loadVal = 0;
                    // Codes use a 0.5 degree tolerance. An angle near 0 or 180 gives 1. A positive
                    // angle near 90 gives 5, and any other positive angle gives 3. A negative
                    // angle near -90 gives 4, and any other negative angle gives 2. Example: 30
                    // gives 3, -89.7 gives 4, 179.6 gives 1.
                    if ((paramAngle <= 0.5) || (Math.Abs(paramAngle - 180) <= 0.5))
                    {
                        loadVal = 1;
                    }
                    else if (calcValue > 0)
                    {
                        if (Math.Abs(paramAngle - 90) <= 0.5)
                        {
                            loadVal = 5;
                        }
                        else
                        {
                            loadVal = 3;
                        }
                    }
                    else
                    {
                        if (Math.Abs(paramAngle - 90) <= 0.5)
                        {
                            loadVal = 4;
                        }
                        else
                        {
                            loadVal = 2;
                        }
                    }
                    loadTypeByPhase.Add(new NetworkCoeff(phaseValue.phase, loadVal, false));
                }

            }
            return loadTypeByPhase;
        }
        /// <summary>
        /// Sets the preset period that contains today, with TimeEnd at the start of the next
        /// period.
        /// </summary>
        private void getInitialPeriod()
        {
            var currDate = DateTime.Today;
            switch (PeriodTypeIndex)
            {
                case ((int)Enums.MeasurePeriodType.Day):
                    TimeBegin = currDate;
                    TimeEnd = currDate.AddDays(1);
                    break;
                case ((int)Enums.MeasurePeriodType.Week):
                    // (DayOfWeek + 6) % 7 counts the days since Monday: Monday gives 0, Sunday
                    // gives 6, and a Wednesday steps back 2 days.
                    TimeBegin = currDate.AddDays(-(((int)currDate.DayOfWeek + 6) % 7));
                    TimeEnd = TimeBegin.AddDays(7);
                    break;
                case ((int)Enums.MeasurePeriodType.Mounth):
                    TimeBegin = new DateTime(currDate.Year, currDate.Month, 1);
                    TimeEnd = TimeBegin.AddMonths(1);
                    break;
                case ((int)Enums.MeasurePeriodType.Quarter):
                    // This rounds the month down to the first month of its quarter: month 8 gives
                    // (7 / 3) * 3 + 1 = 7.
                    TimeBegin = new DateTime(currDate.Year, ((currDate.Month - 1) / 3) * 3 + 1, 1);
                    TimeEnd = TimeBegin.AddMonths(3);
                    break;
                case ((int)Enums.MeasurePeriodType.Year):
                    TimeBegin = new DateTime(currDate.Year, 1, 1);
                    TimeEnd = TimeBegin.AddYears(1);
                    break;
            }
        }
        private async void onChangeTypePeriod(int selectedIndex)
        {
            PeriodTypeIndex = selectedIndex;
            PeriodTypeName = PeriodTypeList[selectedIndex];
            OnPropertyChanged(nameof(PeriodTypeName));

            // Index 5 is the manual entry in PeriodTypeList. Preset periods refresh at once, while
            // a manual period waits for ChangePeriodCommand.
            VisibleManualPeriod = (selectedIndex == 5);//Другой (указать вручную)
            if (selectedIndex < 5)
            {
                getInitialPeriod();
                if (!_isRefreshing)
                {
                    await RefreshView(true);
                }
            }
        }
        /// <summary>
        /// Bound to ChangePeriodCommand; it refreshes for any period, including the manual one,
        /// unless a load is in progress.
        /// </summary>
        private async void onChangeEventPeriod()
        {
            if (!_isRefreshing)
            {
                await RefreshView(true);
            }
        }
        
        private void dateMoveBack() => moveDate(-1);
        private void dateMoveForward() => moveDate(1);
        /// <summary>
        /// Shifts TimeBegin by one period in the direction of sign and recomputes TimeEnd from the
        /// new begin. AddMonths clamps the day, so a begin on day 31 moved into a 30-day month
        /// lands on day 30. The refresh at the end is not awaited.
        /// </summary>
        private void moveDate(int sign)
        {
            switch (PeriodTypeIndex)
            {
                case ((int)Enums.MeasurePeriodType.Day):
                    TimeBegin = TimeBegin.AddDays(sign);
                    TimeEnd = TimeBegin.AddDays(1);
                    break;
                case ((int)Enums.MeasurePeriodType.Week):
                    TimeBegin = TimeBegin.AddDays(7 * sign);
                    TimeEnd = TimeBegin.AddDays(7);
                    break;
                case ((int)Enums.MeasurePeriodType.Mounth):
                    TimeBegin = TimeBegin.AddMonths(sign);
                    TimeEnd = TimeBegin.AddMonths(1);
                    break;
                case ((int)Enums.MeasurePeriodType.Quarter):
                    TimeBegin = TimeBegin.AddMonths(3 * sign);
                    TimeEnd = TimeBegin.AddMonths(3);
                    break;
                case ((int)Enums.MeasurePeriodType.Year):
                    TimeBegin = TimeBegin.AddYears(sign);
                    TimeEnd = TimeBegin.AddYears(1);
                    break;
            }
            if (!_isRefreshing)
            {
                RefreshView(true);
            }
        }
        /// <summary>
        /// After the user picks a begin date, TimeEnd is recomputed to cover one preset period. For
        /// the manual period, TimeEnd is left as entered and no refresh runs here.
        /// </summary>
        private void onSelectBeginDate()
        {
            switch (PeriodTypeIndex)
            {
                case ((int)Enums.MeasurePeriodType.Day):
                    TimeEnd = TimeBegin.AddDays(1);
                    break;
                case ((int)Enums.MeasurePeriodType.Week):
                    TimeEnd = TimeBegin.AddDays(7);
                    break;
                case ((int)Enums.MeasurePeriodType.Mounth):
                    TimeEnd = TimeBegin.AddMonths(1);
                    break;
                case ((int)Enums.MeasurePeriodType.Quarter):
                    TimeEnd = TimeBegin.AddMonths(3);
                    break;
                case ((int)Enums.MeasurePeriodType.Year):
                    TimeEnd = TimeBegin.AddYears(1);
                    break;
            }
            if ((PeriodTypeIndex < 5) && (!_isRefreshing))
            {
                RefreshView(true);
            }
        }
    }
}
