/*
 * Base for block elements, adding margins on top of Element.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	// Summary:
	//     This is an abstract base class that should be implemented by block
	//     entities.
	internal abstract class Block : Element, IBlock
	{
		#region Private static vars

		/// <summary>
		/// One instance shared by every block that has no margins of its own, so any change to it
		/// would affect all of them.
		/// </summary>
		private static Margins DefaultMargins = new Margins();

		#endregion Private static vars

		#region Member variables

		protected Margins _margins;

		#endregion Member variables
		
		#region Constructor
		
		public Block( Report report ) : base( report ) { }

		#endregion Constructor
		
		#region Properties

		/// <summary>
		/// Even a read creates and keeps a Margins object on first access, giving the block its own
		/// instance.
		/// </summary>
		public Margins Margins
		{
			get
			{
				if ( this._margins == null ) this._margins = new Margins();
				return this._margins;
			}
			set
			{
				this._margins = value;
			}
		}

		public Margins MarginsResolved
		{
			get
			{
				// Never allocates; a block without margins gets the shared default.
				if ( this._margins == null ) return Block.DefaultMargins;
				else return this._margins;
			}
		}

		#endregion Properties
	}
}
