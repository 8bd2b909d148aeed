/*
 * Ties attaching to a single DataDocument. Attach and Detach walk from the document's root object,
 * and every context created during the walk shares one DataDocumentContextState, so any object
 * reached through that walk reports the same Document.
 */
namespace Infragistics.Models.Data.Transactions
{
	internal class DataDocumentContext : AttachingContext, IDataDocumentContext, ITransactionContext
	{
		#region Constructor

		public DataDocumentContext(DocumentTransactionManager manager, DataDocument document)
			: this(new DataDocumentContextState(manager, document))
		{
		}

		protected DataDocumentContext(DataDocumentContextState state)
			:base(state)
		{
		}

		#endregion // Constructor

		#region Properties

		public DataDocument Document
		{
			get
			{
				return ((DataDocumentContextState)this.State).Document;
			}
		}

		#endregion // Properties

		#region Methods

		public void Attach()
		{
			Attach(this.Document.RootObject);
		}

		public void Detach()
		{
			Detach(this.Document.RootObject);
		}

		#endregion // Methods

		#region Overrides

		protected override AttachingContext CreateContext()
		{
			// Passing the existing state instead of building a new one keeps Document and the
			// modification time shared across the attached graph.
			return new DataDocumentContext((DataDocumentContextState)this.State);
		}

		protected override bool Matches(AttachingContext context)
		{
			var datadocContext = context as DataDocumentContext;
			// An object attached for another document or manager fails this check, so the attach
			// walk throws for it.
			return datadocContext != null &&
				   object.ReferenceEquals(this.Document, datadocContext.Document) &&
				   object.ReferenceEquals(this.Manager, datadocContext.Manager);
		}

		#endregion // Overrides
	}
}
