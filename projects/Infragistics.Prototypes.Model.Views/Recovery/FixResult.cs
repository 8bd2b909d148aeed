/*
 * Outcome of a fix attempt: Fixed or CannotFix.
 */
namespace Infragistics.Prototypes.Model.Views.Recovery
{
	public enum FixResult
	{
		Fixed,
		CannotFix
	}
}
