/*
 * Backs the operator's task list page. It reads tasks from the local tasks data service, turns
 * each task's meter counts into display strings, adds them into page-wide totals and shows a list
 * that can be filtered by name. Server data arrives in one of two ways. LoadTasksServerCommand
 * runs the sync service and then reloads. LoadTasksFromServer, used when the "LoadTasks"
 * navigation parameter is true, downloads tasks, stores them, confirms the received meter ids and
 * then reloads. _tasks holds the full list and VisibleTasks the shown one. FoundCurrentData
 * messages update a meter's read step inside _tasks and refresh the list.
 */
using AutoMapper;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.Resources;

using Operator.Infrastructure.Models.Enums;
using OperatorApp.UI.Services;
using OperatorApp.Core;
using ConnectionStatus = OperatorApp.Core.Enums.ConnectionStatus;

namespace OperatorApp.UI.ViewModels
{
    public class TrackManPageViewModel : ServerConnectionAwareBaseViewModel
    {
        #region props

        #region deps
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IMapper _mapper;
        private readonly SettingsService _settingsService;
        private readonly INotificationManager _notificationManager;
        private readonly VersioningService _versioningService;
        private readonly ITasksDataService _tasksDataService;
        private readonly IDialogService _dialogService;
        private readonly IDataProvider _dataProvider;
        private readonly IUserProfileService _userProfileService;
        private readonly ISyncService _syncService;
        private readonly IRequestService _requestService;
        #endregion

        #region state
        /// <summary>
        /// Set to true by ItemSelected when no next page is configured and the back path is taken
        /// instead.
        /// </summary>
        private bool setMeter = false;
        private bool _isLoadingTasks = false;
        #endregion

        #region bindable
        public ICommand MeterFilterCommand { get; }

        public TrackOperator Operator { get; set; }

        private string _operatorName;
        public string OperatorName
        {
            get => _operatorName;
            set => SetProperty(ref _operatorName, value);
        }

        public ICommand LoadTasksServerCommand { get; set; }
        public ICommand SaveTasksServerCommand { get; }
        public ICommand DbMigrateCommand { get; set; }
        public ICommand DbClearCommand { get; set; }

        private DateTime _synchronizedTime;
        public DateTime SynchronizedTime
        {
            get => _synchronizedTime;
            set => SetProperty(ref _synchronizedTime, value);
        }

        /// <summary>
        /// Page-wide totals built by ReloadData from the per-task counts and bound through Passed,
        /// Completed and NotPassed.
        /// </summary>
        private string _passed;
        private string _completed;
        private string _notPassed;

        /// <summary>
        /// Either the same list instance as _tasks, when no filter is applied, or a new filtered
        /// list; it is null when _tasks is null.
        /// </summary>
        private System.Collections.Generic.IList<TrackTask> _visibleTasks;
        public System.Collections.Generic.IList<TrackTask> VisibleTasks
        {
            get => _visibleTasks;
            set => SetProperty(ref _visibleTasks, value);
        }

        public bool IsLoadingTasks
        {
            get => _isLoadingTasks;
            set => SetProperty(ref _isLoadingTasks, value);
        }

        public string Passed
        {
            get => _passed;
            set => SetProperty(ref _passed, value);
        }

        public string NotPassed
        {
            get => _notPassed;
            set => SetProperty(ref _notPassed, value);
        }

        public string Completed
        {
            get => _completed;
            set => SetProperty(ref _completed, value);
        }

        private bool _searchBarVisible;

        /// <summary>  
        /// property visible to binding of SearchBar  
        /// </summary>  
        public bool SearchBarVisible
        {
            get => _searchBarVisible;
            set => SetProperty(ref _searchBarVisible, value);
        }

        #endregion

        #endregion

        #region pageParams
        /// <summary>
        /// When null or empty, _IsNeedToNavigate is false, so ItemSelected goes back instead of
        /// navigating. OnBackButtonPressed calls OnBack only while this is null.
        /// </summary>
        private string NextPage = null;
        #endregion

