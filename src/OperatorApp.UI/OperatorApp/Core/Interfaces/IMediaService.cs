using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OperatorApp.Core.Models;

namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Reads the photos stored on the device, for the photo gallery of the meter pages. The
    /// platform project supplies the implementation.
    /// </summary>
    public interface IMediaService
    {
        /// <summary>
        /// Returns the device photos; cancelling the token stops the search.
        /// </summary>
        Task<IList<MediaAssest>> RetrieveMediaAssetsAsync(CancellationToken cancellationToken);
    }
}
