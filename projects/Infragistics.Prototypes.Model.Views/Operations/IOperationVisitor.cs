/*
 * Handles each of six operation kinds with its own Visit overload, passing an argument of type T.
 */
namespace Infragistics.Prototypes.Model.Views.Operations
{
	public interface IOperationVisitor<in T>
	{
		void Visit( Add operation, T arg );
		void Visit( Move operation, T arg );
		void Visit( Remove operation, T arg );
		void Visit( Resize operation, T arg );
		void Visit( Set operation, T arg );
		void Visit( Invoke operation, T arg );
	}
}
