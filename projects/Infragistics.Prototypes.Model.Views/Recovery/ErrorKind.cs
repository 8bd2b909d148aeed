/*
 * Five kinds of error in a view's references or element ids.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
	public enum ErrorKind
	{
		InvalidReferenceFromCommand,
		InvalidBasedOnReference,
		InvalidParentReference,
		BasedOnCycle,
		DuplicateElementId
	}
}
