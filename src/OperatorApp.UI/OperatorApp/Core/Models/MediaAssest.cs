using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace OperatorApp.Core.Models
{
    /// <summary>
    /// One photo of the gallery. A non-selectable asset is the gallery's "take a photo" slot.
    /// </summary>
    public class MediaAssest : INotifyPropertyChanged
    {
        private bool _isSelectable;
        private bool _isSelected;

        /// <summary>
        /// Full path of the photo file.
        /// </summary>
        public string Path { get; set; }

        public bool IsSelectable
        {
            get => _isSelectable;
            set => SetField(ref _isSelectable, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetField(ref _isSelected, value);
        }

        /// <summary>
        /// On iOS the photo's read stream, opened when the photo is taken.
        /// </summary>
        public Stream streamPhotoIos { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void SetField(ref bool field, bool value, [CallerMemberName] string propertyName = null)
        {
            if (field == value)
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
