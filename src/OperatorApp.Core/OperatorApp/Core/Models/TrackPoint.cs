/*
 * Builds a bindable view model for one point of a track task from a database point, wrapping its
 * meters as TrackMeterBase items that point back to this instance and counting total, passed and
 * completed meters. For tasks other than GetValues the meters are replacement meters and
 * ReadDataStep is taken from their steps; UpdateReadDataStep recomputes it later and raises change
 * notifications for the three indicator flags that depend on it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using OperatorApp.Core.Entities;
using Operator.Infrastructure.Models.Enums;
using System.ComponentModel;

namespace OperatorApp.Core.Models
{
    [INotifyPropertyChanged]
    public partial class TrackPoint
    {
        public int TrackPointId { get; set; }

        public int ObjectId { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public bool IsMeterCommunication { get; set; }

        public IList<TrackMeterBase> Meters { get; set; }

        public IList<TrackMeterReplace> MetersReplace { get; set; }

        public TrackTask Task { get; set; }

        public int MetersCount { get; set; }

        public int PassedCount { get; set; }

        public int CompletedCount { get; set; }

        bool _expanded;

        public bool Expanded
        {
            get => _expanded;
            set => SetProperty(ref _expanded, value);
        }

        public bool IsOneMeter
        {
            // True when exactly one meter is held; MetersReplace is checked only when Meters is
            // null.
            get => Meters != null ? Meters.Count == 1 : MetersReplace?.Count == 1;
        }

        int _readDataStep;

        public int ReadDataStep
        {
            get => _readDataStep;
            set => SetProperty(ref _readDataStep, value);
        }

        /// <summary>
        /// At most one of these flags is true, and step 0 or any step above 3 shows none; because
        /// they are computed, their change notifications are raised by UpdateReadDataStep rather
        /// than by the ReadDataStep setter.
        /// </summary>
        public bool ShowClock => ReadDataStep == 1;
        public bool ShowInfoGreen => ReadDataStep == 2;
        public bool ShowInfoRed => ReadDataStep == 3;

        public TrackPoint()
        {

        }

        public TrackPoint(DbPoint point, TrackTask task)
        {
            Task = task;
            Name = point.Name;
            Address = point.Address;

            if(task.TypeOfTask == TaskType.GetValues)
            {
                // Keeps only meters whose Point Id equals this point's Id, and gives each wrapper
                // this instance as ParentObject.
                Meters = point?.Meters?.ToList()?
                    .Where(meter => meter.Point.Id == point.Id)?
                    .Select<DbMeter, TrackMeterBase>(meter => new TrackMeter(meter) { ParentObject = this })?
                    .ToList();
            }
            else
            {
                Meters = point?.MetersReplace?.ToList()?
                    .Where(meter => meter.Point.Id == point.Id)?
                    .Select<DbMeterReplace, TrackMeterBase>(meter => new TrackMeterReplace(meter) { ParentObject = this })?
                    .ToList();

                IsMeterCommunication = point.isMeterCommunication;

                // With no meters, ReadDataStep stays at 0.
                if(!Meters.IsNullOrEmpty())
                    ReadDataStep = Meters.Max(m => (m as TrackMeterReplace).ReadDataStep);
            }

            if(Meters == null)
                Meters = new List<TrackMeterBase>();

            if(MetersReplace == null)
                MetersReplace = new List<TrackMeterReplace>();

            MetersCount = Meters.Count();
            // A completed meter also counts as passed, so PassedCount is never below
            // CompletedCount.
            PassedCount = Meters.Count(m => m.Passed || m.Completed);
            CompletedCount = Meters.Count(m => m.Completed);
        }

        public void UpdateReadDataStep()
        {
            if(Task != null && Task.TypeOfTask != TaskType.GetValues)
            {
                // Steps 0 to 3 are active and the highest wins, so steps 1, 3 and 4 give 3; if
                // every meter is at 4 or above, the step resets to 0.
                if(Meters.Any(m => ((TrackMeterReplace)m).ReadDataStep < 4))
                    ReadDataStep = Meters.Where(m => ((TrackMeterReplace)m).ReadDataStep <= 3).Max(m => ((TrackMeterReplace)m).ReadDataStep);
                else
                    ReadDataStep = 0;

                OnPropertyChanged(nameof(ShowClock));
                OnPropertyChanged(nameof(ShowInfoGreen));
                OnPropertyChanged(nameof(ShowInfoRed));
            }
        }
    }
}
