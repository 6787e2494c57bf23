using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using OperatorApp.Core;
using Operator.Infrastructure.Dto;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Models;
using OperatorApp.Core.Interfaces;
using OperatorApp.Resources;
using OperatorApp.Core.Entities;

namespace Operator.Infrastructure.Connectivity;



/// <summary>
/// Сервис синхронизации. Реализует отправку на сервер и загрузку из сервера данных.
/// </summary>
public class SyncService : ISyncService
{
    private readonly ITasksDataService _tasksDataService;
    private readonly IDataProvider _dataProvider;
    private readonly INotificationManager _notificationManager;


    /// <summary>
    /// Указывает на то, если хоть один поток считывает данные с сервера.
    /// </summary>
    private bool IsLoadingTasks = false;

    public SyncService(ITasksDataService tasksDataService, IDataProvider dataProvider, INotificationManager notificationManager)
    {
      _tasksDataService = tasksDataService;
      _dataProvider = dataProvider;
      _notificationManager = notificationManager;
    }

    /// <summary>
    /// Проверяет наличие записей для отправки, отправляет их на сервер, загружает свежие задания
    /// </summary>
    /// <returns></returns>
    public async Task<ConnectionResult> Syncronize()
    {
      ConnectionResult result = null;
      try
      {
        IsLoadingTasks = true;
        //1. Проверяем наличие записей с показаниями для отправки на сервер. Если есть, формируем DTO  и отправляем
        (int sendValue, string error, ConnectionResult connectionResult) = await SendToServer(null);
        // A zero result means every pending record and photo went through (or nothing was
        // pending), so only then are tasks reloaded, because the reload clears and rewrites the
        // local store.
        if (sendValue == 0)
        {
          //2. Получаем задания с сервера и перезаписываем локальную базу данных. Предварительно обработав и сохранив в локальной базе уведомления из этих заданий             
          result = await LoadTasksFromServer();
          return result;
        }
        // On a send failure no reload happens; the caller gets the send's connection result.
        result = connectionResult;
        if (sendValue == -1)
          _notificationManager.ScheduleNotification(MainResourceFile.ErrorOnServer, error + " " + MainResourceFile.ErrorAddMessage);
      }
      finally
      {
        IsLoadingTasks = false;
      }
      return result;
    }

    /// <summary>
    /// Отправляет на сервер информацию о монтаже (а также замене) прибора учета
    /// </summary>
    /// <param name="dbMeterMount">Запись о монтаже, которую надо отправить на сервер</param>
    /// <returns></returns>
    public async Task<ConnectionResult> SendMountDetail(DbMeterReplace dbMeterMount)
    {
      var (sendValue, error, connectionResult) = await SendToServer(dbMeterMount);
      if (sendValue == -1)
        _notificationManager.ScheduleNotification(MainResourceFile.ErrorOnServer, error + " " + MainResourceFile.ErrorAddMessage);

      return connectionResult;
    }


    /// <summary>
    /// With onlyNotify set, only the server alerts are processed; local tasks are not rewritten and
    /// no receipt is confirmed.
    /// </summary>
    public async Task<ConnectionResult> LoadTasksFromServer(bool onlyNotify = false)
    {
      try
      {
        OperatorDto operatorDto = new OperatorDto();

        ServerDataAccessResult<IEnumerable<TaskDto>> resultTasks = await _dataProvider.LoadTrackTasks();
        if (resultTasks.Success)
        {
          operatorDto.Tasks = resultTasks.Value.ToList(); //IList<TaskDto>
          // Alerts are handled before the save, so they are shown even when onlyNotify skips the
          // rewrite.
          await processNotify(operatorDto);
          if (!onlyNotify)
          {
            await _tasksDataService.SaveDtoExists(operatorDto); //очищаем старую и сохраняем новую 

            // This yields one sequence of meter ids per task detail; it is flattened below before
            // posting. For 2 details with 3 and 1 meters it posts 4 ids.
            var meterIds = operatorDto.Tasks
                .SelectMany(task => task.TaskDetails,
                   (taskVal, childVal) => childVal.Meters.Select(m => m.Id));

            // The check is on the detail groups, so a detail with no meters still counts as
            // non-empty and triggers the confirmation post.
            if (!meterIds.IsNullOrEmpty())
            {
              ServerDataAccessResult<JsonOperationResult> confirmResult
                  = await _dataProvider.PostConfirmReceiveData(meterIds.SelectMany(ids => ids, (_, meterId) => meterId).ToList()); //отсылаем на сервер подтверждение о получении для данных задач                                       

              // When a confirmation is sent, its connection result replaces the load result.
              return confirmResult.ConnectionResult;
            }
          }
        }
        return resultTasks.ConnectionResult;
      }
      catch (Exception ex)
      {
        // Any exception becomes a GeneralFailure status carrying only the message, so callers never
        // see it thrown.
        return new ConnectionResult { Status = OperatorApp.Core.Enums.ConnectionStatus.GeneralFailure, Message = ex.Message };
      }
    }

