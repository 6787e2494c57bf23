/*
 * Three manual-input states numbered 0 to 2, so default(ManualInputState) is IsForbidden.
 */
namespace Operator.Infrastructure.Enums
{
    public enum ManualInputState
    {
        IsForbidden = 0,
        IsAllowed = 1,
        IsNeeded = 2
    }
}
