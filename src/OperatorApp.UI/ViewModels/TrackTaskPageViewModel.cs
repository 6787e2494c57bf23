/*
 * Shows the current track task as a tree of sites (TrackPoint), each holding its meters, together
 * with passed and completed counts, and sends a tap to the page for the chosen meter. Each arrival
 * on the page runs DoConcreteNavigatedTo and then ReloadData. ReloadData takes the current task
 * from the tasks data service, links every meter back to its site and builds the summary strings.
 * Selecting a site or a meter writes CurrentObject and CurrentMeter or CurrentMeterReplace into
 * that shared service before SelectNavigatePage reads the task type and those values.
 * FoundCurrentData messages change one replacement meter's read step and then raise a change on
 * the tree.
 */
namespace OperatorApp.UI.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;

using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.Core;
using OperatorApp.UI.Services;

using Operator.Infrastructure.Models;
using Operator.Infrastructure.Models.Enums;

using OperatorApp.Resources;
using CommunityToolkit.Mvvm.Input;

public class TrackTaskPageViewModel : ServerConnectionAwareBaseViewModel
{
    private readonly IExceptionHandler _exceptionHandler;
    private readonly SettingsService _settingsService;
    private readonly VersioningService _versioningService;
    private readonly ITasksDataService _tasksDataService;
    /// <summary>
    /// Holds the same list as CurrentTask.Objects after a reload. UpdateReadState walks this field
    /// directly.
    /// </summary>
    private IList<TrackPoint> _treeObjects;
    bool setMeter = false;
    bool _hasMetersNull = false;
    private TrackTask _currentTask;
    private DateTime _synchronizedTime;
    private NavigationParameters currentPrameters;
    private string _passed;
    private string _completed;
    private int _notPassed;
    private string _displayProperty;
    private string _metersCount;
    /// <summary>
    /// When this is null or empty, ItemSelected goes back instead of navigating, and
    /// OnBackButtonPressed calls OnBack only when it is null.
    /// </summary>
    string NextPage;
    private string _filterString;

    public ICommand MeterFilterCommand { get;}
    public ICommand ObjectExpandCommand { get; set; }
    public ICommand ObjectSelectedCommand { get; set; }
    public ICommand MeterSelectedCommand { get; set; }
    public ICommand ShowLocatioCommand { get; set; }
    public IList<TrackPoint> TreeObjects
    {
        get => _treeObjects;
        set => SetProperty(ref _treeObjects, value);
    }

    public TrackTask CurrentTask
    {
        get => _currentTask;
        set => SetProperty(ref _currentTask, value);
    }

    public DateTime SynchronizedTime
    {
        get => _synchronizedTime;
        set => SetProperty(ref _synchronizedTime, value);
    }

    public string Passed
    {
        get => _passed;
        set => SetProperty(ref _passed, value);
    }

    public int NotPassed
    {
        get => _notPassed;
        set => SetProperty(ref _notPassed, value);
    }

    public string Completed
    {
        get => _completed;
        set => SetProperty(ref _completed, value);
    }

    public string MetersCount
    {
        get => _metersCount;
        set => SetProperty(ref _metersCount, value);
    }

    public string DisplayProperty
    {
        get => _displayProperty;
        set => SetProperty(ref _displayProperty, value);
    }

    public bool HasMetersNull
    {
        get => _hasMetersNull;
        set => SetProperty(ref _hasMetersNull, value);
    }

    private bool _hasMeters = true;
    public TrackTaskPageViewModel(INavigationService navigationService, IMessenger eventAggregator,
        ITasksDataService tasksDataService, SettingsService settingsService, IExceptionHandler exceptionHandler)
        : base(navigationService, eventAggregator)
    {
        Title = "Задания";
        _tasksDataService = tasksDataService;
        _settingsService = settingsService;
        _exceptionHandler = exceptionHandler;

        ObjectExpandCommand = new Command<TrackPoint>(TrackItemExpand);
        ObjectSelectedCommand = new Command<TrackPoint>(ObjectSelectedExecute);
        MeterSelectedCommand = new Command<TrackMeterBase>(MeterSelectedExecute);
        ShowLocatioCommand = new Command<TrackPoint>(ShowLocationExecute);
        // The message's meter id and new read state are passed straight to UpdateReadState.
        EventAggregator.Register<FoundCurrentData>(this, (obj, message) =>
        {
            UpdateReadState(message.Value.meterId, message.Value.readDataStep);
        });

    }

