/*
 * Opens a stream for a URL; ResourceLocatorList reads a null result as "not found here".
 */
using System;
using System.IO;

namespace Infragistics.Prototypes.CEF {
    public interface IResourceLocator {
        Stream OpenStream(Uri url);
    }
}
