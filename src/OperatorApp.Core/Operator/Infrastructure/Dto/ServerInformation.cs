/*
 * Server version text and the API versions it supports, held as strings.
 */
namespace Operator.Infrastructure.Dto
{
    using System.Collections.Generic;

    public class ServerInformation
    {
        public ServerInformation() { }
        public string ServerVersion { get; set; }
        public IEnumerable<string> SupportedApiVersions { get; set; }
    }
}
