/*
 * Builds a ServiceProvider with the infrastructure registrations over a SQLite file. Through
 * extra, a test can add or replace services before the provider is built.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using OperatorApp.Infrastructure;
using OperatorApp.Infrastructure.DataAccess;

namespace OperatorApp.Tests;

/// <summary>
/// The core services as CompositionRoot joins them, on a temporary SQLite file.
/// </summary>
public static class CoreServices
{
    public static ServiceProvider Create(string dbFile = null, Action<IServiceCollection> extra = null)
    {
        // Without dbFile, each call gets a new GUID-named file in the temp folder, so providers
        // never share data.
        dbFile ??= Path.Combine(Path.GetTempPath(), $"operator-test-{Guid.NewGuid():N}.db");
        var services = new ServiceCollection();
        services.AddSingleton(new DbContextOptionsBuilder<OperatorDbContext>().UseSqlite($"Filename={dbFile}").Options);
        services.RegisterInfrastructureServices();
        // extra runs after RegisterInfrastructureServices, so a later registration, such as
        // TestHttpHelper, is the one GetRequiredService resolves.
        extra?.Invoke(services);
        return services.BuildServiceProvider();
    }
}
