/*
 * Enable is 1, so the next members become 2 and 3; no member is 0.
 */
namespace OperatorApp.Core.Models
{
	public enum AccessTypes
	{
		Enable = 1,
		DdisableByCustomer,
		DisableByObjective
	}
}
