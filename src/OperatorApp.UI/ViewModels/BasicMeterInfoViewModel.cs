/*
 * Backs one meter or supply-point row in a list, holding its identifiers, display state, tap and
 * long-tap commands and a collection of status entries. A supply point can hold child rows in
 * Children. Command assignment is pushed down to those children, and the selection getters resolve
 * to the selected child when the supply point itself is not selected. InitializeAfterMap turns a
 * CustomerMeterWithStatus into the status entries and, when manual input is exactly needed, wires
 * the high-priority command to it. The static doReload flag is shared by every instance and
 * decides whether selecting a row through IsSelected calls ReloadDelegate with its DataId.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CustomerApp.UI.Helpers;
using Microsoft.Maui.Controls;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Enums;
using OperatorApp.Core.Models;
using OperatorApp.Resources;
using OperatorApp.UI.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace OperatorApp.UI.ViewModels
{
    [INotifyPropertyChanged]
    public partial class BasicMeterInfoViewModel
    {
        #region Command logics
        /// <summary>
        /// Shared by the tap and long-tap commands as their CanExecute predicate. It is cleared
        /// while an action is awaited and set again once the action finishes.
        /// </summary>
        private bool _canExecuteCommand = true;

        public BasicMeterInfoViewModel()
        {
            CommandShowMeterPoints = new Command(ShowMeterPoints);
        }

        private void ShowMeterPoints()
        {
            ExpandedMeterPoints = !ExpandedMeterPoints;
        }

        public long Id { get; set; }
        public long DataId { get; set; }

        private ICommand? _tapCommand;
        public ICommand? Command
        {
            // Until SetCommandOrResetCommand runs, reading this creates and caches a command that
            // does nothing, so a binding gets a command instead of null.
            get => _tapCommand ??= new Command(() => { return; });
            private set => SetProperty(ref _tapCommand, value);
        }

        private ICommand? _longTapCommand;
        public ICommand? CommandLongClick
        {
            // Same lazy do-nothing default as Command; SetCommandLongClick replaces it.
            get => _longTapCommand ??= new Command(() => { return; });
            private set => SetProperty(ref _longTapCommand, value);
        }

        public ICommand CommandShowMeterPoints { get; set; }

        private List<BasicMeterInfoViewModel>? _children;
        public List<BasicMeterInfoViewModel>? Children
        {
            get => _children;
            set => SetProperty(ref _children, value);
        }

        private ICommand _changeVisibleMeterStatusDetailCommand;
        public ICommand? StatusExpandCommand =>
            _changeVisibleMeterStatusDetailCommand ??= new Command(ExpandMeterStatusExecute);

        /// <summary>
        /// Toggles the status detail for plain meters and for supply points whose Children list is
        /// null. A supply point with a Children list leaves Expanded unchanged.
        /// </summary>
        void ExpandMeterStatusExecute()
        {
            if (!IsSupplyPoint || Children == null)
            {
                Expanded = !Expanded;
            }
        }

        /// <summary>
        /// A null action still yields a command, one that only clears and restores the busy flag.
        /// Children receive the same action, recursively, only when this row is a supply point and
        /// its Children list is set.
        /// </summary>
        public void SetCommandOrResetCommand(Func<BasicMeterInfoViewModel, Task> action = null)
        {
            Command = new Command(async () =>
            {
                    // Cleared before the await so the CanExecute predicate reports false for as
                    // long as the action runs.
                    _canExecuteCommand = false;
                    if (action != null)
                    {
                        await action.Invoke(this);
                    }
                    _canExecuteCommand = true;
            }, () => _canExecuteCommand);
            if (IsSupplyPoint && Children != null)
            {
                foreach (var child in Children)
                {
                    child.SetCommandOrResetCommand(action);
                }
            }
        }
        public void SetCommandLongClick(Func<Task> action = null)
        {
            CommandLongClick = new Command(async () =>
            {
                // The action runs only when the versioning service grants the "ReportList"
                // feature. Otherwise the long tap does nothing and the busy flag is left
                // untouched.
                if (_versioningService.getAccesibility("ReportList").Item1)
                {
                    _canExecuteCommand = false;
                    if (action != null)
                    {
                        await action.Invoke();
                    }
                    _canExecuteCommand = true;
                }
            }, () => _canExecuteCommand);
        }

        /// <summary>
        /// Null when no status entries are set, and true for an empty collection because All holds
        /// on no elements. It is false as soon as any entry is marked bad.
        /// </summary>
        public bool? IsGoodAggregationStatus => MeterStatusProperties?.All(b => b.IsBadStatus == false);
        /// <summary>
        /// Compared against true so that a null collection gives false rather than null.
        /// </summary>
        public bool HasHints => MeterStatusProperties?.Any(b => !string.IsNullOrWhiteSpace(b.Hint)) == true;

        #endregion

        #region property
        /// <summary>
        /// Наименование
        /// </summary>
        private string? _name;
        public string? Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        /// <summary>
        ///Статус счётчика 
        /// </summary>
        private ICollection<MeterStatusProperty>? _meterStatusProperties;

        private bool _expandedMeterStatus;

        public bool Expanded
        {
            
            // ShowAllMeterInfo forces the row open regardless of its own toggle. This is why the
            // ShowAllMeterInfo setter also raises a change notification for Expanded.
            get => _expandedMeterStatus || ShowAllMeterInfo;
            set => SetProperty(ref _expandedMeterStatus, value);
        }


        private bool _expandedMeterPoints;
        /// <summary>
        /// Точки учёта
        /// </summary>
        public bool ExpandedMeterPoints
        {
            get => _expandedMeterPoints;
            set => SetProperty(ref _expandedMeterPoints, value);
        }

        private bool _belongSupplyPoint;
        /// <summary>
        /// Принадлежит ли он точке учета
        /// </summary>
        public bool BelongSupplyPoint
        {
            get => _belongSupplyPoint;
            set => SetProperty(ref _belongSupplyPoint, value);
        }

        private bool _isSupplyPoint;
        /// <summary>
        /// Является ли точкой учета
        /// </summary>
        public bool IsSupplyPoint
        {
            get => _isSupplyPoint;
            set => SetProperty(ref _isSupplyPoint, value);
        }

        private bool _showButtonExpandMeters;
        /// <summary>
        /// Показывать кнопку развернуть точки учета
        /// </summary>
        public bool ShowButtonExpandMeters
        {
            get => _showButtonExpandMeters;
            set => SetProperty(ref _showButtonExpandMeters, value);
        }

        /// <summary>
        ///Показывать ли элемент выбора
        /// </summary>
        private bool _selectable;
        public bool Selectable
        {
            get => _selectable;
            set => SetProperty(ref _selectable, value);
        }

        /// <summary>
        ///Выбран ли элемент
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                // doReload is static, so turning it off suppresses the reload for every row.
                // Setting the value to false never reloads.
                if (value && doReload && ReloadDelegate != null)
                {
                    ReloadDelegate(DataId);
                }
            }
        }

        /// <summary>
        /// Selects without going through the IsSelected setter, so ReloadDelegate is not called. It
        /// never deselects, and it raises the change notification only when the value actually
        /// flips from false to true.
        /// </summary>
        public void SelectRadio(bool reload = true)
        {
            if (!_isSelected)
            {
                _isSelected = true;
                OnPropertyChanged("IsSelected");
            }
        }
        private bool _showAllMeterInfo;
        public bool ShowAllMeterInfo
        {
            get => _showAllMeterInfo;
            set
            {
                SetProperty(ref _showAllMeterInfo, value);
                OnPropertyChanged("Expanded");
            }
        }
        public Action<long> ReloadDelegate { get; set; }

        private BasicMeterInfoViewModel parent;

        private event Action HighPriorityEvent;

        private ICommand _highPriorityCommand;
        public ICommand HighPriorityCommand => _highPriorityCommand ??= new Command(() =>
        {
            HighPriorityEvent?.Invoke();
        });

        /// <summary>
        /// True only after InitializeAfterMap has attached its handler for a meter whose manual
        /// input state is exactly IsNeeded.
        /// </summary>
        public bool DoesHasHightPriorityCommand => HighPriorityEvent != null;

        public ICollection<MeterStatusProperty>? MeterStatusProperties
        {
            get => _meterStatusProperties;
            set
            {
                // The two derived properties are raised right after this because they are computed
                // from this collection rather than stored.
                SetProperty(ref _meterStatusProperties, value);
                OnPropertyChanged(nameof(IsGoodAggregationStatus));
                OnPropertyChanged(nameof(HasHints));
            }
        }

        /// <summary>
        /// Entries are added in a fixed order: data presence first, then the manual input state
        /// (always added), then the load state if one is returned, then the taken-offline and
        /// verification entries when those flags are set. A null data leaves the list empty, which
        /// makes IsGoodAggregationStatus true and HasHints false.
        /// </summary>
        public void InitializeAfterMap(CustomerMeterWithStatus? data, int version)
        {
            // Handlers of an earlier call are dropped, so each call leaves at most the one below.
            HighPriorityEvent = null;
            List<MeterStatusProperty> meterStatusProperties = [];
            if (data != null)
            {
                if (!data.HasData)
                {
                    meterStatusProperties.Add(new()
                    {
                        DisplayName = MeterStatus.HasDataDisplayNameOk,
                        DisplayValue = MeterStatus.HasDataDisplayValueBad,
                        Hint = MeterStatus.HintHasDataDisplayValueBad,
                        IsBadStatus = true
                    });
                }
                else
                {
                    meterStatusProperties.Add(new()
                    {
                        DisplayName = MeterStatus.HasDataDisplayNameOk,
                        DisplayValue = MeterStatus.HasDataDisplayValueOk,
                        IsBadStatus = false
                    });
                }
                var manualInput = data.GetMeterManualInputState();
                // States at or above IsNeeded get a property command. Only the exact IsNeeded
                // state also gets the hint and the high-priority hook.
                if (manualInput.State >= ManualInputState.IsNeeded)
                {
                    manualInput.PropertyCommand = new Command(() =>
                    {
                        var p = new NavigationParameters();
                    });
                    if (manualInput.State == ManualInputState.IsNeeded)
                    {
                        // Handlers of earlier calls were dropped above, so this is the only one.
                        HighPriorityEvent += () =>
                        {
                            manualInput.PropertyCommand.Execute("");
                        };
                        manualInput.Hint = MeterStatus.HintNeedManualInput;
                    }
                }
                meterStatusProperties.Add(manualInput);
                MeterStatusProperty? meterLoadState = null;
                // The "LoadStateV2" feature flag picks which of the two load-state getters builds
                // the entry. Either getter may return null, and a null result is skipped.
                if (_versioningService.getAccesibility("LoadStateV2").Item1)
                {
                    meterLoadState = data.GetMeterLoadState_v2();
                }
                else
                {
                    meterLoadState = data.GetMeterLoadState();
                }
                
                if (meterLoadState != null)
                {
                    meterStatusProperties.Add(meterLoadState);
                }
                if (data.TakenOffline)
                {
                    meterStatusProperties.Add(new()
                    {
                        DisplayName = MeterStatus.TakenOfflineDisplayName,
                        DisplayValue = MeterStatus.TakenOfflineDisplayValue,
                        IsBadStatus = true
                    });
                }
                if (data.NeedVerification)
                {
                    meterStatusProperties.Add(new()
                    {
                        DisplayName = MeterStatus.NeedVerificationDisplayName,
                        DisplayValue = MeterStatus.NeedVerificationDisplayValue,
                        Hint = MeterStatus.HintNeedVerificationDisplayValue,
                        IsBadStatus = true
                    });
                }
            }
            // Assigned once through the property so the derived status flags are raised together
            // with the new collection.
            MeterStatusProperties = meterStatusProperties;
        }
        public long GetDataId()
        {
            long id = 0;
            // Example: an unselected supply point whose selected child has DataId 42 returns 42.
            // If no child is selected, or the selected child's DataId is 0, the id stays 0 and
            // falls back to this row's DataId below.
            if (IsSupplyPoint && !IsSelected && Children != null)
            {
                var childrenSelected = Children?.FirstOrDefault(b => b.IsSelected);
                if (childrenSelected != null)
                {
                    id = childrenSelected.DataId;
                }
            }
            else
            {
                id = DataId;
            }
            // Also reached by a selected row or a plain meter whose own DataId is 0, in which case
            // the result is 0.
            if (id == 0)
            {
                id = DataId;
            }
            return id;
        }
        /// <summary>
        /// Mirrors GetDataId using Id instead of DataId. Unlike GetDataId, it does not require a
        /// Children list: a null list is handled by the null-conditional lookup and falls back to
        /// this row's own Id.
        /// </summary>
        public long GetSelectedId()
        {
            long id = 0;
            if (IsSupplyPoint && !IsSelected)
            {
                var childrenSelected = Children?.FirstOrDefault(b => b.IsSelected);
                if (childrenSelected != null)
                {
                    id = childrenSelected.Id;
                }
            }
            else
            {
                id = this.Id;
            }
            if (id == 0)
            {
                id = this.Id;
            }
            return id;
        }
        /// <summary>
        /// Returns this row unless it is an unselected supply point with a selected child, in which
        /// case the first such child is returned.
        /// </summary>
        public BasicMeterInfoViewModel GetSelectedModel()
        {
            if (!(IsSupplyPoint && !IsSelected))
            {
                return this;
            }
            var childrenSelected = Children?.FirstOrDefault(b => b.IsSelected);
            if (childrenSelected != null)
            {
                return childrenSelected;
            }
            return this;
        }

        /// <summary>
        /// Static, so one value governs the reload behaviour of every instance.
        /// </summary>
        public static bool doReload = true;

        /// <summary>
        /// parent is only stored by SetParent and returned here; nothing else in the class reads
        /// it.
        /// </summary>
        public BasicMeterInfoViewModel GetParent()
        {
            return parent;
        }

        public void SetParent(BasicMeterInfoViewModel value)
        {
            parent = value;
        }

        private readonly VersioningService _versioningService;
        #endregion
    }
}