    /// <summary>
    /// CurrentTask must be taken from the service first, because the completed-count refresh and
    /// every summary value below read from it.
    /// </summary>
    protected override async Task ReloadData(bool forceUpdate = false)
    {
        CurrentTask = _tasksDataService.CurrentTask;
        CurrentTask.UpdateComletedCount();
        TreeObjects = CurrentTask.Objects;
        // If Objects is null, the per-site pass is skipped, but the title and the counts are still
        // read from CurrentTask.
        TreeObjects?.ForEach(p =>
        {
            p.UpdateReadDataStep();
            p.Meters.ForEach(m =>
            {
                // Each meter, a track meter or a replacement, gets a back link to its site so that
                // MeterSelectedExecute can set CurrentObject from the meter alone.
                m.ParentObject = p;
                if (m is TrackMeter item)
                {
                    // Takes the first property whose lower-cased name contains the search text. A
                    // null Properties list also gives null, which falls through to "--".
                    var phoneNumber = item.Properties?.FirstOrDefault(b => b.PropertyName.ToLower().Contains("номер телефона"));
                    if (phoneNumber != null)
                    {
                        // For example, a property named "A" with the value "B" is shown as "A: B".
                        item.DisplayProperty = phoneNumber.PropertyName + ": " + phoneNumber.PropertyValue;
                    }
                    else
                    {
                        item.DisplayProperty = "--";
                    }
                }
            }
            );
            // Raised once per site rather than once per reload.
            OnPropertyChanged("IsOneMeter");
        });
        Title = CurrentTask.TaskName.FirstLetterToUppercase();
        SynchronizedTime = await _tasksDataService.GetParam<DateTime>("SynchronizeTime");
        var metersCount = CurrentTask.MetersCount;
        // For example, 3 passed out of 10 meters gives "3/10ПУ ", with a trailing space. Completed
        // uses the same format.
        Passed = $"{CurrentTask.PassedCount}/{metersCount}ПУ ";
        Completed = $"{CurrentTask.CompletedCount}/{metersCount}ПУ ";
        // The same numbers as a plain int: 10 - 3 = 7.
        NotPassed = CurrentTask.MetersCount - CurrentTask.PassedCount;
        // True only when the task has no meters at all.
        HasMetersNull = CurrentTask.MetersCount == 0;

    }

