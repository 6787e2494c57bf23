using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.UI.Views;

namespace OperatorApp.UI.ViewModels
{
    /// <summary>
    /// Общая часть страниц счетчика с фотографиями (показания, демонтаж, монтаж): текущий счетчик,
    /// его фотографии и галерея выбора фото.
    /// </summary>
    public abstract class MeterPageWithPhotosViewModel : ServerConnectionAwareBaseViewModel
    {
        protected readonly ITasksDataService _tasksDataService;
        protected readonly IMediaService _mediaService;
        protected readonly IDialogService _dialogService;
        protected readonly IPopupService _popupService;

        private CancellationTokenSource _mediaAssetsSource;
        private TrackMeter _meter;
        private bool _addPhotoVisible = true;
        private bool _galleryVisible;

        /// <summary>
        /// Текущий счетчик
        /// </summary>
        public TrackMeter Meter
        {
            get => _meter;
            set => SetProperty(ref _meter, value);
        }

        /// <summary>
        /// Фото галереи; первым идёт невыбираемый элемент - съёмка нового фото.
        /// </summary>
        public ObservableCollection<MediaAssest> MediaAssets { get; } = new ObservableCollection<MediaAssest>();

        /// <summary>
        /// Выбранные в галерее фото
        /// </summary>
        public ObservableCollection<MediaAssest> SelectedAssets { get; } = new ObservableCollection<MediaAssest>();

        /// <summary>
        /// Фото счетчика
        /// </summary>
        public ObservableCollection<MeterPhotoSource> MeterImages { get; } = new ObservableCollection<MeterPhotoSource>();

        /// <summary>
        /// Кнопка "Загрузить фото" видна, пока у счетчика нет фото.
        /// </summary>
        public bool AddPhotoVisible
        {
            get => _addPhotoVisible;
            set => SetProperty(ref _addPhotoVisible, value);
        }

        public bool GalleryVisible
        {
            get => _galleryVisible;
            set => SetProperty(ref _galleryVisible, value);
        }

        public ICommand ShowPhotoCommand { get; set; }
        public ICommand DeletePhotoCommand { get; set; }

        protected MeterPageWithPhotosViewModel(INavigationService navigationService, IMessenger eventAggregator,
            IMediaService mediaService, ITasksDataService tasksDataService, IDialogService dialogService, IPopupService popupService)
            : base(navigationService, eventAggregator)
        {
            _mediaService = mediaService;
            _tasksDataService = tasksDataService;
            _dialogService = dialogService;
            _popupService = popupService;
            ShowPhotoCommand = new Command<MeterPhotoSource>(ShowPhoto);
            DeletePhotoCommand = new Command<MeterPhotoSource>(DeletePhoto);
        }

        /// <summary>
        /// Загрузить фото устройства в галерею.
        /// </summary>
        public async Task LoadMediaAssets()
        {
            _mediaAssetsSource = new CancellationTokenSource();
            var token = _mediaAssetsSource.Token;
            MediaAssets.Clear();
            MediaAssets.Add(new MediaAssest { IsSelectable = false });
            try
            {
                var assets = await _mediaService.RetrieveMediaAssetsAsync(token);
                foreach (var asset in assets)
                {
                    if (token.IsCancellationRequested)
                        break;
                    asset.IsSelectable = true;
                    MediaAssets.Add(asset);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Остановить загрузку галереи.
        /// </summary>
        public void CancelMediaAssests()
        {
            _mediaAssetsSource?.Cancel();
        }

        /// <summary>
        /// Закрыть галерею: загрузка останавливается, список и выбор очищаются.
        /// </summary>
        public void ClearMediAssets()
        {
            CancelMediaAssests();
            MediaAssets.Clear();
            SelectedAssets.Clear();
        }

        /// <summary>
        /// Отметить фото галереи или снять отметку.
        /// </summary>
        public void ProcessAssetToSelected(MediaAssest asset)
        {
            asset.IsSelected = !asset.IsSelected;
            if (asset.IsSelected)
                SelectedAssets.Add(asset);
            else
                SelectedAssets.Remove(asset);
        }

        /// <summary>
        /// Добавить выбранные фото к счетчику и сохранить их в БД.
        /// </summary>
        public async void OnAddSelecetdImages()
        {
            var selected = SelectedAssets.ToList();
            if (selected.Count == 0)
                return;
            foreach (var asset in selected)
            {
                _tasksDataService.AddMeterPhoto(Meter.DbMeterId, asset.Path, null);
                MeterImages.Add(new MeterPhotoSource { Path = asset.Path, PhotoSource = ImageSource.FromFile(asset.Path) });
            }
            UpdatePhotoTiles();
            await _tasksDataService.SaveChangesAsync();
        }

        /// <summary>
        /// Загрузить фото счетчика из БД.
        /// </summary>
        protected async Task LoadImagesFromDb(int dbMeterId)
        {
            var photos = await _tasksDataService.LoadPhotos(dbMeterId);
            MeterImages.Clear();
            foreach (var path in photos)
            {
                MeterImages.Add(new MeterPhotoSource { Path = path, PhotoSource = ImageSource.FromFile(path) });
            }
            UpdatePhotoTiles();
        }

        /// <summary>
        /// Показать фото в диалоге.
        /// </summary>
        protected void ShowPhoto(MeterPhotoSource photoSource)
        {
            if (photoSource is null || photoSource.IsAddImage)
                return;
            var dialog = new MeterPhotoDialog();
            ((MeterPhotoDialogViewModel)dialog.BindingContext).PhotoSource = photoSource.PhotoSource;
            Shell.Current.CurrentPage.ShowPopup(dialog);
        }

        /// <summary>
        /// Удалить фото счетчика.
        /// </summary>
        protected void DeletePhoto(MeterPhotoSource photoSource)
        {
            if (photoSource is null || photoSource.IsAddImage)
                return;
            _tasksDataService.RemoveMeterPhoto(Meter, photoSource.Path);
            MeterImages.Remove(photoSource);
            UpdatePhotoTiles();
        }

        /// <summary>
        /// Плитка "добавить фото" стоит последней, пока у счетчика есть фото; без фото видна кнопка
        /// "Загрузить фото".
        /// </summary>
        private void UpdatePhotoTiles()
        {
            var addImage = MeterImages.FirstOrDefault(p => p.IsAddImage);
            if (addImage != null)
                MeterImages.Remove(addImage);
            AddPhotoVisible = MeterImages.Count == 0;
            if (!AddPhotoVisible)
                MeterImages.Add(addImage ?? new MeterPhotoSource { IsAddImage = true, PhotoSource = "photo_camera_black.png" });
        }
    }
}
