/*
 * Starts running a document's content and closes that run.
 */
namespace Infragistics.Prototypes.Services
{
    public interface IDocumentRunner
    {
        void Run();
        void Close();
    }
}
