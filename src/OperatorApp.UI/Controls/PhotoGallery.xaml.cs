/*
 * Code-behind for a photo-picking view that expects a MeterPageWithPhotosViewModel as its
 * BindingContext. Tapping a Grid tile passes its MediaAssest. A selectable asset goes to the view
 * model's ProcessAssetToSelected, while a non-selectable one acts as a camera tile. That path asks
 * for camera permission, cancels the current assets, captures a photo, adds it to SelectedAssets
 * and raises ApplyClicked. The apply button raises the same event, so the host handles both in one
 * place.
 */
using OperatorApp.UI.ViewModels;
using System;

using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using OperatorApp.Core.Models;

namespace OperatorApp.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoGallery : ContentView
    {
        public event EventHandler ApplyClicked;

        public PhotoGallery()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is a direct cast, so any other BindingContext type throws InvalidCastException on
        /// first use.
        /// </summary>
        MeterPageWithPhotosViewModel Model
        {
            get
            {
                return (MeterPageWithPhotosViewModel)BindingContext;
            }
        }

        private async void imageToSelectTapped(object sender, TappedEventArgs e)
        {
            if (sender is Grid)
            {
                MediaAssest photoToSelect = (MediaAssest)e.Parameter;

                if (!photoToSelect.IsSelectable)
                {
                    PermissionStatus status = await Model.CheckAndRequestCameraPermission();
                    if (status == PermissionStatus.Granted)
                    {
                        // This runs before capture, so it happens even if no photo is returned.
                        Model.CancelMediaAssests();
                        FileResult photo = null;
                        try
                        {
                            MediaPickerOptions PhotoOpt = new MediaPickerOptions()
                            {
                                Title = "maui." + DateTime.Now.ToString("dd.MM.yyyy_hh.mm.ss") + ".png"
                            };

                            photo = await MediaPicker.Default.CapturePhotoAsync(PhotoOpt);
                            if (photo != null)
                            {
                                MediaAssest newAsset = new MediaAssest()
                                {
                                    Path = photo.FullPath
                                };
                                // On iOS a read stream is opened now and kept on the asset
                                // alongside its path.
                                if (DeviceInfo.Platform == DevicePlatform.iOS)
                                {
                                    newAsset.streamPhotoIos = await photo.OpenReadAsync();
                                }
                                Model.SelectedAssets.Add(newAsset);
                            }
                            // This is raised whether or not a photo came back, so a cancelled
                            // capture still notifies the host.
                            ApplyClicked(sender, e);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    Model.ProcessAssetToSelected(photoToSelect);
                }
            }
        }
        private void SelectImagesApply_Clicked(object sender, System.EventArgs e)
        {
            ApplyClicked(sender, e);
        }

    }
}
