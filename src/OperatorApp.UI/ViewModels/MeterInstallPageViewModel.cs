/*
 * Runs the page that finishes a meter install or meter replacement and can ask the server to read
 * the new meter's currents. ReloadData loads the current replace record and its install meter from
 * the tasks data service, then fills titles, properties, parameter values and communication
 * settings, and validates them. DoCompleteMeter marks the meter completed or passed, depending on
 * whether its data is correct, and saves both records. CompleteAndReadCurrent also sends the mount
 * details, posts a read request and starts the polling loop. FoundCurrentData messages then push
 * read steps back into the same record.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using FluentValidation;
using FluentValidation.Results;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics;
using OperatorApp.Core;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Entities;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.UI.Services;
using OperatorApp.UI.Validation;
using Operator.Infrastructure.Models;
using Operator.Infrastructure.Models.Enums;
using OperatorApp.Infrastructure.Connectivity;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace OperatorApp.UI.ViewModels
{
    public class MeterInstallPageViewModel : MeterReplacePageViewModel
    {
        private readonly IClock _clock;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IDataProvider _dataProvider; 
        private readonly IValidator<MeterInstallPageViewModel> _validator;
        private readonly ISyncService _syncService;
        private readonly IRequestService _requestService;

        private bool _canComplete = true;
        public bool CanComplete
        {
            get => _canComplete;
            set
            {
                SetProperty(ref _canComplete, value);
            }
        }

        private TrackTask _currentTask;

        private DateTime _synchronizedTime;
        private string _warning;
        private bool _commVisibleView = true;
        private bool _commVisibleEdit;
        private bool _isSending;
        private bool _accessdeviedVisible;
        private bool requestDataVisible;
        private string _completeButtonText;

        private string NextPage;
        private NavigationParameters currentPrameters;

        private bool isCommunicationVisible;
        public bool IsCommunicationVisible
        {
            get => isCommunicationVisible;
            set
            {
                SetProperty(ref isCommunicationVisible, value);
            }
        }

        public ICommand MeterFilterCommand { get; }

        public ICommand CompleteInstallCommand { get; set; }
        public ICommand EditCommunicationCommand { get; set; }
        public ICommand CompleteCommunicationCommand { get; set; }

        public bool CommVisibleView
        {
            get => _commVisibleView;
            set
            {
                SetProperty(ref _commVisibleView, value);
            }
        }
        public bool CommVisibleEdit
        {
            get => _commVisibleEdit;
            set
            {
                SetProperty(ref _commVisibleEdit, value);
            }
        }

        /// <summary>
        /// Stays -1 until InitCommunication finds the meter's communication type in
        /// CommunicationsList; it indexes that list.
        /// </summary>
        private int _commIndex = -1;
        public int CommIndex
        {
            get => _commIndex;
            set
            {
                SetProperty(ref _commIndex, value);
                // Picking an entry writes the type name into the meter at once, not only when
                // CompleteCommunication runs.
                this.Meter.Communication.CommunicationType.Name = this.CommunicationsList[value].Name;
            }
        }
        public List<TypeCommunication> CommunicationsList { get; set; }
        /// <summary>
        /// HTTP shows only the address, and other types append the port, so address A with port
        /// 4001 gives "A:4001". With no Communication the result is an empty string.
        /// </summary>
        public string ConnectionString => Communication is null ? "" :
                                  Communication.CommunicationType.Name == "HTTP" ?
                                    $"{Communication.IPAddress}" :
                                    $"{Communication.IPAddress}:{Communication.IPPort}";

        public string CompleteButtonText
        {
            get => _completeButtonText;
            set
            {
                SetProperty(ref _completeButtonText, value);
            }
        }

        public TrackTask CurrentTask
        {
            get => _currentTask;
            set
            { 
                SetProperty(ref _currentTask, value);
            }
        }

        public DbPoint CurrentObject { get; set; }

        public DateTime SynchronizedTime
        {
            get => _synchronizedTime;
            set
            {
                SetProperty(ref _synchronizedTime, value);
            }
        }

        public bool IsSending
        {
            get => _isSending;
            set
            {
                SetProperty(ref _isSending, value);
            }
        }

        public bool AccessDeniedVisible
        {
            get => _accessdeviedVisible;
            set
            {
                SetProperty(ref _accessdeviedVisible, value);
            }
        }
        public bool RequestDataVisible
        {
            get => requestDataVisible;
            set
            {
                SetProperty(ref requestDataVisible, value);
            }
        }

        /// <summary>
        /// Keys are parameter type ids, each paired with a display label.
        /// </summary>
        private Dictionary<int, string> ParamTypeListInit = new Dictionary<int, string>()
        {
            {2, "Активная энергия отдача"},
            {4, "Активная энергия прием"},
            {6, "Реактивная энергия отдача"},
            {8, "Реактивная энергия прием"}
        };

        /// <summary>
        /// Mount time of the new meter, picked on the page.
        /// </summary>
        public TimeSpan Time
        {
            // Reads zero when no replace record is loaded yet; the setter needs MeterReplace,
            // which ReloadData assigns.
            get => MeterReplace?.MountTime ?? default;
            set
            {
                MeterReplace.MountTime = value;
                OnPropertyChanged();
            }
        }

        public ICommand CompleteAndReadCurrentCommand { get; set; }
        public ICommand OpenVectorDiagramCommand { get; set; }

        /// <summary>
        /// Only four services are kept here, and the rest go to the base page. The constructor also
        /// fixes the list of communication types and wires each command.
        /// </summary>
        public MeterInstallPageViewModel(
            INavigationService navigationService,
            IMessenger eventAggregator,
            IPopupService popupService,
            IValidator<MeterInstallPageViewModel> validator,
            IDialogService dialogService,
            IMediaService mediaService,
            ITasksDataService tasksDataService,
            IDataProvider dataProvider,
            ISyncService syncService,
            IRequestService requestService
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
            this._dataProvider = dataProvider;
            this._syncService = syncService;
            this._requestService = requestService;

            this.Title = $"Замена прибора";

            // InitCommunication matches these entries by Name against the meter's stored type
            // name, and CommIndex refers to their order.
            this.CommunicationsList = new List<TypeCommunication>() { new TypeCommunication() { Id = 1, Name = "HTTP" },
                                                               new TypeCommunication() { Id = 2, Name = "Raw TCP" },
                                                               new TypeCommunication() { Id = 3, Name = "Raw TCP Сервер" } };

            this.CompleteCommunicationCommand = new Command(this.CompleteCommunication);
            this.EditCommunicationCommand = new Command(this.EditCommunication);
            this.CompleteInstallCommand = new Command(this.CompleteInstallMeter);

            this.CompleteAndReadCurrentCommand = new Command(this.CompleteAndReadCurrent);
            this.OpenVectorDiagramCommand = new Command(OpenVectorDiagramPage);

            // Each FoundCurrentData message carries a meter id and a read step; UpdateReadState
            // drops messages for other meters.
            EventAggregator.Register<FoundCurrentData>(this, (obj, message) => this.UpdateReadState(message.Value.meterId, message.Value.readDataStep));
        }

        /// <summary>
        /// Reloads everything from the tasks data service's current replace record, so the page
        /// shows whatever record that service holds when navigation arrives.
        /// </summary>
        protected override async Task ReloadData(bool forceUpdate = false)
        {
            Meter = _tasksDataService.CurrentMeterReplace.MeterInstall;
            MeterReplace = _tasksDataService.CurrentMeterReplace;

            // Time reads MountTime, so its change is raised only after both init calls have run.
            MeterReplace.InitDismounDT();
            MeterReplace.InitMountDT();
            OnPropertyChanged(nameof(Time));
            // The access-denied controls appear only for InstallMeter tasks.
            AccessDeniedVisible = MeterReplace.ParentObject.Task.TypeOfTask == TaskType.InstallMeter;
            CompleteButtonText = MeterReplace.Sended ? "Закрыть" : "Завершить";
            // The short title keeps the part after the last backslash: "A\B\C" gives "C", and a
            // name without a backslash stays whole. FullTitle keeps the full path.
            var lastIndex = _tasksDataService.CurrentObject.Name.LastIndexOf("\\");
            var objectName = lastIndex >= 0 ? _tasksDataService.CurrentObject.Name.Substring(lastIndex + 1) : _tasksDataService.CurrentObject.Name;
            var typeTask = _tasksDataService.CurrentTask.TypeOfTask == TaskType.ReplaceMeter ? "Замена прибора; " : "Монтаж прибора; ";
            FullTitle = typeTask + _tasksDataService.CurrentObject.Name + " " + Meter.Name;
            Title = $"{objectName} {Meter.Name}";

            MeterTitle = $"{Meter.ModelName} №{Meter.SerialNum}";

            MeterProperties = MeterReplace.Properties;

            ParamValues = MeterReplace.ParamValues;
            // A meter with no communication gets a "NONE" type with an empty address, so later
            // reads of CommunicationType.Name have an object. "NONE" is not in CommunicationsList,
            // so CommIndex stays unchanged.
            if (Meter.Communication is null)
            {
                Meter.Communication = new OperatorApp.Core.Models.MeterCommunication() { CommunicationType = new OperatorApp.Core.Models.TypeCommunication() { Id = 1, Name = "NONE" }, IPAddress = "" };
            }
            Communication = Meter.Communication;
            OnPropertyChanged("ConnectionString");
            IsCommunicationVisible = _tasksDataService.CurrentObject.IsMeterCommunication;
            InitCommunication();

            // Images load on the main thread without being awaited, so validation below does not
            // wait for them.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await LoadImagesFromDb(Meter.DbMeterId);
            });
            await Validate();

            // Only completed records that allow current reading query the server. A positive read
            // state is stored and saved, and the access status is updated whether or not the query
            // succeeded.
            if (MeterReplace.Completed && MeterReplace.CanReadCurrents == 1)
            {
                var requestStatus = await _dataProvider.GetRequestCurrentStatus(MeterReplace.MeterId);
                if (requestStatus.Success && requestStatus.Value.ReadCurrentState > 0)
                {
                    MeterReplace.ReadDataStep = requestStatus.Value.ReadCurrentState;
                    _tasksDataService.UpdateReadState(MeterReplace);
                    await _tasksDataService.SaveChangesAsync();
                }
                UpdateServerAccessStatus(requestStatus.ConnectionResult);
            }
        }

        /// <summary>
        /// Completes the meter without navigating, sends the mount details, then posts a read
        /// request. Nothing happens while CanSave is false, and unlike DoCompleteMeter it does not
        /// show validation warnings.
        /// </summary>
        private async void CompleteAndReadCurrent()
        {
            if (CanSave)
            {
                IsSending = true;
                await this.DoCompleteMeter(false);
                var pointResult = await _syncService.SendMountDetail(await _tasksDataService.GetDbMeter(MeterReplace) as DbMeterReplace);
                UpdateServerAccessStatus(pointResult);
                // Status 0 asks the server to read the new meter now; polling starts only when it
                // accepts the request too.
                if (pointResult.Status == ConnectionStatus.Success)
                {
                    var requestResult = await _dataProvider.PostRequestCurrentStatus(new MeterStatusSendDto { Id = MeterReplace.MeterId, MeterStatus = 0 });
                    UpdateServerAccessStatus(requestResult.ConnectionResult);
                    pointResult = requestResult.ConnectionResult;
                }
                // The busy flag is cleared before the outcome is checked, so it also clears when a
                // call fails.
                IsSending = false;
                // pointResult holds the request result when the send succeeded, otherwise the send
                // result, so this branch needs both calls to succeed.
                if (pointResult.Status == ConnectionStatus.Success)
                {
                    MeterReplace.ReadDataStep = ReadDataStep.RequestSent;
                    _tasksDataService.UpdateReadState(MeterReplace);
                    await _tasksDataService.SaveChangesAsync();
                    _requestService.StartLoop(MeterReplace.MeterId);
                    CompleteButtonText = "Закрыть";
                    MeterReplace.Sended = true;
                }
            }
        }
        /// <summary>
        /// Updates the read step in memory and in the data service only; no save is made here.
        /// </summary>
        private void UpdateReadState(int meterId, int readState)
        {
            if (MeterReplace?.MeterId == meterId)
            {
                MeterReplace.ReadDataStep = readState;
                _tasksDataService.UpdateReadState(MeterReplace);
            }
        }

        private async void CompleteInstallMeter()
        {
            await DoCompleteMeter();
        }

        /// <summary>
        /// Correct data marks the meter and the record Completed. Otherwise both get Completed
        /// false and Passed true. Both records are written and then saved in a single
        /// SaveChangesAsync call.
        /// </summary>
        public async Task DoCompleteMeter(bool doNavigate = true)
        {
            if (CanSave)
            {
                if (Meter.IsDataCorrect)
                {
                    Meter.Completed = true;
                    MeterReplace.Completed = true;
                }
                else
                {
                    Meter.Completed = false;
                    Meter.Passed = true;

                    MeterReplace.Completed = false;
                    MeterReplace.Passed = true;
                }
                // Mount date plus the TimeSpan picked through Time, so a 14:30 pick adds 14 h 30
                // min to MountDate.
                MeterReplace.MountDT = MeterReplace.MountDate + MeterReplace.MountTime;
                await _tasksDataService.UpdateDbMeter(_tasksDataService.CurrentMeterReplace);
                await _tasksDataService.UpdateDbMeterInstall(_tasksDataService.CurrentMeterReplace);
                await _tasksDataService.SaveChangesAsync();

                if (doNavigate)
                {
                    await NavigateAfterComplete();
                }
            }
            else
            {
                // A failed save sets _hasTrySave and marks empty values via UnderScoreNullValues.
                // It then revalidates and raises HasWarnings so the page shows what blocks the
                // save.
                _hasTrySave = true;
                Meter.UnderScoreNullValues();
                await Validate();
                OnPropertyChanged("HasWarnings");
            }
        }

        /// <summary>
        /// Pushes the current read step to the data service before opening NetworkSettingsPage; the
        /// navigation is not awaited.
        /// </summary>
        private void OpenVectorDiagramPage()
        {
            _tasksDataService.UpdateReadState(MeterReplace);
            this.NavigationService.NavigateAsync("NetworkSettingsPage");
        }

        /// <summary>
        /// Runs after the user finishes entering a value: the base hook first, then the meter's
        /// optional OnSetValue callback, then revalidation.
        /// </summary>
        public void EntryValueCompleted(TariffValue value)
        {
            OnEnteredValue();

            if(Meter.OnSetValue != null)
            {
                Meter.OnSetValue();
            }

            Validate();
        }

        /// <summary>
        /// Access flags and the button text are always refreshed. Warnings and CanSave are
        /// recomputed only when the page's parameter values are loaded, and otherwise keep their
        /// last values.
        /// </summary>
        public async Task Validate()
        {
            HasErrors = false;

            // IsAccepted reads the _accessDenied field, which the AccessDenied assignment just
            // above has set.
            AccessDenied = Meter.AccessDeniedCustomer || Meter.AccessDeniedObjective;
            IsAccepted = !_accessDenied && Meter.IsDataCorrect;

            if(!MeterReplace.Sended)
            {
                // Once the record has been sent, the caption set after sending is kept.
                CompleteButtonText = IsAccepted ? "Завершить" : "Завершить работу с прибором";
            }

            // The read-currents option shows only when the record allows it (CanReadCurrents is 1)
            // and the meter is accepted.
            RequestDataVisible = MeterReplace.CanReadCurrents == 1 && IsAccepted;

            if (ParamValues != null)
            {
                // ApplyValidation feeds the validator's result for this view model into the page's
                // error and warning state.
                ApplyValidation(await _validator.ValidateAsync(this));
            }
        }

        /// <summary>
        /// Runs the meter info's high-priority command with an empty string argument when it has
        /// one, and otherwise does nothing.
        /// </summary>
        private void NavigateToPage(BasicMeterInfoViewModel meterInfo)
        {
            if (meterInfo.DoesHasHightPriorityCommand)
            {
                meterInfo.HighPriorityCommand.Execute("");
                return;
            }
        }

        private async Task OnBack(NavigationParameters navParams = null)
        {
        }

        /// <summary>
        /// Keeps the navigation parameters, then rebuilds the page through ReloadData.
        /// </summary>
        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            currentPrameters = parameters;
            await ReloadData();
        }

        /// <summary>
        /// Finds the list entry whose name equals the meter's type name. With no match, CommIndex
        /// keeps its previous value, for example -1.
        /// </summary>
        private void InitCommunication()
        {
            var currentCommunication = CommunicationsList.FirstOrDefault(c => c.Name == Meter.Communication.CommunicationType.Name);
            if (currentCommunication != null)
            {
                CommIndex = CommunicationsList.IndexOf(currentCommunication);
            }
        }

        /// <summary>
        /// Switches the communication block from view mode to edit mode; CompleteCommunication
        /// switches it back.
        /// </summary>
        private void EditCommunication()
        {
            CommVisibleView = false;
            CommVisibleEdit = true;
        }

        private void CompleteCommunication()
        {
            CommVisibleView = true;
            CommVisibleEdit = false;
            // CommIndex is still -1 when no communication type was ever selected; the meter then
            // keeps its own type name.
            if (CommIndex >= 0)
            {
                this.Meter.Communication.CommunicationType.Name = this.CommunicationsList.ElementAt(CommIndex).Name;
            }
            try
            {
                Communication = this.Meter.Communication;
                // nameof gives "ConnectionString", and Insert turns it into
                // "Communication.ConnectionString", so bindings on that nested path are notified.
                // The next line then notifies the page's own ConnectionString.
                OnPropertyChanged(nameof(Communication.ConnectionString).Insert(0, nameof(Communication) + "."));
                OnPropertyChanged(nameof(ConnectionString));
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }
    }
}
