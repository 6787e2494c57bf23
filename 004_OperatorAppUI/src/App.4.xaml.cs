using OperatorApp.Core.Services;
using OperatorApp.UI.Services;

namespace OperatorApp.UI;

public partial class App : Application
{
    public App()
    {
        // A failure here is only logged, so the app keeps starting with whatever resources loaded;
        // later lookups of missing resources or dialogs can fail elsewhere.
        try
        {
            Console.WriteLine("[APP] Инициализация компонентов...");
            // Must run first so the XAML resources exist before anything that depends on them.
            InitializeComponent();
            
            // Инициализируем DialogService локально (приложение теперь находится в UI)
            DialogService.Initialize();
            Console.WriteLine("[APP] Компоненты инициализированы успешно");
        }
        catch (global::System.Exception ex)
        {
            Console.WriteLine($"[APP] Ошибка инициализации компонентов: {ex}");
        }
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        try
        {
            Console.WriteLine("[APP] Создание AppShell...");
            var window = new Window(new AppShell());
            Console.WriteLine("[APP] AppShell создан успешно");
            return window;
        }
        catch (global::System.Exception ex)
        {
            Console.WriteLine($"[APP] Критическая ошибка создания AppShell: {ex}");
            // Rethrown because no window can be returned without a shell.
            throw;
        }
    }
}
