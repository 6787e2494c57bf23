/*
 * Task kinds; no member has value 3, so a cast from 3 gives an unnamed value.
 */
namespace Operator.Infrastructure.Models.Enums
{
    public enum TaskType
    {
        GetValues = 0,
        InstallMeter = 1,
        ReplaceMeter = 2,
        RestoreCommunication = 4,
        Verification = 5
    }
}
