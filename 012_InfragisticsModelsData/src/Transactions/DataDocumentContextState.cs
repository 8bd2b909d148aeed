namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Represents a transaction context state containing state about a particular <see cref="DataDocument"/>.
	/// </summary>
	public class DataDocumentContextState : TransactionContextState
	{
		#region Private Members

		/// <summary>
		/// Set only in the constructor; every context built from this state reports this document.
		/// </summary>
		private readonly DataDocument _document;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes an instance of <see cref="DataDocumentContextState"/>.
		/// </summary>
		/// <param name="manager">The manager for the document.</param>
		/// <param name="document">The document.</param>
		public DataDocumentContextState(ITransactionManager manager, DataDocument document)
			: base(manager)
		{
			this._document = document;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets the document.
		/// </summary>
		public DataDocument Document
		{
			get
			{
				return this._document;
			}
		}

		#endregion // Properties
	}
}
