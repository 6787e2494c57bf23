using System;
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.UserProfileV2
{
    /// <summary>
    /// Customer record; each customer carries its own list of contracts and connection addresses.
    /// </summary>
    public class UserProfileCustomer
    {
        /// <summary>
        /// Уникальный идентификатор
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Краткое наименование
        /// </summary>
        public string ShortName { get; set; }
        /// <summary>
        /// Полное наименование
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// Тип субъекта: ю - юр лицо, ИП - физ лицо - предприниматель
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Расчетный адрес
        /// </summary>
        public string WorkAddress { get; set; }
        /// <summary>
        /// Contracts belonging to this customer.
        /// </summary>
        public List<UserProfileContract> Contracts { get; set; }
        /// <summary>
        /// Номер ЕГРЮЛ (ОГРН для юр лица)
        /// </summary>
        public string EgrylNumber { get; set; }
        /// <summary>
        /// Дата ЕГРЮЛ
        /// </summary>
        public DateTime? EgrylDate { get; set; }
        /// <summary>
        /// Номер ЕГРИП (ОГРН для предпринимателя)
        /// </summary>
        public string EgripNumber { get; set; }
        /// <summary>
        /// Дата ЕГРИП
        /// </summary>
        public DateTime? EgripDate { get; set; }
        /// <summary>
        /// Фактический адрес
        /// </summary>
        public string ActualAddress { get; set; }
        /// <summary>
        /// Адреса присоединения
        /// </summary>
        public List<string> PointsAddress { get; set; }
        public string TariffArea { get; set; }
        public string Site { get; set; }
        public string PhoneNumber { get; set; }
    }
}
