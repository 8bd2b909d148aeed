using System.CodeDom.Compiler;


namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Returns the type of transaction.
	/// </summary>
	public enum TransactionKind
	{
		/// <summary>
		/// Indicates a normal, new user transaction.
		/// </summary>
		New,

		/// <summary>
		/// Indicates an undo operation is currently taking place.
		/// </summary>
		Undo,

		/// <summary>
		/// Indicates a redo operation is currently taking place.
		/// </summary>
		Redo,
	}
}
