/*
 * Contract for starting a document run and later closing it.
 */
namespace Infragistics.Prototypes.Services 
{
    public interface IDocumentRunner 
	{
		void Run();
		void Close();
	}
}
