using System.Windows.Input;

namespace OperatorApp.Core.Constants
{
    /// <summary>
    /// One entry of a filter list: the shown name and the command a tap on it runs.
    /// </summary>
    public class FilterItem
    {
        public string Name { get; set; }

        public ICommand FilterTappedCommand { get; set; }
    }
}
