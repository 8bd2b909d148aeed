/*
 * Checks whether a URL can be served under a root path, and opens it asynchronously as a
 * PageResource.
 */
using System;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.CEF {
    public interface IPageResourceLocator {
        bool SupportsResource(string rootPath, Uri url);

        Task<PageResource> OpenResource(string rootPath, Uri url);
    }
}
