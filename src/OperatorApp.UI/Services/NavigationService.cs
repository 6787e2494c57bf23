/*
 * Routes navigation requests to Shell.Current.GoToAsync, animating forward moves and stepping back
 * with the relative route "..", which pops one level off the Shell stack.
 */
using CommunityToolkit.Maui.Alerts;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using System;
using System.Threading.Tasks;

namespace OperatorApp.UI.Services
{
    public class NavigationService : INavigationService
    {
        
        public async Task NavigateAsync(string path)
        {
            await Shell.Current.GoToAsync(path, animate: true);
        }

        public async Task NavigateAsync(string path, NavigationParameters parameters)
        {
            // The parameters go to Shell as its query dictionary, and Shell delivers them to the
            // destination page.
            await Shell.Current.GoToAsync(path, animate: true, parameters);
        }

        public async Task GoBackAsync()
        {
            await Shell.Current.GoToAsync("..");
        }
    }
}
