/*
 * Resolves a document source, relative to a root path, to a stream asynchronously.
 */
using System.IO;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.CEF {
    public interface IDocumentLocator {
        Task<Stream> Resolve(string rootPath, string source);
    }
}