        public TrackManPageViewModel(INavigationService navigationService,
            IDialogService dialogService, IMessenger eventAggregator, IDataProvider dataProvider,
            IUserProfileService userProfileService, INotificationManager notificationManager, IMapper mapper,
            ITasksDataService tasksDataService, 
            ISyncService syncService,
            IRequestService requestService,
            SettingsService settingsService) : base(navigationService, eventAggregator)
        {
            Title = MainResourceFile.AllTasks;

            _mapper = mapper;
            _tasksDataService = tasksDataService;
            _dialogService = dialogService;
            _dataProvider = dataProvider;
            _userProfileService = userProfileService;
            _syncService = syncService;
            _notificationManager = notificationManager;
            _requestService = requestService;
            _settingsService = settingsService;

            _notificationManager.Initialize();

            MeterFilterCommand = new Command<string>(UpdateListContent);

            // The result of Syncronize goes to UpdateServerAccessStatus, and the local reload runs
            // whatever that status is. IsLoadingTasks stays true for both steps.
            LoadTasksServerCommand = new Command(async () =>
            {
                IsLoadingTasks = true;
                UpdateServerAccessStatus(await _syncService.Syncronize());
                await ReloadData();
                IsLoadingTasks = false;
            });

            DbMigrateCommand = new Command(DbMigrateExec);
            DbClearCommand = new Command(DbClearDbExec);

            // Starts a synchronization only; this page's lists are not reloaded by this handler.
            eventAggregator.Register<SyncTasksEvent>(this, (obj, e) =>
            {
                _syncService.Syncronize();
            });

            // The message value carries a meter id and a read-data step, which are passed on
            // unchanged.
            eventAggregator.Register<FoundCurrentData>(this, (obj, message) =>
            {
                UpdateReadState(message.Value.meterId, message.Value.readDataStep);
            });

            _requestService = requestService;
            _requestService.Init();
        }

        /// <summary>
        /// A meter that belongs to a supply point is marked selected, and its parent is stored as
        /// the selected meter; any other meter is stored itself. Navigation then depends on
        /// NextPage.
        /// </summary>
        public async Task ItemSelected(BasicMeterInfoViewModel selectedMeter, bool longTap)
        {
            if (selectedMeter.BelongSupplyPoint)
            {
                selectedMeter.IsSelected = true;
                await _settingsService.SetSelectedMeter(selectedMeter.GetParent());
            }
            else
            {
                await _settingsService.SetSelectedMeter(selectedMeter);
            }

            if (_IsNeedToNavigate)
            {
                NavigateToPage(selectedMeter);
            }
            else
            {
                setMeter = true;
                await OnBack(null);
            }
        }

        /// <summary>
        /// The task is stored on the shared data service before navigation starts.
        /// </summary>
        public async Task TaskSelected(TrackTask task)
        {
            _tasksDataService.CurrentTask = task;
            await NavigationService.NavigateAsync("TrackTaskPage");
        }

        private string _filterString;
        /// <summary>
        /// Matching is a case-insensitive substring test on TaskName, done by lower-casing both
        /// sides, so "ab" matches "LAB-2". A null or whitespace filter shows _tasks itself. Calls
        /// with no argument, such as those from ReloadData and UpdateReadState, clear any earlier
        /// filter.
        /// </summary>
        private void UpdateListContent(string filterByName = null)
        {
            _filterString = filterByName;

            VisibleTasks = string.IsNullOrWhiteSpace(filterByName)
                ? _tasks
                : _tasks?.Where(b => b.TaskName.ToLower().Contains(filterByName.ToLower())).ToList();
        }

        /// <summary>
        /// Full task list from the latest ReloadData; UpdateReadState edits these same objects in
        /// place.
        /// </summary>
        private IList<TrackTask> _tasks;

