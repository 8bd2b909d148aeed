using System.IO;
using System.Text;
using System.Threading.Tasks;
using Infragistics.Prototypes.CEF;

namespace Infragistics.Prototypes.Shell.Win.Preview
{
    /// <summary>
    /// Asks the guest application for a document's XAML and hands it on as a UTF-8 stream.
    /// </summary>
    public class SilverlightDocumentLocator : IDocumentLocator
    {
        private readonly SilverlightInterface _toSilverlight;

        public SilverlightDocumentLocator(SilverlightInterface toSilverlight)
        {
            _toSilverlight = toSilverlight;
        }

        public Task<Stream> Resolve(string rootPath, string source)
        {
            return _toSilverlight.ResolveXamlAsync(rootPath, source)
                .ContinueWith(t => t.Result == null ? null : (Stream)new MemoryStream(Encoding.UTF8.GetBytes(t.Result)),
                    TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }
}
