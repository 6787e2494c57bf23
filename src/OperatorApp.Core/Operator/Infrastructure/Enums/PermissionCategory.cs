/*
 * None gets 0 implicitly as the first member; the others are set explicitly to 1 to 3.
 */
namespace Operator.Infrastructure.Enums
{
	public enum PermissionCategory
	{
		None,
		Page = 1,
		Report = 2,
		Action = 3
	}
}
