/*
 * Extends the share client with a list of output files given as strings.
 */
namespace Infragistics.Prototypes.Services.Share
{
    using System.Collections.Generic;

    public interface IShareLocalClient :IShareClient
    {
        IEnumerable<string> GetOutputFilesList();
    }
}
