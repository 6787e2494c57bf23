/*
 * Keeps an in-memory list of notification items for display, newest first. Each AddNotify call
 * builds items stamped with local time and inserts them at index 0. Because the list is an
 * ObservableCollection, bound views see each insertion as it happens. LoadMessages only empties
 * the list. Several injected dependencies are stored but not read by any method here.
 */
using AutoMapper;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Messages;
using OperatorApp.Core.Models;
using Operator.Infrastructure;
using Operator.Infrastructure.DataAccess;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace OperatorApp.UI.Services
{
    public class NotifyService
    {
        private readonly IDataProvider _dataProvider;
        private readonly DbStorageProvider _persistentCacheProvider;
        private readonly IConfigProvider _configProvider;
        private readonly IMapper _mapper;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly IMessenger _eventAggregator;
        private readonly IEnvironmentService _environment;
        /// <summary>
        /// Newest item sits at index 0 because every insert goes to the front.
        /// </summary>
        public ObservableCollection<NotifyItem> NotifyList { get; set; }

        public NotifyService(IDataProvider dataProvider,
                              IConfigProvider configProvider,
                              IMapper mapper,
                              IExceptionHandler exceptionHandler,
                              IMessenger eventAggregator,
                              IEnvironmentService environment)
        {
            _dataProvider = dataProvider;
            _configProvider = configProvider;
            _mapper = mapper;
            _exceptionHandler = exceptionHandler;
            _eventAggregator = eventAggregator;
            _environment = environment;
            NotifyList = new ObservableCollection<NotifyItem>();
        }

        /// <summary>
        /// Adds one item per message, all sharing action and title, with NodeId left at its
        /// default. Inserting each at the front reverses the input order: messages ["a", "b"] end
        /// up as [b, a] at the top of the list. An empty array adds nothing.
        /// </summary>
        public void AddNotify(string action, string title, string[] messages)
        {
            
                foreach (var message in messages)
                {
                    var notify = new NotifyItem()
                    {
                        Action = action,
                        Title = title,
                        Message = message,
                        Timestamp = DateTime.Now
                    };
                    NotifyList.Insert(0, notify);
                }
        }

        /// <summary>
        /// Same as the array overload but for a single message, with an optional node id that
        /// defaults to 0.
        /// </summary>
        public void AddNotify(string action, string title, string message, int nodeId = 0)
        {
            var notify = new NotifyItem()
            {
                Action = action,
                Title = title,
                Message = message,
                Timestamp = DateTime.Now,
                NodeId = nodeId
            };
            NotifyList.Insert(0, notify);
        }

        public async Task LoadMessages()
            {
                // Clears all items; nothing is reloaded into the list afterwards.
                NotifyList.Clear();
            }
    }
}
