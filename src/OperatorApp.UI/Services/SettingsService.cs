/*
 * Writes app settings and the selected meter into the persistent DbStorageProvider under string
 * keys, each entry timestamped. RunMeterInfoUpdate is the one path that reads data: it fetches
 * meter infos, reconciles them with a view model and stores the result through SetSelectedMeter.
 * The typed key-value setters store bools directly but wrap strings in a SettingsStringValue. The
 * read and launch-check methods return fixed values without touching storage.
 */
using AutoMapper;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Messages;
using OperatorApp.Core.Models;
using OperatorApp.UI.ViewModels;
using Operator.Infrastructure;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace OperatorApp.UI.Services
{
    public class SettingsService
    {
        private readonly IDataProvider _dataProvider;
        private readonly IClock _clock;
        private readonly DbStorageProvider _persistentCacheProvider;
        private readonly IConfigProvider _configProvider;
        private readonly IMapper _mapper;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IMessenger _eventAggregator;
        private readonly IEnvironmentService _environment;
        /// <summary>
        /// Tuple of route, parameters and a flag; no method in this class reads or writes it.
        /// </summary>
        private (string, NavigationParameters, bool) currentParameters;

        public SettingsService(IDataProvider dataProvider,
                              IClock clock,
                              IConfigProvider configProvider,
                              IMapper mapper,
                              IExceptionHandler exceptionHandler,
                              IMessenger eventAggregator,
                              IEnvironmentService environment,
                              DbStorageProvider persistentCacheProvider
            )
        {
            _dataProvider = dataProvider;
            _persistentCacheProvider = persistentCacheProvider;
            _clock = clock;
            _configProvider = configProvider;
            _mapper = mapper;
            _exceptionHandler = exceptionHandler;
            _eventAggregator = eventAggregator;
            _environment = environment;
        }


        /// <summary>
        /// Loads meters for the clock's current month and year: month 3 gives MetersRequest(3, that
        /// year). If a meter with the same Id is found, AutoMapper copies its data into the
        /// existing view model, so the caller's object is updated in place. If not, the first meter
        /// is mapped into a new view model, which the caller never sees. In both cases the result
        /// is saved as the selected meter. A failed load changes nothing.
        /// </summary>
        private async Task RunMeterInfoUpdate(BasicMeterInfoViewModel result, bool forceUpdate = false)
        {
            var customerMeterWithStatus = await _dataProvider.LoadMeterInfos(new MetersRequest(_clock.Now.Month, _clock.Now.Year), forceUpdate);
            if (customerMeterWithStatus.Success)
            {
                var customerMeter = customerMeterWithStatus.Value.FirstOrDefault(b => b.Id == result.Id);
                if (customerMeter == null)
                {
                    // Falls back to the first loaded meter, so the selection moves to a different
                    // meter when the old one is missing.
                    customerMeter = customerMeterWithStatus.Value.FirstOrDefault();
                    result = _mapper.Map<CustomerMeterWithStatus, BasicMeterInfoViewModel>(customerMeter);
                }
                else
                    result = _mapper.Map<CustomerMeterWithStatus, BasicMeterInfoViewModel>(customerMeter, result);
                await SetSelectedMeter(result);
            }
        }

        public async Task SetSelectedMeter(BasicMeterInfoViewModel item)
        {
            // Stored under the "SelectedNode" key, stamped with the clock time.
            await _persistentCacheProvider.SetItem<BasicMeterInfoViewModel>("SelectedNode", item, _clock.Now);
        }

        public async Task SetAppLaunchInfo()
        {
            var info = new AppLaunchInfo()
            {
                Version = _environment.AppVersion,
            };
            // Records the running app version under AppLaunchInfo.Key.
            await _persistentCacheProvider.SetItem(AppLaunchInfo.Key, info, _clock.Now);
        }

        public async Task<bool> IsFirstLaunchAfterInstall()
        {
            return false;
        }

        public async Task<bool> IsFirstLaunchAfterUpdate()
        {
            return false;
        }

        
        public async Task<LastNotification> GetLastManualEntryNotifications()
        {
            return null;
        }

        public async Task<bool> GetBoolValueByKey(string key, bool def)
        {
            return false;
        }

        public async Task<string> GetStringValueByKey(string key, string def)
        {
            return "";
        }

        public async Task SetBoolValueByKey(string key, bool value)
        {
            
            // The bool is stored as is, not wrapped in SettingsBoolValue, and stamped with
            // DateTime.Now rather than the injected clock.
            await _persistentCacheProvider.SetItem(key, value, DateTime.Now);
        }

        public async Task SetStringValueByKey(string key, string value)
        {
            // String values are wrapped in SettingsStringValue before storage, unlike bools.
            var settingsStringValue = new SettingsStringValue() { value = value };
            await _persistentCacheProvider.SetItem(key, settingsStringValue, DateTime.Now);
        }

        

        public async Task SetLastManualEntryNotifications(LastNotification LastNotification)
        {
            // Saved under the fixed key "LastManualEntryNotification".
            await _persistentCacheProvider.SetItem<LastNotification>("LastManualEntryNotification", LastNotification, _clock.Now);
        }
    }

    public class AppLaunchInfo
    {
        /// <summary>
        /// Storage key used by SetAppLaunchInfo.
        /// </summary>
        public const string Key = "AppLaunchSettings";
        public string Version;
    }

    public class LastNotification
    {
        public DateTime LastTimeNotification;
    }

    public class SettingsBoolValue
    {
        public bool value;
    }

    public class SettingsStringValue
    {
        public string value;
    }
}
