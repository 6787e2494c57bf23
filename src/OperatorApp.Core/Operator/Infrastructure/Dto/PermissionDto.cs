/*
 * One permission: id, the Name that ProfileInfoDto matches on, a localized name, category and
 * description.
 */
using Operator.Infrastructure.Enums;

namespace Operator.Infrastructure.Dto
{
    public class PermissionDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
        public PermissionCategory Category { get; set; }
        public string Description { get; set; }
    }
}