    /// <summary>
    /// A meter that belongs to a supply point is marked selected, and its parent is stored as the
    /// selected meter in its place. After that, NextPage decides between navigating and going back.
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
            await OnBack();
        }
    }

    private bool _IsNeedToNavigate => !string.IsNullOrEmpty(NextPage);

    /// <summary>
    /// Only records the site. It does not navigate.
    /// </summary>
    public async Task ObjectSelected(TrackPoint treeObject)
    {
       _tasksDataService.CurrentObject = treeObject;
    }


    /// <summary>
    /// Each meter type goes into its own slot in the service. Any other subtype fills neither slot,
    /// but it still sets CurrentObject and triggers navigation.
    /// </summary>
    public void MeterSelectedExecute(TrackMeterBase meterBase)
    {
        if(meterBase is TrackMeter meter)
        {
            _tasksDataService.CurrentMeter = meter;
        }
        else if(meterBase is TrackMeterReplace meterReplace)
        {
            _tasksDataService.CurrentMeterReplace = meterReplace;
        }
        
        // The back link is assigned during reload, for every kind of meter.
        _tasksDataService.CurrentObject = meterBase.ParentObject;
        SelectNavigatePage();

    }

    /// <summary>
    /// A site with more than one meter only toggles its expansion. A site with exactly one meter
    /// goes straight to that meter. A site with zero meters does nothing.
    /// </summary>
    public void ObjectSelectedExecute(TrackPoint trackItem)
    {
        if (trackItem.MetersCount > 1)
        {
            trackItem.Expanded = !trackItem.Expanded;
        }
        else if (trackItem.MetersCount == 1)
        {
            // GetValues tasks hold TrackMeter items and other types hold TrackMeterReplace. With "as",
            // a mismatched type gives null instead of throwing.
            if(CurrentTask.TypeOfTask == TaskType.GetValues)
            {
                _tasksDataService.CurrentMeter = trackItem.Meters[0] as TrackMeter;
            }
            else
            {
                _tasksDataService.CurrentMeterReplace = trackItem.Meters[0] as TrackMeterReplace; ;
            }
            _tasksDataService.CurrentObject = trackItem;
            SelectNavigatePage();
        }
    }

   

    public void ShowLocationExecute(TrackPoint treeObject)
    {
        // The site name is passed as both locality and sub-locality, so the map app searches by
        // that name alone.
        Map.OpenAsync(new Placemark()
        {
            Locality = treeObject.Name,
            SubLocality = treeObject.Name

        });
    }

    private void SetOnClick(ICollection<BasicMeterInfoViewModel> meters)
    {
    }
    /// <summary>
    /// The list itself is not replaced. Raising TreeObjects makes the bound view read it again.
    /// </summary>
    private void UpdateListContent(string filterByName = null)
    {
        _filterString = filterByName;
        OnPropertyChanged(nameof(TreeObjects));
    }

    /// <summary>
    /// The page depends on the task type. In a removal task, a meter whose removal is completed
    /// goes on to the install page. RestoreCommunication and Verification tasks never navigate.
    /// </summary>
    private void SelectNavigatePage()
    {
        switch (CurrentTask.TypeOfTask)
        {
            case TaskType.GetValues:
                NavigationService.NavigateAsync("TrackMeterPage");
                break;
            case TaskType.ReplaceMeter:
                // Reads the replacement that the selection handlers store just before they call
                // this method.
                if (!_tasksDataService.CurrentMeterReplace.MeterRemove.Completed)
                {
                    NavigationService.NavigateAsync("MeterRemovalPage");
                }
                else
                {
                    NavigationService.NavigateAsync("MeterInstallPage");
                }
                break;
            case TaskType.InstallMeter:
                NavigationService.NavigateAsync("/MeterInstallPage");
                break;
            case TaskType.RestoreCommunication:
                break;
            case TaskType.Verification:
                break;
            // Task types without their own case open TrackMeterPage, as GetValues does.
            default:
                NavigationService.NavigateAsync("TrackMeterPage");
                break;
        }
    }



    /// <summary>
    /// Runs the high-priority command with an empty-string parameter when the meter has one.
    /// Otherwise nothing happens.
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
    /// Always reports the back press as handled.
    /// </summary>
    public async Task<bool> OnBackButtonPressed()
    {
        if (NextPage == null)
        {
            await OnBack();
        }
        return await Task.FromResult(true);
    }

    public async Task OnSoftBackButtonPressed()
    {
        await OnBack();
    }
    protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
    {
        // Every navigation away adds SetMeter = true, whatever the setMeter field holds.
        parameters.Add("SetMeter", true);
        await Task.CompletedTask;
    }
    /// <summary>
    /// Reloading on every arrival brings the counts up to date after changes made on the meter
    /// pages.
    /// </summary>
    protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
    {
        currentPrameters = parameters;
        await ReloadData();

    }

    /// <summary>
    /// Does the same toggle as the multi-meter branch of ObjectSelectedExecute.
    /// </summary>
    private void TrackItemExpand(TrackPoint trackItem)
    {
        trackItem.Expanded = !trackItem.Expanded;
    }
    /// <summary>
    /// Finds the replacement meter with the given id, stores the new read step on it and refreshes
    /// its site. Any exception, such as a null tree before the first reload, goes to the exception
    /// handler and is swallowed.
    /// </summary>
    public void UpdateReadState(int meterid, int dataState)
    {
        try
        {
            TrackPoint curPoint = null;
            // Depends on the order of the TaskType values: only types declared after GetValues
            // hold replacement meters.
            if(CurrentTask.TypeOfTask > TaskType.GetValues)
            {
                _treeObjects.ForEach(p =>
                {
                    // Every site is searched. If the id appears in several sites, each of those
                    // meters is updated, but only the last matching site is refreshed.
                    var meter = p.Meters.OfType<TrackMeterReplace>().FirstOrDefault(m => m.MeterId == meterid);
                    if (meter != null)
                    {
                        meter.ReadDataStep = dataState;
                        curPoint = p;
                    }
                });
                // When no meter matches, no site is refreshed, but the list change is still
                // raised.
                curPoint?.UpdateReadDataStep();
                UpdateListContent();
            }
            
        }
        catch (Exception ex)
        {
            _exceptionHandler.HandleAndSwallow(ex, "unable to update the read state");
        }
    }
}
