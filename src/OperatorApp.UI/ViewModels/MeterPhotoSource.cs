using Microsoft.Maui.Controls;

namespace OperatorApp.UI.ViewModels
{
    /// <summary>
    /// Миниатюра фотографии счетчика. Элемент с IsAddImage - плитка "добавить фото" в конце списка.
    /// </summary>
    public class MeterPhotoSource
    {
        /// <summary>
        /// Путь до фото, как он сохранён в БД.
        /// </summary>
        public string Path { get; set; }

        public ImageSource PhotoSource { get; set; }

        public bool IsAddImage { get; set; }
    }
}
