/*
 * Navigates to a path string, optionally with NavigationParameters, and goes back; all three calls
 * return an awaitable Task.
 */
using System.Threading.Tasks;
using OperatorApp.Core.Models;

namespace OperatorApp.Core.Interfaces
{
    public interface INavigationService
    {
        Task NavigateAsync(string path);

        Task NavigateAsync(string path, NavigationParameters parameters);
        
        Task GoBackAsync();
    }
}