        /// <summary>
        /// Loads the profile login and the tasks, then sums meter, passed and completed counts
        /// across all tasks. For a task with PassedCount 3 and MetersCount 10, Passed becomes
        /// "3/10ПУ". A task with no meters shows "---", but its passed and completed counts still
        /// go into the totals.
        /// </summary>
        protected override async Task ReloadData(bool forceUpdate = false)
        {
            var profile = await _userProfileService.GetProfile();
            OperatorName = profile.Login;

            _tasks = await _tasksDataService.GetTasks();

            var metersCount = 0;
            var passedCount = 0;
            var completedCount = 0;

            _tasks?.ForEach(task => {
                metersCount += task.MetersCount;
                passedCount += task.PassedCount;
                completedCount += task.CompletedCount;
                if (task.MetersCount > 0)
                {
                    task.Passed = $"{task.PassedCount}/{task.MetersCount}ПУ";
                    task.Completed = $"{task.CompletedCount}/{task.MetersCount}ПУ";
                } 
                else
                {
                    task.Passed = $"---";
                    task.Completed = $"---";
                }

                // Reading progress is only recomputed for tasks other than GetValues tasks.
                if (task.TypeOfTask != TaskType.GetValues)
                {
                    task.UpdateReadDataStep();
                }
            });

            // Runs after the per-task strings are set, so the list that is shown already carries
            // them.
            UpdateListContent();

            // The last synchronization time is read from a stored parameter named
            // "SynchronizeTime".
            SynchronizedTime = await _tasksDataService.GetParam<DateTime>("SynchronizeTime");
            Passed = $"{passedCount}/{metersCount}ПУ";
            Completed = $"{completedCount}/{metersCount}ПУ";
            // With 10 meters and 3 passed, notPassCount is 7 and the share is 7 * 100 / 10 = 70,
            // giving "7ПУ / 70%". Integer division truncates, so 1 of 3 shows 33. The zero check
            // avoids dividing by zero.
            var notPassCount = metersCount - passedCount;

            NotPassed = metersCount != 0 ? $"{notPassCount}ПУ / {notPassCount * 100 / metersCount}%" : $"0ПУ / 0%";
        }

        /// <summary>
        /// When "LoadTasks" is true, the server load runs and the method returns early, because
        /// LoadTasksFromServer reloads on success. A missing or false value falls through to a
        /// local reload.
        /// </summary>
        protected override async Task ApplyParameters(NavigationParameters parameters)
        {
            if (parameters.TryGetValue("LoadTasks", out bool loadTasks))
            {
                if (loadTasks)
                {
                    IsLoadingTasks = true;
                    await LoadTasksFromServer();
                    IsLoadingTasks = false;
                    return;
                }
            }

            await ReloadData();
        }

        #region navigation

        private bool _IsNeedToNavigate => !string.IsNullOrEmpty(NextPage);

        private void NavigateToPage(BasicMeterInfoViewModel meterInfo)
        {
            // The meter's high-priority command runs with an empty string argument, and only when
            // the meter reports having one.
            if (meterInfo.DoesHasHightPriorityCommand)
            {
                meterInfo.HighPriorityCommand.Execute("");
            }
        }

        private async Task OnBack(NavigationParameters navParams = null)
        {
        }

        /// <summary>
        /// Returns true in every case, whether or not OnBack ran.
        /// </summary>
        public async Task<bool> OnBackButtonPressed()
        {
            if (NextPage == null)  await OnBack();
            return true;
        }

        public async Task OnSoftBackButtonPressed()
        {
            await OnBack();
        }

        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {
            // Each time the page is left, "SetMeter" = true is added to the outgoing parameters.
            parameters.Add("SetMeter", true);
        }

        /// <summary>
        /// Each arrival on the page reloads tasks and totals from local storage.
        /// </summary>
        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            await ReloadData();
        }
        #endregion

        private async void DoLogout(NavigationParameters logOutParams = null)
        {
            await Logout(logOutParams);
        }

