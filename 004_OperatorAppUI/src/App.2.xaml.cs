using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Sync;
using Serilog;
using System;

namespace OperatorApp.UI;

public partial class App : Application
{
    private readonly ISyncService _syncService;
    private readonly ILoggerService _logger;
    private static IServiceProvider? _serviceProvider;
    
    /// <summary>
    /// Throws until CreateWindow has stored the container, so anything resolving services through
    /// this property must run after a window exists.
    /// </summary>
    public static IServiceProvider ServiceProvider => _serviceProvider 
        ?? throw new InvalidOperationException("ServiceProvider is not initialized");

    public App(ISyncService syncService, ILoggerService logger)
    {
        InitializeComponent();
        _syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        // Kept statically so OnResume, which has no activation state, can resolve services from
        // the same container.
        _serviceProvider = activationState.Services;
        var mainPage = activationState.Services.GetRequiredService<AppShell>();
        return new Window(mainPage);
    }

    /// <summary>
    /// Any sync exception is caught here and logged as a warning, so a failed first sync never
    /// stops launch.
    /// </summary>
    protected override async void OnStart()
    {
        base.OnStart();
        try
        {
            await _syncService.SyncFilesAsync();
            _logger.LogInfo("Initial sync completed successfully");
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, not the stack trace.
            _logger.LogWarning($"Initial sync failed: {ex.Message}");
        }
    }

    protected override void OnSleep()
    {
        base.OnSleep();
        _logger.LogInfo("Application entering sleep state");
    }

    protected override async void OnResume()
    {
        base.OnResume();
        _logger.LogInfo("Application resuming");
        
        try
        {
            // Check if sync is needed when app resumes
            var fileSystem = ServiceProvider.GetRequiredService<IFileSystemService>();
            // A sync runs on resume only when more than 30 minutes have passed since this time;
            // exactly 30 minutes does not trigger one.
            var lastSyncTime = fileSystem.GetLastSyncTime();
            
            // If last sync was more than 30 minutes ago, perform a sync
            if (DateTime.UtcNow - lastSyncTime > TimeSpan.FromMinutes(30))
            {
                await _syncService.SyncFilesAsync();
                _logger.LogInfo("Resume sync completed successfully");
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning($"Resume sync failed: {ex.Message}");
        }
    }
}
