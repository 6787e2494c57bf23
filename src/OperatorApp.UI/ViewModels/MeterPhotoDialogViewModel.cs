/*
 * View model for a meter photo dialog. It holds the photo as an ImageSource in PhotoSource,
 * raising a change whenever it is replaced, along with an Operator reference and the TrackMan
 * title. Its navigation and reload hooks finish at once without loading anything, so the dialog
 * shows whatever a caller assigns to these properties.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using OperatorApp.Core.Interfaces;
using System.Threading.Tasks;
using System.Windows.Input;
using OperatorApp.Core.Models;
using OperatorApp.Resources;

namespace OperatorApp.UI.ViewModels
{
    public class MeterPhotoDialogViewModel : BaseViewModel
    {
        public ICommand MeterFilterCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand DeleteCommand { get; }
        public OperatorApp.Core.Models.TrackOperator Operator { get; set; }
        private ImageSource _imageSource;
        public ImageSource PhotoSource
        {
            get { return _imageSource; }
            set
            {
                SetProperty(ref _imageSource, value);
            }
        }

        /// <summary>
        /// Without services, NavigationService and EventAggregator stay null; both constructors set
        /// the same title.
        /// </summary>
        public MeterPhotoDialogViewModel()
        {
            Title = MainResourceFile.TrackMan;
        }

        public MeterPhotoDialogViewModel(INavigationService navigationService, IMessenger eventAggregator, ITasksDataService tasksDataService)
            : base(navigationService, eventAggregator)
        {
            Title = MainResourceFile.TrackMan;
        }

        protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
        {
            await Task.CompletedTask;
        }

        protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Completes immediately, so RefreshView here only toggles the loading indicator and waits
        /// out the 200 ms delay.
        /// </summary>
        protected override async Task ReloadData(bool forceUpdate = false)
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Always returns true, so nothing here stops the dialog from closing.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        private void CloseExecute()
        {
        }

        private void DeleteExecute()
        {
        }
    }
}
