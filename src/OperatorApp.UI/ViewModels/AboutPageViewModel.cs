/*
 * View model for the about screen. It shows the app and OS versions from the environment service,
 * the server URL from the stored user profile, and the server version queried through the data
 * provider. Navigating to the page runs ReloadData, which also reads the persisted AutoSync flag.
 * Setting AutoSync writes the flag back through the tasks data service under the same key. The
 * logout command asks for confirmation, blanks the login, password and server URL in the profile,
 * clears task data, saves the profile and navigates to the registration route.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using System.Threading.Tasks;
using System.Windows.Input;
using OperatorApp.Resources;

namespace OperatorApp.UI.ViewModels
{
    public class AboutPageViewModel : ServerConnectionAwareBaseViewModel
    {
        private readonly IUserProfileService _userProfileService;
        private readonly IEnvironmentService _environmentService;
        private readonly ITasksDataService _tasksDataService;
        private readonly IDataProvider _dataProvider;
        private readonly IDialogService _dialogService;
        private string _serverVersion;
        private string _serverUrl;
        private bool _autoSync;
        /// <summary>
        /// Every set calls UpdateAutoSync, including the one made by ReloadData, so the value just
        /// read from storage is saved again under "AutoSync".
        /// </summary>
        public bool AutoSync
        {
            get => _autoSync;
            set
            {
                SetProperty(ref _autoSync, value);
                UpdateAutoSync();
            }
        }

        public ICommand LogOutCommand { get; set; }

        public AboutPageViewModel(
            INavigationService navigationService,
            IDialogService dialogService,
            IMessenger eventAggregator,
            IEnvironmentService environmentService,
            IUserProfileService userProfileService
            , IDataProvider dataProvider
            , ITasksDataService tasksDataService
        )
            : base(navigationService, eventAggregator)
        {
            _userProfileService = userProfileService;
            _environmentService = environmentService;
            _tasksDataService = tasksDataService;
            _dialogService = dialogService;
            _dataProvider = dataProvider;
            Title = MainResourceFile.AboutTitle;
            LogOutCommand = new Command(OnLogOutCommandExecute);

            SettingsVisible = false;
        }

        /// <summary>
        /// Read-through properties with no backing field, so they raise no change notification of
        /// their own.
        /// </summary>
        public string AppVersion => _environmentService.AppVersion;

        public string ServerVersion
        {
            get => _serverVersion;
            set => SetProperty(ref _serverVersion, value);
        }

        public string ServerUrl
        {
            get => _serverUrl;
            set => SetProperty(ref _serverUrl, value);
        }

        public string OsVersion => _environmentService.OsVersion;

        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {
        }

        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            await ReloadData();
        }

        private async Task OnBack(OperatorApp.Core.Models.NavigationParameters navParams = null)
        {
        }
        public async Task<bool> OnBackButtonPressed()
        {
            await OnBack();
            return true;
        }
        public async Task OnSoftBackButtonPressed()
        {
            await OnBack();
        }

        /// <summary>
        /// IsBusy is cleared once the server query and the profile read finish, and AutoSync and
        /// ServerVersion are assigned after that. A null profile leaves ServerUrl null, and a
        /// response with no Value shows "-" as the server version.
        /// </summary>
        protected override async Task ReloadData(bool forceUpdate = false)
        {
            IsBusy = true;
            var response =  await _dataProvider.QueryServerInfo(null);
            var userProfile = await _userProfileService.GetProfile();
            ServerUrl = userProfile?.ServerUrl;
            IsBusy = false;

            AutoSync = await _tasksDataService.GetParam<bool>("AutoSync");

            ServerVersion = response.Value?.ServerVersion ?? "-";
        }

        /// <summary>
        /// Declared async void so the property setter can start the save; the setter returns before
        /// SaveParam completes.
        /// </summary>
        private async void UpdateAutoSync()
        {
            await _tasksDataService.SaveParam("AutoSync", AutoSync);
        }

        private async void OnLogOutCommandExecute()
        {
            var loginToNull  = true;
            var passwordToNull  = true;

            var shouldLogout = false;
            if (!shouldLogout)
            {
                // If the user picks No, DisplayAlert yields false and the method returns without
                // touching the profile.
                shouldLogout = await Shell.Current.DisplayAlert(
                    MainResourceFile.Confirmation,
                    MainResourceFile.LogoutQuestion,
                    MainResourceFile.Yes,
                    MainResourceFile.No);
            }

            if (!shouldLogout)
            {
                return;
            }

            var userProfile = await _userProfileService.GetProfile();
            if (passwordToNull) userProfile.Password = null;
            if (loginToNull) userProfile.Login = null;
            userProfile.ServerUrl = null;
            // Task data is cleared before the profile is saved. A SaveProfile failure is caught
            // and dropped, so navigation to the registration route still happens.
            await _tasksDataService.Clear();
            try
            {
                await _userProfileService.SaveProfile(userProfile);
            }
            catch
            {
            }

            await NavigationService.NavigateAsync("//RegistrationPage");
        }
    }
}
