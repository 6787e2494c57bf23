/*
 * Drives the login page: server address, login and password are typed, taken from a scanned QR
 * code or copied from an entry of AccessServers, then a connection test runs through
 * IServerAccess. A successful test saves the profile and navigates to the TrackManPage route.
 * Editing any credential clears the last test outcome and marks the form changed, so an old
 * success cannot lead to a save. Only one test is tracked at a time: starting a new one cancels
 * and disposes the previous token source. On arrival the page resets its flags, then either tests
 * QR data at once or loads the stored profile and may extend the server list after a reachability
 * check.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core;
using OperatorApp.Resources;
using CommunityToolkit.Mvvm.Messaging;
using Command = Microsoft.Maui.Controls.Command;
using ConnectionStatus = OperatorApp.Core.Enums.ConnectionStatus;
using ResourceConnectionStatus = OperatorApp.Resources.ConnectionStatus;
using OperatorApp.Core.Models;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Device = Microsoft.Maui.Controls.Device;
using System.IO;

namespace OperatorApp.UI.ViewModels
{
    public class RegistrationPageViewModel : BaseViewModel
    {
        #region Поля

        private readonly IServerAccess _serverAccess;
        /// <summary>
        /// Для изменения свойств объекта, в случае загрузки информации с сервера.
        /// </summary>
        private readonly IMapper _mapper;

        private readonly IUserProfileService _userProfileService;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IPlatformFunc _platformFunc;

        private string _connectionResult;
        private bool _connectionSuccess;
        private ICommand _testConnectionCommand;
        private ICommand _cancelCommand;
        private ICommand _scanQrCodeCommand;
        private ICommand _setDefaultServerCommand;
        private string _password;
        private string _serverUrl;
        private string _userName;
        private bool _changed;

        /// <summary>
        /// Starts with one built-in entry. TestAccessToInnerNetwork treats a count above one as
        /// already extended and adds nothing more.
        /// </summary>
        private readonly ObservableCollection<AccessServer> _accessServers = new ObservableCollection<AccessServer>
        {
            new AccessServer
            {
                ServerName = DefaultServers.EsDemoName, 
                ServerUrl = DefaultServers.EsDemoUrl, 
                Login = DefaultServers.EsDemoLogin, 
                Password = DefaultServers.EsDemoPassword
            }
        };
        private JsonSerializer _serializer;

        /// <summary>
        /// These three fields describe the one tracked test: the profile it runs for, its task and
        /// the source that can cancel it. GetOrCreateConnectionTask replaces all three together.
        /// </summary>
        private UserProfile _runningProfile;
        private Task<ConnectionResult> _runningConnectionAttempt;
        private System.Threading.CancellationTokenSource _runningCancellationSource;
        private bool _connectionAttemptRunning;
        private string _serverVersion;
        private bool _connectionFailure;
        private string _serverName;
        private bool _chooseDefaultServer;
        private ICommand _forgotPasswordCommand;
        private Operator.Infrastructure.Dto.ServerInformation _serverInfo;

        #endregion

        public ObservableCollection<AccessServer> AccessServers => _accessServers;

        /// <summary>
        /// ChooseDefaultServer is set before mapping so the ServerName setter keeps the chosen name
        /// and does not overwrite the server's mapped URL with it. The test then runs through the
        /// command, so certificate checks start switched on.
        /// </summary>
        public ICommand SetDefaultServerCommand => _setDefaultServerCommand ??= new Command<AccessServer>((server) =>
        {
            if (server != null)
            {
                ChooseDefaultServer = true; 
                _mapper.Map(server, this);
                TestConnectionCommand.Execute("");
            }
        });

        public ICommand ForgotPasswordCommand => _forgotPasswordCommand ??= new Command(() => { });
        // Each new test starts with certificate checks on: an ignore the user accepted holds only
        // for the server of that test (and the profile saved from it), not for a later one.
        public ICommand TestConnectionCommand => _testConnectionCommand ??= new Command(() =>
        {
            _serverAccess.SetIgnoreSSl(false);
            TestConnectionCommandExecute();
        });
        public ICommand ScanQrCodeCommand => _scanQrCodeCommand ??= new Command(ScanQrCodeCommandExecute);
        public ICommand CancelCommand => _cancelCommand ??= new Command(Cancel);

        #region Ctor

        public RegistrationPageViewModel(
            INavigationService navigationService, 
            IServerAccess serverAccess, 
            IMapper mapper,
            IUserProfileService userProfileService,
            IExceptionHandler exceptionHandler,
            IMessenger eventAggregator,
            IPlatformFunc platformFunc) : base(navigationService, eventAggregator)
        {
            Title = MainResourceFile.Login;
            _serverAccess = serverAccess;
            _mapper = mapper;
            _userProfileService = userProfileService;
            _exceptionHandler = exceptionHandler;
            _platformFunc = platformFunc;
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Message shown for the last outcome; it is null while a test runs or after a cancel, and
        /// empty after an edit.
        /// </summary>
        public string ConnectionResult
        {
            get => _connectionResult;
            set => SetProperty(ref _connectionResult, value);
        }

        /// <summary>
        /// Also raises CanTestConnection so bound controls re-read that derived flag when an
        /// outcome changes.
        /// </summary>
        public bool ConnectionSuccess
        {
            get => _connectionSuccess;
            set
            {
                SetProperty(ref _connectionSuccess, value);
                OnPropertyChanged(nameof(CanTestConnection));
            }
        }

        public bool ConnectionFailure
        {
            get => _connectionFailure;
            set
            {
                SetProperty(ref _connectionFailure, value);
                OnPropertyChanged(nameof(CanTestConnection));
            }
        }

        /// <summary>
        /// Coarse gate for enabling a test. The URL must be longer than four characters and the
        /// password longer than two, and the login must be non-empty; a password "ab" keeps the
        /// test disabled and "abc" enables it.
        /// </summary>
        private bool IsValid => !String.IsNullOrEmpty(ServerUrl) &&
                                !String.IsNullOrEmpty(Login) &&
                                !String.IsNullOrEmpty(Password) &&
                                Password.Length > 2 &&
                                ServerUrl.Length > 4;

        internal bool ValidateServerUrl(out String serverUrl)
        {
            serverUrl = ServerUrl;
            if (string.IsNullOrWhiteSpace(serverUrl))
            {
                return false;
            }

            serverUrl = serverUrl.Trim();

            if (serverUrl.IndexOf("http", StringComparison.OrdinalIgnoreCase) != 0 && serverUrl.IndexOf("//", StringComparison.OrdinalIgnoreCase) < 0)
            {
                serverUrl = "http://" + serverUrl;
            }

            // The Contains check accepts both http and https; IsWellFormedOriginalString rejects
            // text that would need escaping.
            return Uri.TryCreate(serverUrl, UriKind.Absolute, out Uri resultUri)
                   && resultUri.Scheme != null
                   && resultUri.Scheme.Contains("http")
                   && resultUri.IsWellFormedOriginalString();
        }

        private bool validateUserData() => !Login.IsNullOrEmpty() &&!_password.IsNullOrEmpty();

        /// <summary>
        /// Writes the normalised URL straight into the backing field, bypassing the ServerUrl
        /// setter so the test outcome is not cleared. The field is overwritten even when validation
        /// fails, then ServerUrl is raised for the view.
        /// </summary>
        public bool ValidateAndFormatUrl()
        {
            var result = ValidateServerUrl(out _serverUrl);
            
            OnPropertyChanged(nameof(ServerUrl));
            return result;
        }

        public bool ConnectionAttemptRunning
        {
            get => _connectionAttemptRunning;
            private set
            {
                SetProperty(ref _connectionAttemptRunning, value);
                OnPropertyChanged(nameof(CanTestConnection));
            }
        }

        #endregion

        #region CS

        /// <summary>
        /// Always starts a fresh test. Any earlier tracked attempt has its token source cancelled
        /// and disposed first, and the new task and source are stored so a later call can cancel
        /// them.
        /// </summary>
        private Task<ConnectionResult> GetOrCreateConnectionTask(UserProfile profile)
        {
            if (_runningConnectionAttempt != null)
            {
                _runningCancellationSource.Cancel();
                _runningCancellationSource.Dispose();

                _runningConnectionAttempt = null;
                _runningCancellationSource = null;
            }

            _runningProfile = profile;
            _runningCancellationSource = new System.Threading.CancellationTokenSource();
            _runningConnectionAttempt = _serverAccess.TestConnection(_runningProfile, _runningCancellationSource.Token);

            return _runningConnectionAttempt;
        }

        #endregion

        #region ICmds

        /// <summary>
        /// FillParametersFromQrCode reads a "QrScanResult" parameter when this page is navigated
        /// to.
        /// </summary>
        private async void ScanQrCodeCommandExecute()
        {
            await NavigationService.NavigateAsync("QrCodeScanningPage");
        }

        public bool IsValidServerUrl => ValidateServerUrl(out String _);

        /// <summary>
        /// The form is copied into a UserProfile before anything else, so edits made while awaiting
        /// do not alter the test in flight. Setting the running flag before the await keeps
        /// CanTestConnection false for the test's duration.
        /// </summary>
        private async void TestConnectionCommandExecute()
        {
            var profile = _mapper.Map<UserProfile>(this);

            ConnectionSuccess = false;
            ConnectionFailure = false;
            ConnectionAttemptRunning = true;
            
            ConnectionResult = null;

            ConnectionResult result = await GetOrCreateConnectionTask(profile);
            ConnectionAttemptRunning = false;

            switch (result.Status)
            {
                case ConnectionStatus.Success:
                    ConnectionSuccess = true;
                    ConnectionFailure = false;
                    break;
                case ConnectionStatus.AuthenticationFailed:
                    ConnectionSuccess = false;
                    ConnectionFailure = true;

                    // Clearing the stored task means the next GetOrCreateConnectionTask skips its
                    // cancel step.
                    _runningConnectionAttempt = null;
                    ConnectionResult = MainResourceFile.ServerAuthenticationErrorForRegistration;
                    break;
                case ConnectionStatus.Cancelled:
                    ConnectionSuccess = false;
                    ConnectionFailure = false;

                    ConnectionResult = null;
                    break;
                case ConnectionStatus.NoNetwork:
                    ConnectionSuccess = false;
                    ConnectionFailure = true;

                    ConnectionResult = ResourceConnectionStatus.ConnectionStatusNoNetwork;
                    break;
                default:
                    ConnectionSuccess = false;
                    ConnectionFailure = true;
                    // Walks down the exception chain while a message says to see the inner
                    // exception, appending each inner message and a semicolon. For example, an
                    // outer "... see inner exception" wrapping "CERTIFICATE_VERIFY_FAILED" gives
                    // "CERTIFICATE_VERIFY_FAILED;".
                    Exception e = result.Exception;
                    string innerMessage = "";
                    while (e != null && e.Message.ToLower().Contains("see inner exception"))
                    {
                        innerMessage += e.InnerException.Message+";";
                        e = e.InnerException;
                    }

                    // A certificate failure asks the user whether to connect anyway. On
                    // acceptance, SSL checks are switched off and the test restarts through
                    // TestConnectionCommandExecute, not the command, because the command would
                    // switch the checks back on. The retry runs up to its first await before
                    // control returns here and the failure message is written.
                    if (innerMessage.ToLower().Contains("certificate_verify_failed"))
                    {
                        if(await Shell.Current.DisplayAlert("Сообщение", "Сертификат безопасности этого веб-узла не был выпущен доверенным центром сертификации или его не удается проверить. Вы можете попытатся подключиться, если понимаете риск.", "Подключиться", "Отказаться"))
                        {
                            _serverAccess.SetIgnoreSSl(true);
                            _runningConnectionAttempt = null;
                            TestConnectionCommandExecute();   
                        }
                    }
                    ConnectionResult = string.Format(MainResourceFile.ConnectionFailure, (result.Message ?? string.Empty) + innerMessage);
                    break;
            }
            // Success leads straight to saving and leaving the page, with no separate confirm
            // step.
            if (ConnectionSuccess)
                await ReturnToMainCommandExecute();
        }

        /// <summary>
        /// CanReturnToMain blocks this while busy or during another attempt. IsBusy stays set
        /// across the save and the navigation so a second test cannot start between them.
        /// </summary>
        private async Task ReturnToMainCommandExecute()
        {
            if (CanReturnToMain)
            {
                IsBusy = true;
                OnPropertyChanged(nameof(CanTestConnection));

                await DoSave();

                await NavigationService.NavigateAsync("//TrackManPage", new NavigationParameters(){{"LoadTasks",true}});

                IsBusy = false;
            }
        }

        #endregion

        #region IProps

        /// <summary>
        /// Computed on each read with no backing field, which is why the setters of its inputs
        /// raise it by hand.
        /// </summary>
        public bool CanTestConnection => !IsBusy && !ConnectionAttemptRunning && IsValid;

        public bool CanReturnToMain => !IsBusy && !ConnectionAttemptRunning && ConnectionSuccess;

        #endregion

        #region CS

        /// <summary>
        /// Saves only after a successful test. The current form is mapped, not the tested snapshot,
        /// and _changed is cleared so leaving the page does not save again.
        /// </summary>
        private async Task DoSave()
        {
            if (ConnectionSuccess)
            {
                var userProfile = _mapper.Map<UserProfile>(this);
                await _userProfileService.SaveProfile(userProfile);
                _changed = false;
            }
        }

        #endregion

        #region IProps

        public string ServerVersion
        {
            get => _serverVersion;
            set => SetProperty(ref _serverVersion, value);
        }


        /// <summary>
        /// Login and Password clear the outcome first. Only on a real change do they re-run URL
        /// normalisation and raise CanTestConnection, so a typed URL is normalised when these
        /// fields change, not when the URL itself does.
        /// </summary>
        public string Login
        {
            get => _userName;
            set
            {
                DropConnectionResultIfChanged(value, _userName);

                if (SetProperty(ref _userName, value))
                {
                    ValidateAndFormatUrl();
                    OnPropertyChanged(nameof(CanTestConnection));
                }
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                DropConnectionResultIfChanged(value, _password);

                if (SetProperty(ref _password, value))
                {
                    ValidateAndFormatUrl();
                    OnPropertyChanged(nameof(CanTestConnection));
                }
            }
        }

        #endregion

        #region ICmds

        private async void Cancel()
        {
        }

        #endregion

        #region CS

        /// <summary>
        /// Any edit clears ConnectionSuccess, so this saves only when a test succeeded after the
        /// last edit and no save followed it.
        /// </summary>
        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {
            if (_changed && ConnectionSuccess)
            {
                await DoSave();
            }
        }

        /// <summary>
        /// Flags are reset on each arrival. QR data that is present and readable takes priority: it
        /// is tested at once, and neither the stored profile nor the server-list step runs.
        /// Otherwise a stored profile is applied only when it has a server URL, and a load error
        /// still lets the page open.
        /// </summary>
        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            ConnectionSuccess = false;
            ConnectionFailure = false;
            ConnectionAttemptRunning = false;

            _changed = false;

            if (FillParametersFromQrCode(parameters))
            {
                TestConnectionCommand.Execute("");
                return;
            }

            try
            {
                UserProfile userProfile = await _userProfileService.GetProfile();
                if (!string.IsNullOrEmpty(userProfile.ServerUrl))
                {
                    _mapper.Map(userProfile, this);
                }
            }
            catch (Exception e)
            {
                var m = e.Message;
            }

            await TestAccessToInnerNetwork();
        }

        protected override Task ReloadData(Boolean forceUpdate = false) => Task.CompletedTask;

        #endregion



        /// <summary>
        /// On Android the servers in a JSON resource string are added only after a fixed address
        /// answers a ping. On iOS the add action is handed to the platform ping helper, and on
        /// other platforms the servers are added without a check.
        /// </summary>
        protected async Task TestAccessToInnerNetwork()
        {
            if (AccessServers.Count > 1)
                return;

            Action addServers = () =>
            {
                // The whole list is deserialised before any entry is added, so a malformed
                // resource adds nothing.
                JsonReader reader = new JsonTextReader(new StringReader(MainResourceFile.ServerAdress));
                try
                {
                    _serializer = new JsonSerializer();
                    foreach (var addr in _serializer.Deserialize<List<AccessServer>>(reader))
                    {
                        AccessServers.Add(addr);
                    }
                }
                catch (Exception e)
                {
                } 
            };

            if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
            {
                using System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping ();
                 
                // The loop makes up to three attempts with a three-second timeout each and stops
                // at the first success; two timeouts followed by a reply still add the servers.
                int iCount = 0;
                System.Net.NetworkInformation.PingReply reply = null;
                do
                {
                    iCount++;
                    reply = await pingSender.SendPingAsync("172.23.10.241", 3000);
                }
                while(reply.Status != System.Net.NetworkInformation.IPStatus.Success && iCount < 3);

                if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                  addServers.Invoke();
            }
            else if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
            {
                // The add action is passed in, so whether and when it runs is up to the helper.
                _platformFunc.Ping("172.23.10.241", addServers);
            }
            else
            {
                addServers.Invoke();
            }

            await Task.CompletedTask;
        }

        #region Конец
        /// <summary>
        /// Returns true only when the parameter holds a string that parses as login info. The
        /// setters run as Password, ServerUrl, Login, so the URL normalisation triggered by Login
        /// sees the new URL. A parse error goes to the exception handler and returns false, so the
        /// stored profile is loaded instead.
        /// </summary>
        private bool FillParametersFromQrCode(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("QrScanResult"))
            {
                var qrCodeMessageObject = parameters["QrScanResult"] as string;
                if (qrCodeMessageObject != null)
                {
                    try
                    {
                        var userLoginInfo = JsonConvert.DeserializeObject<Operator.Core.Dto.UserLoginInfoForClient>(qrCodeMessageObject);
                        Password = userLoginInfo.UserPassword;
                        ServerUrl = userLoginInfo.ServerUrl;
                        Login = userLoginInfo.UserName;
                        return true;
                    }
                    catch (Exception e)
                    {
                        _exceptionHandler.HandleAndSwallow(e, "unable to deserialize QR code scan");
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Unlike Login and Password, this setter raises its dependants even when the value is
        /// unchanged, and it does not normalise the text. ServerName is raised because it may echo
        /// the URL.
        /// </summary>
        public string ServerUrl
        {
            get
            {
                return _serverUrl;
            }
            set
            {
                DropConnectionResultIfChanged(value, _serverUrl);
                SetProperty(ref _serverUrl, value);
                OnPropertyChanged(nameof(ServerName));
                OnPropertyChanged(nameof(CanTestConnection));
                OnPropertyChanged(nameof(IsValidServerUrl));
            }
        }

        /// <summary>
        /// Returns the stored name only in default-server mode and only when one is set; otherwise
        /// it mirrors ServerUrl. Outside that mode, setting a name writes it through to ServerUrl,
        /// so a typed name becomes the address.
        /// </summary>
        public string ServerName
        {
            get
            {
                if (ChooseDefaultServer && _serverName != null)
                    return _serverName;
                return ServerUrl;
            }
            set
            {
                SetProperty(ref _serverName, value);
                if (!ChooseDefaultServer)
                    ServerUrl = value;
            }
        }

        /// <summary>
        /// Uses ordinal string equality, so null to "" counts as a change. Any change marks the
        /// form changed and clears both flags and the message.
        /// </summary>
        private void DropConnectionResultIfChanged(string newValue, string oldValue)
        {
            if (newValue != oldValue)
            {
                _changed = true;
                ConnectionSuccess = false;
                ConnectionFailure = false;
                ConnectionResult = string.Empty;
            }
        }

        /// <summary>
        /// Disposes only the latest attempt's token source without cancelling it.
        /// </summary>
        public void Dispose()
        {
            _runningCancellationSource?.Dispose();
        }

        /// <summary>
        /// SetDefaultServerCommand sets this to true before mapping. While it stays true,
        /// ServerName edits no longer change ServerUrl.
        /// </summary>
        public bool ChooseDefaultServer
        {
            get => _chooseDefaultServer;
            set => SetProperty(ref _chooseDefaultServer,value);
        }

    }
}
