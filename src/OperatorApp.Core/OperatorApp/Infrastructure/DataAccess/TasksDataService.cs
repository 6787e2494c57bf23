/*
 * Stores and reads an operator's field work in an EF Core context: tasks, points, regular and
 * replacement meters, readings, properties, photos and key/value parameters. Many read methods
 * first load whole related tables into the context, so navigations reached from the entities are
 * already filled when the Track models are built. Update methods change tracked entities and
 * depend on a later SaveChanges or SaveChangesAsync, while SaveParam, SetItem and the save methods
 * commit at once. The Current properties hold the selection shared between callers, and UpdateTask
 * reads CurrentTask.
 */
using CommunityToolkit.Mvvm.Messaging;
using Serilog;
using Microsoft.EntityFrameworkCore;
using Operator.Infrastructure.Models.Enums;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Entities;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.Core;
using OperatorApp.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace OperatorApp.Infrastructure.DataAccess;

public class TasksDataService : ITasksDataService
{
    #region fields
    private readonly IMessenger _eventAggregator;
    /// <summary>
    /// One context serves every method, so entities loaded or changed by one call stay tracked and
    /// are visible to the next, and any commit also writes changes left pending by earlier calls.
    /// </summary>
    private readonly OperatorDbContext _operatorDb;
    private readonly JsonSerializerSettings _serializerSettings;
    #endregion

    #region ctor
    public TasksDataService(OperatorDbContext operatorDb)
    {
        _operatorDb = operatorDb;
    }
    #endregion

    #region methods
    public TrackOperator? Operator { get; set; }

    /// <summary>
    /// Reads the embedded JSON resource into Operator; if deserialization throws, the exception is
    /// caught and Operator keeps whatever value it had before.
    /// </summary>
    public void LoadOperatorFromResource()
    {
        using Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("OperatorApp.Data.TrackManData.json");
        using StreamReader reader = new StreamReader(stream);
        string result = reader.ReadToEnd();
        try
        {
            Operator = JsonConvert.DeserializeObject<TrackOperator>(result);
        }
        catch (Exception e)
        {
            string ex = e.Message;
        }
    }
    /// <summary>
    /// True when there are neither tasks nor operator rows, or when every meter is already sent;
    /// for example, tasks present with all meters Sended gives true.
    /// </summary>
    public bool IsTasksEmpty()
    {
        return (_operatorDb.Tasks.IsNullOrEmpty() && _operatorDb.TrackMans.IsNullOrEmpty()) || !ExistsNoSended();
    }

    public bool ExistsNoSended()
    {
        // True as soon as one meter has Sended false; an empty Meters table gives false.
        return _operatorDb.Meters.Where(_ => !_.Sended).Count() > 0;
    }

    public async Task<List<TrackTask>> GetTasks()
    {
        // These loads pull the related tables into the context first, so each TrackTask built
        // below finds its points, meters, properties and values in memory.
        await _operatorDb.Points.LoadAsync(); ;
        await _operatorDb.Meters.LoadAsync(); ;
        await _operatorDb.ReplaceMeters.LoadAsync(); ;
        await _operatorDb.Properties.LoadAsync(); ;
        await _operatorDb.TrackValues.LoadAsync(); ;
        await _operatorDb.ReplaceValues.LoadAsync(); ;

        // Sorting by TaskId runs in memory after the list is fetched.
        return (await _operatorDb.Tasks.Select(dbTask => new TrackTask(dbTask)
        {
        }).ToListAsync()).OrderBy(t => t.TaskId).ToList();
    }

    public IList<TrackPoint> GetObjects(TrackTask task)
    {
        // Builds lightweight points carrying only ObjectId and Name, without meters, unlike
        // GetObjectsWithMeters.
        return _operatorDb.Points.Where(point => point.Task.TaskId == task.TaskId)
            .Select(treeDbObject => new TrackPoint()
            {
                ObjectId = treeDbObject.ObjectId,
                Name = treeDbObject.Name
            }).ToList();
    }
    public IList<TrackPoint> GetObjectsWithMeters(TrackTask task)
    {
        // Same preloading as GetTasks, so the TrackPoint constructor can read each point's meters
        // and values from the tracked entities.
        _operatorDb.Points.Load();
        _operatorDb.Meters.Load();
        _operatorDb.ReplaceMeters.Load();
        _operatorDb.TrackValues.Load();
        _operatorDb.Properties.Load();
        _operatorDb.ReplaceValues.Load();

        return _operatorDb.Points.Where(t => t.Task.TaskId == task.TaskId)
              .Select(dbPoint => new TrackPoint(dbPoint,task))
              .ToList();
    }

