/*
 * Communication type with an id and a name; only Name changes raise PropertyChanged, through the
 * toolkit-generated SetProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace OperatorApp.Core.Models
{
    [INotifyPropertyChanged]
    public partial class TypeCommunication
    {
        public int Id
        {
            get;
            set;
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
    }
}
