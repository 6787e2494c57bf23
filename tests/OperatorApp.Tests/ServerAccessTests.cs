/*
 * Calls IServerAccess and IDataProvider from the CoreServices container against ServerFixture,
 * without the app UI. The container's IHttpHelper is TestHttpHelper. LogIn saves a profile through
 * IUserProfileService, and the data calls after it take no credentials, so they are expected to
 * use that saved profile. Dispose releases the container before the server.
 */
using Microsoft.Extensions.DependencyInjection;
using Operator.Infrastructure.Connectivity;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Interfaces;

namespace OperatorApp.Tests;

public class ServerAccessTests : IDisposable
{
    private readonly ServerFixture _server = new();
    /// <summary>
    /// Registered through extra, after the infrastructure services, so TestHttpHelper is what
    /// IHttpHelper resolves to.
    /// </summary>
    private readonly ServiceProvider _services = CoreServices.Create(extra: s => s.AddSingleton<IHttpHelper, TestHttpHelper>());

    public void Dispose()
    {
        _services.Dispose();
        _server.Dispose();
    }

    private Task<UserProfile> LogIn(string password = "pass1") =>
        _services.GetRequiredService<IUserProfileService>().SaveProfile(new UserProfile { Login = "operator1", Password = password, ServerUrl = _server.Url + "/" });

    [Fact]
    public async Task TestConnectionLogsInAndRefusesAWrongPassword()
    {
        var access = _services.GetRequiredService<IServerAccess>();
        var profile = new UserProfile { Login = "operator1", Password = "pass1", ServerUrl = _server.Url };
        // The same profile object is reused, and only the password changes between the two calls.
        Assert.Equal(ConnectionStatus.Success, (await access.TestConnection(profile, CancellationToken.None)).Status);

        profile.Password = "wrong";
        Assert.Equal(ConnectionStatus.AuthenticationFailed, (await access.TestConnection(profile, CancellationToken.None)).Status);
    }

    [Fact]
    public async Task DataCallsLogOnWithTheSavedProfileAndPostedReadingsAreHeld()
    {
        await LogIn();
        var provider = _services.GetRequiredService<IDataProvider>();

        var tasks = await provider.LoadTrackTasks();
        Assert.True(tasks.Success);
        Assert.Contains(tasks.Value, t => t.Id == 1001 && t.TaskType == 0);

        // Posts 3200.5 for tariff 1 of parameter 30011 on meter 3001. Result 0 is expected back.
        var sent = await provider.PostMeterData(new MeterSendDto
        {
            Id = 3001,
            Values = new List<TrackValuesSendDto> { new() { ParamId = 30011, TariffNumber = 1, Date = DateTime.Now, Value = 3200.5, IDUnits = 56 } }
        });
        Assert.True(sent.Success);
        Assert.Equal(0, sent.Value.Result);

        // Reloading the tasks must show the posted value as that tariff's previous value.
        var meter = (await provider.LoadTrackTasks()).Value.SelectMany(t => t.TaskDetails).SelectMany(p => p.Meters).Single(m => m.Id == 3001);
        Assert.Equal(3200.5, meter.Values.Single(p => p.ParamId == 30011).Values.Single(v => v.TariffNumber == 1).PrevValue);
    }

    [Fact]
    public async Task FailuresMapToConnectionStatus()
    {
        await LogIn("wrong");
        var provider = _services.GetRequiredService<IDataProvider>();
        Assert.Equal(ConnectionStatus.AuthenticationFailed, (await provider.LoadTrackTasks()).ConnectionResult.Status);

        // With the server gone, the failure must map to NoNetwork rather than
        // AuthenticationFailed.
        _server.Dispose();
        Assert.Equal(ConnectionStatus.NoNetwork, (await provider.LoadTrackTasks()).ConnectionResult.Status);
    }

    [Fact]
    public async Task ARequestedReadSucceedsAndTheCurrentDataComeFromTheMetersRegisters()
    {
        await LogIn();
        var provider = _services.GetRequiredService<IDataProvider>();
        Assert.Equal(0, (await provider.PostRequestCurrentStatus(new MeterStatusSendDto { Id = 4001, MeterStatus = 0 })).Value.Result);

        // Two polls in a row must report state 1, then 2.
        var states = new[] { (await provider.GetRequestCurrentStatus(4001)).Value.ReadCurrentState, (await provider.GetRequestCurrentStatus(4001)).Value.ReadCurrentState };
        Assert.Equal(new[] { 1, 2 }, states);

        // Mount data for meter 4001 must include parameters 121 and 123.
        var data = (await provider.GetMountMeterData(new OperatorApp.Core.Models.TrackMeterReplace { MeterId = 4001 })).Value.ToList();
        Assert.Contains(data, d => d.IDParam == 121);
        Assert.Contains(data, d => d.IDParam == 123);
    }

    [Fact]
    public async Task TheLocalJsonProviderAsksTheServerThroughItsServicesForTheReadState()
    {
        await LogIn();
        // ActivatorUtilities takes the constructor arguments from the container, so
        // LocalJsonProvider gets the same services as the other calls.
        var local = ActivatorUtilities.CreateInstance<LocalJsonProvider>(_services);
        Assert.True((await local.QueryServerInfo()).Success);

        // The read is requested through IDataProvider, and the local provider must then report its
        // state as 1.
        await _services.GetRequiredService<IDataProvider>().PostRequestCurrentStatus(new MeterStatusSendDto { Id = 4001, MeterStatus = 0 });
        Assert.Equal(1, (await local.GetRequestCurrentStatus(4001)).Value.ReadCurrentState);
    }
}
