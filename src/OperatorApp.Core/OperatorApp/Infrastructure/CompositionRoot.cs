using OperatorApp.Core.Interfaces;
using OperatorApp.Infrastructure.DataAccess;
using Microsoft.Extensions.DependencyInjection;
using Operator.Infrastructure.Connectivity;
using Newtonsoft.Json;
using Operator.Infrastructure.DataAccess;
using Operator.Infrastructure.Infrastructure;
using Operator.Infrastructure.Interfaces;
using OperatorApp.Infrastructure.Connectivity;
using OperatorApp.Infrastructure.Infrastructure;
using Operator.Infrastructure.Utils;

namespace OperatorApp.Infrastructure;

/// <summary>
/// Every service is a singleton, so one instance of each, including the database context, lives for
/// the whole app.
/// </summary>
public static class CompositionRoot
{
  public static void RegisterInfrastructureServices(this IServiceCollection services)
  {
    // Registered below as an instance, so every consumer shares these settings.
    JsonSerializerSettings serializerSettings = new JsonSerializerSettings()
    {
      ContractResolver = new ImmutableContractResolver()
    };

    //Контейнер по регистрации классов с данными из файлов конфигурации
    services.AddSingleton<Operator.Infrastructure.Interfaces.IConfigProvider, ConfigProvider>();

    //регистрация интерфейса для сервиса для отправки исключений на удаленный сервер с целью получения отчетов об ошибках
    services.AddSingleton<IExceptionHandler, GenericExceptionHandler>();

    //регистрация провайдера для создания подключений к базе данных с настройками
    services.AddSingleton<DbStorageProvider, SqliteMainDbProvider>();

    //регистрация для основного контекста данных приложения
    services.AddSingleton<OperatorDbContext>();

    //регистрация для конфигуратора профиля пользователя приложения
    services.AddSingleton<IUserProfileService, UserProfileService>();


    //добавление регистратора запросов принудительным обновлением данных или их получая по истечении срока хранения
    services.AddSingleton<IDataProvider, CachingDataProvider>();
    services.AddSingleton<IUrlBuilder, UrlBuilder>();
    services.AddSingleton<IServerAccess, ServerAccess>();
    //регистратор постановки запросов по сохранению данных, в случае, если приложение в автономном режиме из за отсутствия подключения к сети.
    //как только подключение восстановится запросы буду вызваны
    services.AddSingleton<ISyncService, SyncService>();
    services.AddSingleton<IRequestService, RequestService>();
    services.AddSingleton<ITasksDataService, TasksDataService>();

    services.AddSingleton<IClock, Operator.Infrastructure.Infrastructure.Clock>();
    
    services.AddSingleton(serializerSettings);
  }

  public static void RegisterBackgroundServices(this IServiceCollection services)
  {
    // Registers the same service again; with plain AddSingleton the last registration wins when a
    // single instance is resolved.
    services.AddSingleton<ITasksDataService, TasksDataService>();    
  }

}
