/*
 * Groups a server URL with the user name and password for signing in.
 */
namespace Operator.Core.Dto
{
    public class UserLoginInfoForClient
    {
        public string ServerUrl { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }
    }
}
