using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using CommunityToolkit.Mvvm.Messaging;

namespace OperatorApp.Infrastructure.Connectivity
{
    public class RequestService : IRequestService
    {
        private readonly IDataProvider _dataProvider;
        private readonly ITasksDataService _tasksDataService;
        private readonly IMessenger _eventAggregator;
        
        public class MetersIdsMember
        {
            public int meterId;
            //0 - в цикл долны входить так как есть подозрение что кого-то уже удалили
            //1 - тот кого удалили
            public int removeStatus;
        }
        /// <summary>
        /// repeat is true while the timer is running; it is read and written outside lockObject.
        /// </summary>
        bool repeat;
        private object lockObject = new object();
        List<MetersIdsMember> meterIds;
        private int timerInterval;
        // The number of the timer last started and the pass it last ran.
        private int timerNumber;
        private Task loopPass;
        public RequestService(IMessenger eventAggregator, IDataProvider dataProvider, ITasksDataService tasksDataService)
        {
            meterIds = new List<MetersIdsMember>();
            _dataProvider = dataProvider;
            _tasksDataService = tasksDataService;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Only meters whose stored step is RequestSent are resumed after a restart. This list
        /// replaces any in-memory list.
        /// </summary>
        public void Init()
        {
            //Грузим из базы все счётчики которые запрашивают данные.
            var items = _tasksDataService.GetAllMetersReplace();
            lock (lockObject)
            {
                meterIds = items.Where(b => b.ReadDataStep == ReadDataStep.RequestSent).Select(b => new MetersIdsMember()
                {
                    meterId = b.MeterId
                }).ToList();
            }
            //Стартуем на случай незавершённых запросов.
            StartLoop();
        }

        /// <summary>
        /// async void: exceptions thrown here are not observed by the caller. A meter already waiting
        /// in the list is not added again.
        /// </summary>
        public async void StartLoop(int? meterId=null)
        {
            if (meterId != null)
            {
                //добавляем счётчик для запроса в список
                lock (lockObject)
                {
                    if (!meterIds.Any(m => m.meterId == meterId.Value && m.removeStatus == 0))
                        meterIds.Add(new MetersIdsMember()
                        {
                            meterId = meterId.Value
                        });
                }
            }

            // Only one timer is started at a time; later calls just add a meter and rely on the
            // running loop to pick it up.
            if (!repeat)
            {
                repeat = true;
                timerInterval = 5;
                var number = ++timerNumber;
                // The timer period is fixed at 5 seconds when it starts. Setting timerInterval to
                // 20 afterwards does not change that period.
                Microsoft.Maui.Dispatching.DispatcherExtensions.StartTimer(Microsoft.Maui.Controls.Application.Current.Dispatcher, System.TimeSpan.FromSeconds(timerInterval), () =>
                {
                    // A timer that a later start has replaced stops here.
                    if (number != timerNumber)
                        return false;
                    // Loop is started without being awaited; a tick that comes while the last
                    // pass still runs starts no second pass.
                    if (loopPass == null || loopPass.IsCompleted)
                        loopPass = Loop();
                    timerInterval = 20;
                    // Returning false stops the dispatcher timer. repeat is cleared by Loop only
                    // after the list becomes empty, so the timer may fire once more before it
                    // stops.
                    return repeat;
                });
            }
        }

        private async Task Loop()
        {
            List<MetersIdsMember> snapshot;
            lock (lockObject)
            {
                // The list is copied under the lock so that awaits inside the loop never hold the
                // lock and StartLoop can still add meters.
                snapshot = meterIds.ToList();
            }
            foreach (var meter in snapshot)
            {
                //Метод должен вернуть либо данные получения текущих показаний, либо сообщение с ответом об ошибке(таймаут или кривой запрос)
                var status = await _dataProvider.GetRequestCurrentStatus(meter.meterId);
                // A failed call or any other state leaves the meter in place, so it is polled
                // again on the next tick.
                if (status.Success)
                {
                    if (status.Value.ReadCurrentState == ReadDataStep.Success)
                    {
                        //запрос завершен, запрашиваем текущие показания
                        meter.removeStatus = 1;
                        await _tasksDataService.UpdateReadState(meter.meterId, ReadDataStep.Success);
                        _eventAggregator.Send(new FoundCurrentData((meter.meterId, ReadDataStep.Success)));
                    }
                    else if(status.Value.ReadCurrentState == ReadDataStep.NotSuccess)
                    {
                        //сервер ответил об ошибке
                        meter.removeStatus = 1;
                        await _tasksDataService.UpdateReadState(meter.meterId, ReadDataStep.NotSuccess);
                        _eventAggregator.Send(new FoundCurrentData((meter.meterId, ReadDataStep.NotSuccess)));
                    }
                }
            }

            // Removal and the empty check run together under the lock, so a meter added during
            // this pass keeps repeat true.
            lock (lockObject)
            {
                //удаляем те которые получили успех или с ошибкой        
                meterIds.RemoveAll(m => m.removeStatus == 1);                
                //если нечего проверять выходим из цикла
                if (meterIds.Count == 0)
                {
                    repeat = false;
                }
            }
        }

    }
}
