/*
 * A profile made of a list of string property maps plus its customers.
 */
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.UserProfileV2
{
    public class UserProfileV2
    {
        public List<Dictionary<string, string>> Properties { get; set; }
        public List<UserProfileCustomer> Customers { get; set; }
    }
}
