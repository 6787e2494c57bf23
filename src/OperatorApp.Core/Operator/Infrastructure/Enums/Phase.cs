/*
 * Phases A, B and C are 1 to 3; None is 0 and so the default.
 */
namespace Operator.Infrastructure.Enums
{
    public enum Phase
    {
        None = 0,
        A = 1,
        B = 2,
        C = 3
    }
}
