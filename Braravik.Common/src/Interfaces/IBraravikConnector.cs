/*
 * Uploads a local document with metadata to a destination folder, applying the given
 * FileExistsAction, and reports the outcome as a bool.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface IBraravikConnector
    {
        bool Upload(
       string documentPath,
       string fileName,
       string destinationFolder,
       IDictionary<string, string> metadata,
       FileExistsAction fileExistsAction
   );
    }
}