    public IList<DbMeterBase> GetDbMetersToSend()
    {
        _operatorDb.Points.Load();
        _operatorDb.Meters.Load();
        _operatorDb.ReplaceMeters.Load();
        _operatorDb.TrackValues.Load();
        _operatorDb.Properties.Load();
        _operatorDb.ReplaceValues.Load();

        IList<DbMeterBase> metersSend = new List<DbMeterBase>();

        // Walks every task's objects; GetValues tasks contribute regular meters, every other task
        // type contributes replacement meters. A meter qualifies when it is Completed or Passed
        // and not yet Sended, so Passed true, Completed false, Sended false is added.
        _operatorDb.Tasks.ForEach(t =>
        {
            t.Objects?.ForEach(o =>
            {
                if (t.TypeOfTask == (int)TaskType.GetValues)
                {
                    if (o.Meters != null)
                        foreach (DbMeter? m in o.Meters)
                            if (m.Completed || m.Passed)
                                if (!m.Sended)
                                    metersSend.Add(m);
                }
                else
                {
                    if (o.MetersReplace != null)
                        foreach (DbMeterReplace? meterReplace in o.MetersReplace)
                            if (meterReplace.Completed || meterReplace.Passed)
                                if (!meterReplace.Sended)
                                    metersSend.Add(meterReplace);
                }
            });
        });
        return metersSend;
    }

    public IList<TrackMeterBase> GetMeters(TrackPoint parent)
    {
        // Matches meters to the point by ObjectId, then fills each meter's CommonProp properties
        // by DbMeterId, one query per meter.
        var list = _operatorDb.Meters.Where(meter => meter.Point.ObjectId == parent.ObjectId)
            .Select(meter => (TrackMeterBase)new TrackMeter(meter))
            .ToList();
        list.ForEach(m =>
        {
            TrackMeter? trackMeter = (TrackMeter)m;
            trackMeter.Properties = _operatorDb.Properties.Where(p => p.PropertyType == DbPropertyType.CommonProp && p.ParentId == m.DbMeterId)
                .Select(p => new TrackProperty(p)).ToList();
        });
        return list;
    }
    public IList<DbMeterReplace> GetAllMetersReplace()
    {
        return _operatorDb.ReplaceMeters.ToList();
    }
    public IList<TrackMeterReplace> GetReplaceMeters(DbPoint parent)
    {
        // Replacement meters are matched by the point's database Id, not by ObjectId as in
        // GetMeters.
        var list = _operatorDb.ReplaceMeters.Where(meter => meter.Point.Id == parent.Id)
            .Select(meter => new TrackMeterReplace(meter)).ToList();
        list.ForEach(m =>
        {
        });
        return list;
    }

    public ICollection<CommonProperty> GetProperties(TrackMeter meter)
    {
        // Properties are matched on ParentId against the meter's MeterId, and IsTelNumber is true
        // for any name containing the substring, such as "Телефон мастера".
        return _operatorDb.Properties
            .Where(p => p.ParentId == meter.MeterId)
            .AsEnumerable() // SQLite's lower() leaves Cyrillic as it is: "Телефон" is lowered here
            .Select(dbProp => new CommonProperty()
            {
                PropName = dbProp.PropertyName,
                PropValue = dbProp.PropertyValue,
                IsTelNumber = dbProp.PropertyName.ToLower().Contains("телеф"),
            }).ToList();
    }

    public async Task<DbMeterBase?> GetDbMeter(TrackMeterBase meterBase)
    {
        // Properties are loaded so that the meter returned below already has its properties
        // tracked.
        _operatorDb.Properties.Load();
        // A TrackMeter is matched on DbMeterId, a TrackMeterReplace on DbMeterReplaceId against
        // its DbMeterId; any other subtype gives null.
        if (meterBase is TrackMeter meter)
        {
            return await _operatorDb.Meters.FirstOrDefaultAsync(m => m.DbMeterId == meter.DbMeterId);
        }
        if (meterBase is TrackMeterReplace meterReplace)
        {
            return await _operatorDb.ReplaceMeters.FirstOrDefaultAsync(m => m.DbMeterReplaceId == meterReplace.DbMeterId);
        }

        return null;
    }

