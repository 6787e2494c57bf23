/*
 * Tests the app's local storage core; each test builds its own service provider with
 * CoreServices.Create, either on a fresh temporary database file or with no path, and asserts
 * through the resolved services. The profile, task and stored-item tests write, then read back
 * through the same or a second provider. The failure tests open a second SQLite connection and
 * hold an immediate transaction on the file, so the core's writes wait for the lock, give up after
 * the one-second timeout and must report or survive that. The Task helper builds the one-point
 * task that the task tests save.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Operator.Infrastructure.Infrastructure;
using Operator.Infrastructure.Interfaces;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Interfaces;
using OperatorApp.Infrastructure.DataAccess;

namespace OperatorApp.Tests;

public class StorageTests
{
    [Fact]
    public async Task SavedProfileIsReadBackAfterRestart()
    {
        // A file name made unique by a new Guid keeps tests from sharing a database, and a second
        // provider can open the same file.
        var db = Path.Combine(Path.GetTempPath(), $"operator-test-{Guid.NewGuid():N}.db");
        // The first provider is disposed before the second is created, so the profile can only
        // come back through the file.
        using (var first = CoreServices.Create(db))
            await first.GetRequiredService<IUserProfileService>().SaveProfile(new UserProfile { Login = "operator1", Password = "pass1", ServerUrl = "http://127.0.0.1:5080" });

        using var second = CoreServices.Create(db);
        var profile = await second.GetRequiredService<IUserProfileService>().GetProfile();
        Assert.Equal("operator1", profile.Login);
        // The saved profile never sets Initialized, so the true read here comes from the service.
        Assert.True(profile.Initialized);
    }

    [Fact]
    public async Task AnotherAccountClearsStoredItemsButKeepsIgnoreSsl()
    {
        using var services = CoreServices.Create();
        var storage = services.GetRequiredService<DbStorageProvider>();
        var profiles = services.GetRequiredService<IUserProfileService>();
        await profiles.SaveProfile(new UserProfile { Login = "a", ServerUrl = "http://127.0.0.1:5080" });
        // The key is spelled "IgnoreSSl" exactly as the test expects to find it kept.
        await storage.SetItem("IgnoreSSl", true, DateTimeOffset.Now);
        await storage.SetItem("SelectedNode", 42, DateTimeOffset.Now);

        // Saving the same login again must leave stored items in place.
        await profiles.SaveProfile(new UserProfile { Login = "a", ServerUrl = "http://127.0.0.1:5080" });
        Assert.Equal(42, await storage.GetParam<int>("SelectedNode"));

        // A different login clears SelectedNode, so reading it as int gives the default 0, while
        // IgnoreSSl stays true and "userProfile" now holds login "b".
        await profiles.SaveProfile(new UserProfile { Login = "b", ServerUrl = "http://127.0.0.1:5080" });
        Assert.Equal(0, await storage.GetParam<int>("SelectedNode"));
        Assert.True(await storage.GetParam<bool>("IgnoreSSl"));
        Assert.Equal("b", (await storage.GetParam<UserProfile>("userProfile")).Login);
    }

    [Fact]
    public async Task SavedTasksComeBackAsTasksPointsAndMeters()
    {
        using var services = CoreServices.Create();
        var data = services.GetRequiredService<ITasksDataService>();
        await data.SaveDtoExists(new OperatorDto { Tasks = new List<TaskDto> { Task(1, 10, 100, 101) } });

        var task = Assert.Single(await data.GetTasks());
        Assert.Equal("Task 1", task.TaskName);
        // Order() is applied because the test checks which meters come back, not their sequence.
        Assert.Equal(new[] { 100, 101 }, task.Objects.Single().Meters.Select(m => m.MeterId).Order());
        var point = Assert.Single(data.GetObjects(task));
        Assert.Equal("Point 10", point.Name);
        Assert.Equal(new[] { 100, 101 }, data.GetMeters(point).Select(m => m.MeterId).Order());
    }

    /// <summary>The core on a database file that gives up after a second when another connection holds the write lock.</summary>
    private static ServiceProvider WithShortBusyWait(string db) => CoreServices.Create(db, s =>
        s.AddSingleton(new DbContextOptionsBuilder<OperatorDbContext>().UseSqlite($"Filename={db};Default Timeout=1").Options));

    /// <summary>
    /// deferred: false starts an immediate transaction, which takes the write lock at once; other
    /// connections then wait, and with Default Timeout=1 they fail after about a second. The caller
    /// ends the lock by disposing the transaction.
    /// </summary>
    private static SqliteTransaction WriteLock(string db)
    {
        var connection = new SqliteConnection($"Filename={db}");
        connection.Open();
        return connection.BeginTransaction(deferred: false);
    }

    [Fact]
    public async Task TasksAndReadingsThatCannotBeWrittenReportTheFailure()
    {
        var db = Path.Combine(Path.GetTempPath(), $"operator-test-{Guid.NewGuid():N}.db");
        using var services = WithShortBusyWait(db);
        var data = services.GetRequiredService<ITasksDataService>();
        await data.SaveDtoExists(new OperatorDto { Tasks = new List<TaskDto> { Task(1, 10, 100) } });

        using (WriteLock(db))
        {
            // Saving a second task while the lock is held must throw rather than return as if it
            // had saved.
            await Assert.ThrowsAnyAsync<Exception>(() => data.SaveDtoExists(new OperatorDto { Tasks = new List<TaskDto> { Task(2, 20, 200) } }));
            // The cast to TasksDataService reaches SaveValuesToDb, which must also throw under the
            // lock.
            await Assert.ThrowsAnyAsync<Exception>(() => ((TasksDataService)data).SaveValuesToDb(Task(1, 10, 100).TaskDetails[0].Meters, 0));
        }
    }

    [Fact]
    public async Task CachePersisterGoesOnAfterAWriteFails()
    {
        var db = Path.Combine(Path.GetTempPath(), $"operator-test-{Guid.NewGuid():N}.db");
        using var services = WithShortBusyWait(db);
        var storage = services.GetRequiredService<DbStorageProvider>();
        using var persister = new CachePersister(storage);

        using (WriteLock(db))
        {
            persister.Enqueue("first", DateTimeOffset.Now, 1);
            // Three seconds outlast the one-second busy timeout, so the write of "first" fails
            // while the lock is still held.
            Thread.Sleep(3000);
        }
        persister.Enqueue("second", DateTimeOffset.Now, 2);
        // Finish is called before the read so the test waits for "second" to be written; reading 2
        // shows the persister kept working after the failed write.
        persister.Finish();
        Assert.Equal(2, await storage.GetParam<int>("second"));
    }

    [Fact]
    public void AnExceptionHandedOnIsRethrownWithTheStackTraceItWasCaughtWith()
    {
        Exception caught = null;
        // The exception is thrown and caught for real, so its stack trace names ThrowFromHere
        // before it is handed on.
        try { ThrowFromHere(); } catch (Exception e) { caught = e; }

        var logged = new LoggedEvents();
        var logger = new OperatorApp.Infrastructure.Infrastructure.LoggerProxyForSerilog(new Serilog.LoggerConfiguration().WriteTo.Sink(logged).CreateLogger());
        var thrown = Assert.Throws<InvalidOperationException>(() => new GenericExceptionHandler(logger).HandleAndThrow(caught));
        Assert.Contains(nameof(ThrowFromHere), thrown.StackTrace);
        // Exactly one event is logged, and it carries the same exception instance that was caught.
        Assert.Same(caught, Assert.Single(logged).Exception);
    }

    /// <summary>
    /// Collects every event the Serilog logger emits in memory so the test can inspect them.
    /// </summary>
    private class LoggedEvents : List<Serilog.Events.LogEvent>, Serilog.Core.ILogEventSink
    {
        public void Emit(Serilog.Events.LogEvent logEvent) => Add(logEvent);
    }

    private static void ThrowFromHere() => throw new InvalidOperationException("failed here");

    /// <summary>
    /// Task(1, 10, 100, 101) gives "Task 1" with one point "Point 10" and meters 100 and 101. Each
    /// meter has parameter 4 with tariffs 0, 1 and 2, whose previous values are 300, 200 and 100.
    /// </summary>
    internal static TaskDto Task(int id, int pointId, params int[] meterIds) => new()
    {
        Id = id, Name = $"Task {id}", TaskType = 0, From = DateTime.Today, To = DateTime.Today.AddDays(1),
        TaskDetails = new List<TreeObjectDto>
        {
            new()
            {
                Id = pointId, Name = $"Point {pointId}", Address = "Address", TariffCount = 2,
                Meters = meterIds.Select(m => new MeterDto
                {
                    Id = m, Name = $"Meter {m}", SerialNumber = $"SN{m}", TariffCount = 2, ResourceType = 5, Params = new List<int> { 4 },
                    Values = new List<TrackParamDto>
                    {
                        new()
                        {
                            ParamId = 4, ParamTypeId = 4, ParamName = "A+", PrevIdUnits = 56,
                            Values = new List<TrackValueDto>
                            {
                                new() { TariffNumber = 0, TariffName = "T0", DateValue = DateTime.Today, PrevValue = 300 },
                                new() { TariffNumber = 1, TariffName = "T1", DateValue = DateTime.Today, PrevValue = 200 },
                                new() { TariffNumber = 2, TariffName = "T2", DateValue = DateTime.Today, PrevValue = 100 }
                            }
                        }
                    }
                }).ToList()
            }
        }
    };
}
