/*
 * Kinds of fix; its only member is ElementRemoved.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
	public enum FixKind
	{
		ElementRemoved
	}
}