    public async Task SaveDtoToDb(OperatorDto @operator)
    {
        // Adds an operator row with only id and name, then commits synchronously.
        await _operatorDb.AddAsync(new DbMan { ManId = @operator.ID_ServiceUser, Name = @operator.Name });
        _operatorDb.SaveChanges();
    }
    public async Task SaveDtoExists(OperatorDto @operator)
    {
        try
        {
            // отбираем только завершённые задания, т.к. только в них возможно будут указаны,
            // установленные или снятые ПУ
            var tasksCollect = @operator.Tasks.Where(tdto => tdto.TaskDetails.Any(td => td.Meters.Any(m => m.ResultState != 99)));
            await _operatorDb.Tasks.LoadAsync(); ;
            // Tasks kept only locally are removed, DTO tasks not yet stored are added, and tasks
            // on both sides stay as they are; with stored {1, 2} and filtered DTOs {2, 3}, task 1
            // is removed and 3 is added.
            var tasksToRemove = (from task in _operatorDb.Tasks.ToList()
                                 where !tasksCollect.Any(tdto => tdto.Id == task.TaskId)
                                 select task).ToList();

            var tasksToAdd = (from tdto in tasksCollect
                                      where !_operatorDb.Tasks.ToList().Any(task => task.TaskId == tdto.Id)
                                      select tdto).ToList();
            _operatorDb.Tasks.RemoveRange(tasksToRemove);
            try
            {
                // New tasks are added in ascending Id order.
                tasksToAdd.OrderBy(t => t.Id).ForEach(t =>
                {
                    _operatorDb.Tasks.Add(new DbTask(t));
                });
            }
            catch (Exception ex)
            {
                string m = ex.Message;
                throw;
            }
            // SaveParam commits on the same context, so this call already writes the task removals
            // and additions together with the sync time.
            await SaveParam("SynchronizeTime", DateTime.Now);
            await _operatorDb.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            string msg = ex.Message;
            throw;
        }
    }
    public void SaveToDb(TrackOperator @operator)
    {
        // Copies the operator and only the scalar fields of each task; points and meters are not
        // copied here.
        _operatorDb.Add(new DbMan
        {
            ManId = @operator.OperatorId,
            Name = @operator.Name,
            Tasks = @operator.Tasks.Select(t => new DbTask
            {
                TaskId = t.TaskId,
                TaskName = t.TaskName,
                TaskBegin = t.TaskBegin,
                TaskEnd = t.TaskEnd,
                TaskBeginFact = t.TaskBeginFact,
                TaskEndFact = t.TaskEndFact,
            }).ToList()
        });
        @operator.Tasks.ForEach(t =>
        {
        });
        _operatorDb.SaveChanges();
    }

    public async Task SaveValuesToDb(ICollection<MeterDto> values, int dataType)
    {
        try
        {
            // Each MeterDto is matched to a stored meter by MeterId, and one DbTrackValue row is
            // added per value of each parameter, so two parameters with three values each give six
            // rows.
            values.ForEach(m => 
            {
                var meter = _operatorDb.Meters.FirstOrDefault(meters => meters.MeterId == m.Id);
                m.Values.ForEach(paramVal =>
                {
                    paramVal.Values.ForEach(val =>
                    {
                        _operatorDb.TrackValues.Add(
                              new DbTrackValue(meter, paramVal, val));
                    });
                });
            });
            await _operatorDb.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            var msg = ex.Message;
            throw;
        }
    }

    public async Task UpdateDbMeter(TrackMeterBase meterBase)
    {
        _operatorDb.Properties.Load();
        // Only the tracked entity is changed here; nothing reaches the database until SaveChanges
        // or SaveChangesAsync is called.
        if (meterBase is TrackMeter meter)
        {
            DbMeter? dbMeter = _operatorDb.Meters.FirstOrDefault(m => m.DbMeterId == meter.DbMeterId);
            dbMeter?.UpdateMeter(meter);
        }
        else
        {
            if (meterBase is TrackMeterReplace meterReplace)
            {
                DbMeterReplace? dbMeterReplace = _operatorDb.ReplaceMeters.FirstOrDefault(m => m.DbMeterReplaceId == meterReplace.DbMeterId);
                dbMeterReplace?.UpdateMeter(meterReplace);
            }
        }
    }