    /// <summary>
    /// Отсылает на сервер записи. В случае успеха - обновляет локальную базу
    /// </summary>
    /// <returns></returns>
    public async Task<(int, string, ConnectionResult)> SendToServer(DbMeterBase meterToSend)
    {
      int resultValue = 0;
      string error = string.Empty;
      bool needSave = false;

      ConnectionResult result = null;

      var metersToSend = meterToSend != null ? new List<DbMeterBase> { meterToSend } : _tasksDataService.GetDbMetersToSend();

      foreach (var meter in metersToSend)
      {
        ServerDataAccessResult<JsonOperationResult> sendResult = null;

        if (meter is DbMeter)
        {
          MeterSendDto meterDto = new MeterSendDto((DbMeter)meter);

          sendResult = await _dataProvider.PostMeterData(meterDto);
        }
        else if (meter is DbMeterReplace)
        {
          MeterMountSendDto meterDto = new MeterMountSendDto((DbMeterReplace)meter);
          sendResult = await _dataProvider.PostMeterMountData(meterDto);
        }

        result = sendResult?.ConnectionResult;
        // A record counts as accepted only on transport success with a server Result of 0;
        // anything else stops the whole batch at once, and the flags of the records and photos
        // already sent are saved below.
        if (sendResult is { Success: true, Value.Result: 0 })
        {
          meter.Sended = true;
          needSave = true;
        }
        else
        {
          resultValue = -1;
          error = sendResult?.Value?.Error;
          break;
        }

        // Photos are sent only after their record was accepted. A failed photo does not stop the
        // loop, so later photos still go and -1 is reported at the end.
        var photosData = _tasksDataService.LoadPhotosToSend(meter);
        foreach (var photo in photosData)
        {
          if (!photo.Sended)
          {
            MeterSendPhoto photoDto = new MeterSendPhoto
            {
              TaskDetailId = meter.MeterId,
              FileName = photo.MeterPhotoPath,
              Document = new FileStream(photo.MeterPhotoPath, FileMode.Open, FileAccess.Read),
              Comment = photo.Comment
            };

            var res = await _dataProvider.PostMeterPhoto(photoDto);
            photoDto.Document.Dispose();

            if (res is { Success: true, Value.Result: 0 })
            {
              // A photo result replaces the record result only when that was null.
              if (result == null)
              {
                result = res.ConnectionResult;
              }
              photo.Sended = true;
              needSave = true;
            }
            else
            {
              result = res.ConnectionResult;
              resultValue = -1;
              error = res.Value?.Error;
            }
          }
        }
      }
      // Flags are saved once, after the loop. After five minutes the alerts are fetched again in
      // notify-only mode.
      if (needSave)
      {
        await _tasksDataService.SaveChangesAsync();

        Application.Current.Dispatcher.DispatchDelayed(TimeSpan.FromMinutes(5), async () => await LoadTasksFromServer(true));
      }
      return (resultValue, error, result);
    }

    /// <summary>
    /// Обработка уведомлений. Пробразует уведомления с сервера в формат, понятный системе и вызывает показ уведомления
    /// </summary>
    /// <param name="operatorDto"></param>
    /// <returns></returns>
    private async Task processNotify(OperatorDto operatorDto)
    {
      foreach (var t in operatorDto.Tasks)
      {
        if (t.TaskType > 0)
        {
          foreach (var detailItem in t.TaskDetails)
          {

            foreach (var meter in detailItem.Meters)
            {
              // State 99 marks a meter that carries an alert; after showing it, state 100 is
              // posted for that meter.
              if (meter.State == 99)
              {
                _notificationManager.ScheduleNotification(meter.Name, meter.ErrorMessage);

                await _dataProvider.PostDetailState(new MeterStatusSendDto { Id = meter.Id, MeterStatus = 100 });
              }
            }

          }
        }
      }
    }

    /// <summary>
    /// Разрешена ли автоматическая передача данных на сервер
    /// </summary>
    /// <returns></returns>
    public async Task<bool> IsAllowAutoSync()
    {
      return await _tasksDataService.GetParam<bool>("AutoSync");
    }


    /// <summary>
    /// True when any meter is completed or passed but not yet sent; objects are loaded from the
    /// store when a task has none.
    /// </summary>
    public async Task<bool> IsNeedToSync()
    {
      var tasks = await _tasksDataService.GetTasks();
      foreach (var t in tasks)
      {
        // The cast throws if GetObjects returns something other than a List of TrackPoint.
        t.Objects ??= (List<TrackPoint>)_tasksDataService.GetObjects(t);
        foreach (var tp in t.Objects)
        {
          // Meters that are null count as nothing to send.
          if (tp.Meters?.Any(m => !m.Sended && (m.Completed || m.Passed)) ?? false)
            return true;
        }
      }

      return false;
    }
}
