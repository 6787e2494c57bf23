/*
 * Abstract base for page view models. The toolkit's [INotifyPropertyChanged] attribute supplies
 * SetProperty and OnPropertyChanged, and IQueryAttributable lets Shell hand in query parameters.
 * ApplyQueryAttributes stores those parameters, and OnNavigatedTo later passes them to the
 * subclass's DoConcreteNavigatedTo and then calls Reload, all inside LoadPage. RefreshView wraps
 * the subclass's ReloadData in GuardedLoadPage. IsLoading, IsNotLoading and IsNotBusy are derived
 * from the busy and loading fields, so their setters raise these changes by hand.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace OperatorApp.UI.ViewModels
{
    [INotifyPropertyChanged]
    public abstract partial class BaseViewModel : IQueryAttributable
    {
        protected INavigationService NavigationService;
        protected IMessenger EventAggregator;

        /// <summary>
        /// Replaced on each ApplyQueryAttributes call; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private NavigationParameters inputParameters;

        private bool _isBusy = false;
        private bool _isLoading;
        private bool _showMeterList;
        private bool _refreshVisible;

        private string _title;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public bool IsLoading
        {
            // True while either flag is set, so with IsBusy true, setting IsLoading to false still
            // reads back true.
            get => _isLoading || IsBusy;
            // IsNotLoading is computed, so its change is raised by hand; the IsBusy setter raises
            // it too.
            set { SetProperty(ref _isLoading, value); OnPropertyChanged(nameof(IsNotLoading)); }
        }

        public bool RefreshVisible
        {
            get { return _refreshVisible; }
            set
            {
                SetProperty(ref _refreshVisible, value);
            }
        }

        public bool IsNotLoading => !IsLoading;

        /// <summary>
        /// Leaves NavigationService, EventAggregator and inputParameters null.
        /// </summary>
        protected BaseViewModel()
        {
            IsLoading = false;
        }

        protected BaseViewModel(INavigationService navigationService,
            IMessenger messenger)
        {
            NavigationService = navigationService;
            EventAggregator = messenger;
            inputParameters = new NavigationParameters();
            IsLoading = false;
            RefreshVisible = false;
        }


        /// <summary>
        /// Загрузка данных для страницы.
        /// Устанавливает признак что идет загрузка(IsLoading)
        /// и в случае возникновения исключения контролирует выключение индикации
        /// </summary>
        /// <param name="loadPage"></param>
        /// <returns></returns>
        protected async Task GuardedLoadPage(Func<Task> loadPage)
        {
            try
            {
                // When IsBusy already makes IsLoading read true, _isLoading is not set here, yet
                // the finally block still clears it.
                if (!IsLoading)
                {
                    IsLoading = true;
                }
                // If loadPage throws, the delay is skipped and the exception propagates after
                // finally resets IsLoading.
                await loadPage();
                
                // специально задержано
                await Task.Delay(200);
            }
            finally
            {
                IsLoading = false;
            }

        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                SetProperty(ref _isBusy, value);
                // These are computed from IsBusy, so their changes are raised by hand.
                OnPropertyChanged(nameof(IsNotBusy));
                OnPropertyChanged(nameof(IsLoading));
                OnPropertyChanged(nameof(IsNotLoading));
            }
        }

        public bool IsNotBusy => !IsBusy;

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            // Each call builds a fresh NavigationParameters from the Shell query and replaces the
            // earlier one before the subclass's ApplyParameters sees it.
            inputParameters = new NavigationParameters(query);
            await ApplyParameters(inputParameters);
        }

        protected virtual async Task ApplyParameters(NavigationParameters parameters)
        {
            await Task.CompletedTask;
        }

        public virtual async Task OnNavigatedTo()
        {
            // DoConcreteNavigatedTo completes before Reload starts, and both run with IsLoading
            // true.
            await LoadPage(async () =>
            {
                await DoConcreteNavigatedTo(inputParameters);
                await Reload();
            });
        }
        /// <summary>
        /// As in GuardedLoadPage, the finally block clears the indicator even when loadPage throws.
        /// </summary>
        protected async Task LoadPage(Func<Task> loadPage)
        {
            // IsBusy is cleared first so that, while loadPage runs, the indicator depends on
            // _isLoading alone.
            IsBusy = false;
            IsLoading = true;
            try
            {
                await loadPage();
            }
            finally
            {
                IsLoading = false; IsBusy = false;
            }
        }

        protected abstract Task DoConcreteNavigatedFrom(NavigationParameters parameters);

        protected abstract Task DoConcreteNavigatedTo(NavigationParameters parameters = null);

        /// <summary>
        /// The default does nothing. OnNavigatedTo awaits it after DoConcreteNavigatedTo, so an
        /// override adds work to every arrival on the page.
        /// </summary>
        public virtual async Task Reload()
        {
            await Task.CompletedTask;
        }

        public ICommand RefreshContentPageCommand { get; set; }

        public bool IsShowMeterList
        {
            get => _showMeterList;
            set
            {
                SetProperty(ref _showMeterList, value);
            }
        }

        protected virtual void ActionAfterGuardedNavigation()
        {
        }


        internal Task ReloadForTest()
        {
            // The task is returned, so a caller awaits it and sees a failure.
            return ReloadData(false);
        }

        /// <summary>
        /// Starts RefreshView without awaiting it and returns at once.
        /// </summary>
        private void RefreshViewSync()
        {
            RefreshView();
        }
        /// <summary>
        /// Unlike ReloadData, this defaults forceUpdate to true, so a plain RefreshView() asks for
        /// a forced reload.
        /// </summary>
        protected async Task RefreshView(bool forceUpdate = true)
        {
            await GuardedLoadPage(async () =>
            {
                await ReloadData(forceUpdate);
            });
        }

        /// <summary>
        /// Subclasses implement their data load here; both RefreshView and ReloadForTest reach it.
        /// </summary>
        protected abstract Task ReloadData(bool forceUpdate = false);

        public async  Task<PermissionStatus> CheckAndRequestFilesPermission()
        {
            {
                // A Granted status returns at once. On iOS a Denied status is also returned as is,
                // without another request. Otherwise the permission is requested and the result of
                // that request is returned.
                var status =  await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status == PermissionStatus.Granted)
                {
                    return status;
                }

                if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    return status;
                }

                if (Permissions.ShouldShowRationale<Permissions.StorageRead>())
                {
                }

                status = await Permissions.RequestAsync<Permissions.StorageRead>();
                return status;
            }
        }

        public async Task<PermissionStatus> CheckAndRequestCameraPermission()
        {
            {
                // Same sequence as CheckAndRequestFilesPermission, applied to the camera
                // permission.
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
               
                if (status == PermissionStatus.Granted)
                {
                    return status;
                }

                if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    return status;
                }

                if (Permissions.ShouldShowRationale<Permissions.Camera>())
                {
                }

                status = await Permissions.RequestAsync<Permissions.Camera>();
                return status;
            }
        }
    }
}
