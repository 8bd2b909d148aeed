
/*
 * Anything that writes itself to a Writer; it has no other members.
 */
namespace Infragistics.Documents.Reports.PDF.Atoms
{
	internal interface IAtom
	{
		void Write(Writer writer);
	}
}
