using System;
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Manual meter reading entry for one point and one month.
    /// </summary>
    public class ClientMeterDataEntryDto
    {
        public string TypeName { get; set; }
        public string SerialNumber { get; set; }

        /// <summary>
        /// Digit limits for checking what the user enters. Null means no limit is given.
        /// </summary>
        public int? TensDigit { get; set; }

        public int? DecimalPlaces { get; set; }

        public double? MaxValue { get; set; }
        /// <summary>
        /// Код
        /// </summary>
        public long NodeId { get; set; }
        /// <summary>
        /// Код
        /// </summary>
        public long PointParamId { get; set; }
        /// <summary>
        /// Код
        /// </summary>
        public long[] PointParamIds { get; set; }

        /// <summary>
        /// Наименование измеряемой точки
        /// </summary>
        public string PointName { get; set; }

        /// <summary>
        /// Заключивший ПУ контрагент вычислительного комплекса
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// Наличие демонтажа для текущей точки (если есть демонтаж, то показания по счетчику нельзя ввести вручную, иначе можно)
        /// </summary>
        public bool HasDismount { get; set; }
        public ClientMeterDataEntryDto()
        {
            // Starts as an empty list so callers can add without a null check. TariffEntries gets
            // no such setup and can be null.
            MeasuredData = new List<MeasuredDataDto>();
        }

        public IList<MeasuredDataDto> MeasuredData { get; set; }

        public ICollection<MeterDataEntryForPost> TariffEntries { get; set; }

        public int Month { get; set; }
        public int Year { get; set; }

        /// <summary>
        /// Начало периода приема показаний
        /// </summary>
        public DateTime AcceptSince { get; set; }

        /// <summary>
        /// Конец периода приема показаний
        /// </summary>
        public DateTime AcceptTill { get; set; }

        /// <summary>
        /// Показания введены- редактировать произведенный ввод
        /// </summary>
        public bool ValuesAlreadySubmitted { get; set; }

        /// <summary>
        /// Текст комментария, если значения забракованы
        /// </summary>
        public string DeclinedComment { get; set; }

        /// <summary>
        /// Забракованы - необходимо ввести исправленные показания
        /// </summary>
        public bool ValuesWereDeclined { get; set; }


        /// <summary>
        /// Возможный ввод показаний (счетчик работает по аналоговому каналу и вручную введенные показания сохранятся на сервере)
        /// </summary>
        public bool ManualInputAllowed { get; set; }

        /// <summary>
        /// Set when the submitted values were accepted.
        /// </summary>
        public bool ValuesApproved { get; set; }

        public System.DateTime? WaitUntil { get; set; }
    }
}
