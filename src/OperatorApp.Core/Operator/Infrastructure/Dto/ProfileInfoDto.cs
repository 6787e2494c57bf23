/*
 * A user profile with contact details, contract number, meter count, its permissions and a
 * full-access flag. HasPermission answers by an exact match on permission Name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Operator.Infrastructure.Dto
{
    public class ProfileInfoDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string ContractNumber { get; set; }
        public int MetersCount { get; set; }

        public ICollection<PermissionDto> PermissionDtos { get; set; }
        public bool HasFullAccess { get; set; }

        public bool HasPermission(string permissionName)
        {
            // A null or empty name asks for nothing, so it is granted.
            if (string.IsNullOrEmpty(permissionName))
            {
                return true;
            }

            var permissions = this.PermissionDtos;

            // A profile whose permission list was never filled, like an empty list, grants none.
            if (permissions is null)
            {
                return false;
            }

            // The match is ordinal and case-sensitive, and HasFullAccess is not checked here.
            return permissions.Any(d => d.Name == permissionName);
        }
    }
}
