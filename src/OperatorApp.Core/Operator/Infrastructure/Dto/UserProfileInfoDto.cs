using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Flat user profile; Customers holds plain strings only.
    /// </summary>
    public class UserProfileInfoDto
    {
        /// <summary>
        /// ФИО пользователя
        /// </summary>
        public string FullName { get; set; }
        public string PhoneNumber { get; set; }
        public string ContractNumber { get; set; }
        /// <summary>
        /// Официальное название организации (Абонента)
        /// </summary>
        public string CompanyName { get; set; }
        public ICollection<string> Customers { get; set; }
    }
}