    /// <summary>
    /// Changes the tracked replacement entity only; a caller must save afterwards, and no match
    /// leaves everything unchanged.
    /// </summary>
    public void UpdateDbMeterRemove(TrackMeterReplace meter)
    {
        var dbMeter = _operatorDb.ReplaceMeters.FirstOrDefault(m => m.DbMeterReplaceId == meter.DbMeterId);
        dbMeter?.UpdateMeterRemove(meter);
    }
    /// <summary>
    /// Like UpdateDbMeterRemove, this only changes the tracked entity and needs a later save.
    /// </summary>
    public async Task UpdateDbMeterInstall(TrackMeterReplace meter)
    {
        var dbMeter = await _operatorDb.ReplaceMeters.FirstOrDefaultAsync(m => m.DbMeterReplaceId == meter.DbMeterId);
        dbMeter?.UpdateMeterInstall(meter);
    }
    /// <summary>
    /// Changes only the tracked entity, unlike the overload taking ids, which saves at once.
    /// </summary>
    public void UpdateReadState(TrackMeterReplace meter)
    {
        var dbMeter = _operatorDb.ReplaceMeters.FirstOrDefault(m => m.DbMeterReplaceId == meter.DbMeterId);
        dbMeter?.UpdateReadState(meter);
    }
    /// <summary>
    /// Upserts by key with the value stored as JSON, then commits, which also writes any other
    /// changes pending on the context.
    /// </summary>
    public async Task SaveParam<T>(string key, T param)
    {
        var dbParameter = _operatorDb.Parameters.FirstOrDefault(dbParam => dbParam.ParamKey.Equals(key));
        if (dbParameter is not null)
        {
            dbParameter.ParamValue = JsonConvert.SerializeObject(param);
        }
        else
        {
            _operatorDb.Parameters.Add(new DbParameter()
            {
                ParamKey = key,
                ParamValue = JsonConvert.SerializeObject(param),
            });
        }
        await _operatorDb.SaveChangesAsync();
    }
    public async Task UpdateTask()
    {
        // Copies the progress counters of CurrentTask onto the stored task of the same id and
        // saves.
        DbTask? dbTask = await _operatorDb.Tasks.FirstOrDefaultAsync(t => t.TaskId.Equals(CurrentTask.TaskId));
        dbTask.PassedCount = CurrentTask.PassedCount;
        dbTask.CompletedCount = CurrentTask.CompletedCount;
        await _operatorDb.SaveChangesAsync();
    }

    public void Migrate()
    {
        // Applies pending EF Core migrations, creating or upgrading the schema.
        _operatorDb.Database.Migrate();
    }
    public async Task Clear()
    {
        // Deletion runs in batches, each committed before the next, so a failure partway leaves
        // earlier batches deleted; the exception is caught and not rethrown.
        try
        {
            _operatorDb.Model.GetEntityTypes();
            _operatorDb.Photos.RemoveRange(_operatorDb.Photos);
            await _operatorDb.SaveChangesAsync();
            _operatorDb.Properties.RemoveRange(_operatorDb.Properties);
            await _operatorDb.SaveChangesAsync();
            _operatorDb.TrackValues.RemoveRange(_operatorDb.TrackValues);
            await _operatorDb.SaveChangesAsync();
            _operatorDb.Meters.RemoveRange(_operatorDb.Meters);
            await _operatorDb.SaveChangesAsync();
            _operatorDb.ReplaceValues.RemoveRange(_operatorDb.ReplaceValues);
            _operatorDb.ReplaceMeters.RemoveRange(_operatorDb.ReplaceMeters);
            _operatorDb.Points.RemoveRange(_operatorDb.Points);
            _operatorDb.Tasks.RemoveRange(_operatorDb.Tasks);
            _operatorDb.TrackMans.RemoveRange(_operatorDb.TrackMans);
            await _operatorDb.SaveChangesAsync();
        }
        catch (Exception ex)
        {
            string s = ex.Message;
        }
    }

    /// <summary>
    /// Selection shared between callers; UpdateTask reads CurrentTask, and UpdateReadState with ids
    /// reads CurrentMeterReplace.
    /// </summary>
    public TrackPoint CurrentObject { get; set; }
    public TrackMeter CurrentMeter { get; set; }
    public TrackMeterReplace CurrentMeterReplace { get; set; }
    public TrackTask CurrentTask { get; set; }

    public async Task<T?> GetParam<T>(string key)
    {
        var dbParameter = await _operatorDb.Parameters.FirstOrDefaultAsync(dbParam => dbParam.ParamKey.Equals(key));
        // A missing key gives default(T); for example GetParam<DateTime>("SynchronizeTime") before
        // any sync returns DateTime.MinValue.
        return dbParameter is not null ? JsonConvert.DeserializeObject<T>(dbParameter.ParamValue) : default(T);
    }

