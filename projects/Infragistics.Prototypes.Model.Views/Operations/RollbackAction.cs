/*
 * Delegate an applied operation exposes to undo itself, given a rollback context.
 */
namespace Infragistics.Prototypes.Model.Views.Operations
{
	public delegate void RollbackAction( RollbackContext context );
}
