/*
 * An internal type with no members besides an empty public constructor.
 */
namespace Operator.Infrastructure.Dto.NetworkSettings
{
    internal class NetworkParamData {
        public NetworkParamData() {
        }
    }
}