    /// <summary>
    /// True when no meter at the point is still neither completed nor passed, so a point with no
    /// meters also counts as complete.
    /// </summary>
    public bool isObjectComplete(TrackPoint trackObject)
    {
        return !_operatorDb.Meters.Any(m => m.Point.ObjectId == trackObject.ObjectId &&
                                            !(m.Completed || m.Passed));
    }

    /// <summary>
    /// A task with MetersCount 0 and PassedCount 0 also counts as complete.
    /// </summary>
    public bool isTaskComplete(TrackTask trackTask)
    {
        // PassedCount counts every meter that is passed or completed, so a task whose meters are
        // all passed, completed or a mix of both is complete.
        return trackTask.PassedCount == trackTask.MetersCount;
    }
    /// <summary>
    /// The photo is only added to the context and starts unsent; it is written at the next save.
    /// </summary>
    public void AddMeterPhoto(int dbMeterId, string pathphoto, string comment)
    {
        _operatorDb.Photos.Add(new DbMeterPhoto
        {
            MeterId = dbMeterId,
            MeterPhotoPath = pathphoto,
            Sended = false,
            Comment = comment
        });
    }

    public void RemoveMeterPhoto(TrackMeter meter, string pathphoto)
    {
        // Matches on both meter id and exact path, and saves even when no photo matched.
        DbMeterPhoto? photo = _operatorDb.Photos.FirstOrDefault(p => p.MeterId == meter.DbMeterId && p.MeterPhotoPath == pathphoto);
        if (photo != null) _operatorDb.Photos.Remove(photo);
        _operatorDb.SaveChanges();
    }

    public async Task<IList<string>> LoadPhotos(int dbMeterId)
    {
        // Returns only the stored paths, not the photo entities.
        return await _operatorDb.Photos.Where(p => p.MeterId == dbMeterId).Select(p => p.MeterPhotoPath).ToListAsync();
    }
    public IList<DbMeterPhoto> LoadPhotosToSend(DbMeterBase meterBase) 
    {
        // Unsent photos of a regular meter come by its DbMeterId; for a replacement, photos of the
        // removed meter come first, then those of the installed one. Other subtypes give null.
        if (meterBase is DbMeter meter)
            return _operatorDb.Photos.Where(p => p.MeterId == meter.DbMeterId && p.Sended == false).ToList();
        else if (meterBase is DbMeterReplace meterReplace)
        {
            List<DbMeterPhoto> photos = _operatorDb.Photos.Where(p => p.MeterId == meterReplace.MeterRemove.DbMeterId && p.Sended == false).ToList();
            List<DbMeterPhoto> installPhotos = _operatorDb.Photos.Where(p => p.MeterId == meterReplace.MeterInstall.DbMeterId && p.Sended == false).ToList();
            photos.AddRange(installPhotos);
            return photos;

        }
        return null;
    }

    public void SaveChanges()
    {
        _operatorDb.SaveChanges();
    }

    public async Task SaveChangesAsync()
    {
        await _operatorDb.SaveChangesAsync();
    }
    #endregion

    public async Task<bool> SetItem<T>(object parameters, T item, DateTimeOffset timestamp)
    {
        // A string argument is used as the key directly; any other object is serialized to JSON to
        // form the key.
        string key = parameters as string ?? JsonConvert.SerializeObject(parameters, this._serializerSettings);
        string value = JsonConvert.SerializeObject(item, this._serializerSettings);
        // Upserts exactly like SaveParam but with the serializer settings field, then commits and
        // returns true.
        var dbParameter = await _operatorDb.Parameters.Where(_ => _.ParamKey == key).FirstOrDefaultAsync();
        if (dbParameter != null)
        {
            dbParameter.ParamValue = value;
        }
        else
        {
            dbParameter = new DbParameter() { ParamKey = key, ParamValue = value };
            await _operatorDb.AddAsync(dbParameter);
        }
        await _operatorDb.SaveChangesAsync();
        return true;
    }

    /// <summary>
    /// The in-memory current replacement is updated when it is that meter, even if no database row
    /// matches meterId. This lookup uses MeterId, not DbMeterReplaceId.
    /// </summary>
    public async Task UpdateReadState(int meterId, int readState)
    {
        // Updates the in-memory replacement first, then the stored row found by MeterId, and
        // commits at once.
        if (CurrentMeterReplace != null && CurrentMeterReplace.MeterId == meterId) CurrentMeterReplace.ReadDataStep = readState;
        var dbMeter = await _operatorDb.ReplaceMeters.FirstOrDefaultAsync(m => m.MeterId == meterId);
        dbMeter?.ReadDataStep = readState;
        await _operatorDb.SaveChangesAsync();
    }
}
