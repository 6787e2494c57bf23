using CommunityToolkit.Mvvm.ComponentModel;
using OperatorApp.Core.Entities;

namespace OperatorApp.Core.Models
{
    public class TrackMeterReplace : TrackMeterBase
    {
        List<ParamValue> _paramValues;
        private DateTime? initDismountDT;

        private DateTime? initMountDT;

        public int Id { get; set; }
        public int IdPoint { get; set; }
        
        /// <summary>
        /// Снимаемый счетчик
        /// </summary>
        public TrackMeter MeterRemove { get; set; }

        /// <summary>
        /// Устанавливаемый счетчик
        /// </summary>
        public TrackMeter MeterInstall { get; set; }

        public int CanReadCurrents { get; set; }

        DateTime? _dismountDT;
        public DateTime? DismountDT { get => _dismountDT; set => SetProperty(ref _dismountDT, value); }
        public DateTime? MountDT { get; set; }
        DateTime _dismountDate;
        public DateTime DismountDate { get => _dismountDate; set => SetProperty(ref _dismountDate, value); }
        TimeSpan _dismountTime;
        public TimeSpan DismountTime { get => _dismountTime; set => SetProperty(ref  _dismountTime, value); }

        DateTime _mountDate;
        public DateTime MountDate 
        { 
            get => _mountDate; 
            set
            {
                SetProperty(ref _mountDate, value);
                // MountDate and MountTime are combined here, so setting either one checks the full
                // mount date and time using the other's current value.
                CheckMountDT(value + MountTime);   
            }
        }

        TimeSpan _mountTime;
        public TimeSpan MountTime
        {
            get => _mountTime;
            set
            {
                SetProperty(ref _mountTime, value);
                CheckMountDT(MountDate + value);

            }
        }


        // При считывании Данных с нового счетчика
        // State=0 - не проводилось чиатние данных
        // State=1 - показания считаны
        // State=2 - ошибка чтения данных с счетчика
        // State=3 - при сверке показаний обнаружено нерабочее состояние
        // State=4 - при сверке показаний показания не соответсвуют
        // State=5 - данные принятны, построены параметры для запроса
        // State=6 - При запросе обнаружена ошибка
        // State=7 - данные внесены в счетчик
        public int MeterDataState { get; set; }

        /// <summary>
        /// Шаг в процессе считывания и записи показаний. 
        /// </summary>
        public int ReadDataStep { get; set; }

        public List<ParamValue> ParamValues { get => _paramValues; set => SetProperty(ref _paramValues, value); }

        public TrackMeterReplace() { }

        public TrackMeterReplace(DbMeterReplace meterReplace)
        {
            DbMeterId = meterReplace.DbMeterReplaceId;
            MeterId = meterReplace.MeterId;
            IdPoint = meterReplace.IdPoint;
            CanReadCurrents = meterReplace.CanReadCurrents;
            // MountDT and DismountDT are copied as they are; MountDate, MountTime, DismountDate
            // and DismountTime stay at their defaults until InitMountDT or InitDismounDT is
            // called.
            MountDT = meterReplace.MountDT;
            DismountDT = meterReplace.DisMountDT;

            MeterRemove = new TrackMeter(meterReplace.MeterRemove);
            MeterInstall = new TrackMeter(meterReplace.MeterInstall);
            // The job takes its display name from the removed meter.
            Name = MeterRemove.Name;

            Comment = meterReplace.Comment;
            Completed = meterReplace.Completed;
            Passed = meterReplace.Passed;
            Sended = meterReplace.Sended;
            ReadDataStep = meterReplace.ReadDataStep;
            // Only properties whose dbMeterReplace id matches this job's DbMeterId are kept; a
            // null Properties source leaves Properties null.
            Properties = meterReplace.Properties?.Where(p => p.dbMeterReplace.DbMeterReplaceId == DbMeterId)
                                                 .Select(dbProperty => new TrackProperty(dbProperty))
                                                 .ToList();
            // Readings are grouped by ParamCode: the first value with a new code creates its
            // ParamValue, later values with the same code join its Values list. Three values with
            // codes A, B, A give two groups holding two and one tariff values.
            ParamValues = new List<ParamValue>();
            meterReplace.Values?.ForEach(dbValue =>
            {
                var param = ParamValues.FirstOrDefault(pv => pv.ParamCode == dbValue.ParamCode);
                if (param == null)
                {
                    param = new ParamValue
                    {
                        ParamCode = dbValue.ParamCode,
                        ParamName = TrackMeter.ParamTypeList[dbValue.ParamType],
                        Values = new List<TariffValue>()
                    };
                    ParamValues.Add(param);
                }
                param.Values.Add(new TariffValue(dbValue));
            });
        }

        /// <summary>
        /// Установка времени демонтажа приборов на основании даты/времени демонтажа
        /// снятого счетчика.
        /// </summary>
        /// <param name="dismountDate"></param>
        private void updateDismountDateValues(DateTime dismountDate)
        {

        }

        public void InitMountDT()
        {
            // DateTime.Now is read once for both the date and the time when initMountDT is null.
            var mountDT = initMountDT ?? DateTime.Now;
            MountDate = mountDT.Date;
            MountTime = mountDT.TimeOfDay;
        }

        public void InitDismounDT()
        {
            var dismountDT = initDismountDT ?? DateTime.Now;
            DismountDate = dismountDT.Date;
            DismountTime = dismountDT.TimeOfDay;
        }

        private bool CheckMountDT(DateTime mountDT)
        {
            return true;
        }
    }
}
