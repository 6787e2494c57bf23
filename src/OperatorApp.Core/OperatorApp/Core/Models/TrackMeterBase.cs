/*
 * Holds a meter entry's identifiers, name, comment, parent point, properties and Passed/Completed
 * flags. The two flags drive the computed ProcessStatus and Opacity, and their setters notify both
 * so bound views refresh.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using OperatorApp.Core.Entities;

namespace OperatorApp.Core.Models;

[INotifyPropertyChanged]
public partial class TrackMeterBase
{
    private string _displayProperties;
    private bool _completed = false;
    private bool _passed = false;
    public int DbMeterId { get; set; }
    public int MeterId { get; set; } = 0;
    public string Name { get; set; }
    public string Comment { get; set; }
    public TrackPoint ParentObject { get; set; }
    public List<TrackProperty> Properties { get; set; }
    public bool Passed 
    { 
        get => _passed;
        set
        {
            // SetProperty returns false when the value is unchanged, so the dependent
            // notifications fire only on a real change.
            if (SetProperty(ref _passed, value))
            {
                OnPropertyChanged(nameof(ProcessStatus));
                OnPropertyChanged(nameof(Opacity));
            }    
        }
    }

    public bool Completed 
    { 
        get => _completed;
        set
        {
            if ( SetProperty(ref _completed, value) )
            {
                OnPropertyChanged(nameof(ProcessStatus));
                OnPropertyChanged(nameof(Opacity));
            }
        }
    }

    public bool Sended { get; set; } = false;

    public string DisplayProperty { get => _displayProperties; set => this.SetProperty(ref _displayProperties, value); }
    /// <summary>
    /// Completed outranks Passed: Completed gives 2, otherwise Passed gives 1, and neither gives 0.
    /// </summary>
    public int ProcessStatus
    {
        get
        {
            if ( Completed )
                return 2;
            else return Passed ? 1 : 0; 
        }
    }

    /// <summary>
    /// Only an entry with neither flag set is dimmed to 0.15.
    /// </summary>
    public double Opacity
    {
        get
        {
            if (Completed)
                return 1.0;
            else return Passed ? 1.0 : 0.15;
        }
    }
}