        /// <summary>
        /// Each flag defaults to true. TryGetValue leaves its out value at false when a key is
        /// missing, so each failed lookup sets the flag back to true. Password and login are
        /// cleared as the flags say, the profile is saved, and the app then navigates to
        /// RegistrationPage.
        /// </summary>
        private async Task Logout(NavigationParameters logOutParams = null)
        {
            var needWarning = true;
            var loginToNull = true;
            var passwordToNull = true;

            if (logOutParams != null)
            {
                if (!logOutParams.TryGetValue("NeedWarning", out needWarning)) needWarning = true;
                if (!logOutParams.TryGetValue("LoginToNull", out loginToNull)) loginToNull = true;
                if (!logOutParams.TryGetValue("PasswordToNull", out passwordToNull)) passwordToNull = true;
            }

            var profile = await _userProfileService.GetProfile();

            if (passwordToNull) profile.Password = null;
            if (loginToNull) profile.Login = null;

            await _userProfileService.SaveProfile(profile);

            await NavigationService.NavigateAsync("/Navigation/RegistrationPage");
        }

        /// <summary>
        /// IsBusy is cleared after the try/catch, so it resets on success, on a failed connection
        /// and on an exception. An exception is reported as a GeneralFailure connection result.
        /// </summary>
        public async Task LoadTasksFromServer()
        {
            try
            {
                IsBusy = true;

                var operatorDto = new OperatorDto();
                var res = await _dataProvider.LoadTrackTasks();

                if (res.ConnectionResult.Status == ConnectionStatus.Success)
                {
                    // Tasks are saved locally before their receipt is confirmed to the server.
                    operatorDto.Tasks = res.Value.ToList();

                    await _tasksDataService.SaveDtoExists(operatorDto);

                    // Gives one sequence of meter ids per task detail across all tasks. For
                    // example, details with meters {1, 2} and {3} flatten below to [1, 2, 3].
                    // Repeated ids are kept.
                    var meterIdsPerDetail =
                        operatorDto.Tasks.SelectMany(
                            task => task.TaskDetails, (task, taskDetail) =>
                                taskDetail.Meters.Select(m => m.Id));

                    // This is empty only when there are no task details at all; a detail with no
                    // meters still leads to a confirmation call.
                    if (!meterIdsPerDetail.IsNullOrEmpty()) {
                        ICollection<int> counterIds = new List<int>();
                        meterIdsPerDetail.ForEach(item => {
                            item.ForEach(c => counterIds.Add(c));
                        });
                        // The confirmation's connection result replaces the server access status
                        // before the reload.
                        UpdateServerAccessStatus((await _dataProvider.PostConfirmReceiveData(counterIds)).ConnectionResult);
                    }
                    
                    await ReloadData();
                }
                else
                {
                    UpdateServerAccessStatus(res.ConnectionResult);
                }
            }
            catch (Exception ex)
            {
                UpdateServerAccessStatus(new ConnectionResult() { Exception = ex, Status = ConnectionStatus.GeneralFailure });
                var a = ex.Message;
            }

            IsBusy = false;
        }

        public void DbMigrateExec()
        {
            // Runs the data service migration without reloading the page.
            _tasksDataService.Migrate();
        }

        /// <summary>
        /// Clears stored data, then reloads so that the page totals and list match the cleared
        /// store.
        /// </summary>
        public async void DbClearDbExec()
        {
            await _tasksDataService.Clear();

            await ReloadData();
        }

        /// <summary>
        /// Sets the read step on the first MetersReplace entry with the given meter id in each
        /// object. It then recomputes that task's progress and resets the list to all tasks,
        /// clearing any name filter. If no tasks have been loaded, _tasks is null, the Where call
        /// throws, and the exception is caught here.
        /// </summary>
        public void UpdateReadState(int meterId, int dataState)
        {
            try
            {
                TrackTask curTask = null;

                // Only tasks whose type is above GetValues are searched. If the meter id
                // appears in several tasks, every match is updated and the last matching task is
                // the one recomputed.
                _tasks.Where(task => task.TypeOfTask > TaskType.GetValues).ForEach(task =>
                {
                    task.Objects.ForEach(p =>
                    {
                        var meterReplace = p.MetersReplace.FirstOrDefault(m => m.MeterId == meterId);
                        if (meterReplace != null)
                        {
                            meterReplace.ReadDataStep = dataState;
                            curTask = task;
                        }
                    });
                });


                curTask?.UpdateReadDataStep();
                UpdateListContent(null);

            } catch (Exception ex)
            {
                var a = ex.Message;
            }
        }
    }
}
