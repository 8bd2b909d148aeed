/*
 * Holds five boolean viewer preferences for a PDF and serializes them as one numbered dictionary
 * object. Callers set the flags through the IViewerPreferences properties, whose setters only
 * store the value, and Write later reads the fields to build the output. Nothing is validated or
 * derived, so the written dictionary mirrors whatever the properties held when Write ran.
 */
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.PDF
{
	// class ViewerPreferences
	internal class ViewerPreferences : Object, IViewerPreferences
	{
		#region Member Variables

		/// <summary>
		/// Every flag starts false, so a preference never set by a caller is written as false.
		/// </summary>
		private bool _hideToolbar = false;
		private bool _hideMenubar = false;
		private bool _hideWindowUI = false;
		private bool _fitWindow = false;
		private bool _centerWindow = false;
		
		#endregion Member Variables

		#region Properties
		
		/// <summary>
		/// Setting a flag after Write has run does not change output already produced; it only
		/// affects later calls to Write.
		/// </summary>
		public bool CenterWindow
		{
			get
			{
				return this._centerWindow;
			}
			set
			{
				this._centerWindow = value;
			}
		}

		public bool FitWindow
		{
			get
			{
				return this._fitWindow;
			}
			set
			{
				this._fitWindow = value;
			}
		}

		public bool HideMenubar
		{
			get
			{
				return this._hideMenubar;
			}
			set
			{
				this._hideMenubar = value;
			}
		}

		public bool HideToolbar
		{
			get
			{
				return this._hideToolbar;
			}
			set
			{
				this._hideToolbar = value;
			}
		}

		public bool HideWindowUI
		{
			get
			{
				return this._hideWindowUI;
			}
			set
			{
				this._hideWindowUI = value;
			}
		}			
		
		#endregion Properties

		#region Methods

		/// <summary>
		/// Writes all five flags, including false ones, so a reader never has to assume a default.
		/// </summary>
		public override void Write( Writer writer )
		{
			// The object header uses the inherited _id with generation 0 and pairs with the endobj
			// written at the end.
			writer.Write( this._id );
			writer.Write( " 0 obj" );
			writer.Write( Defs.LineFeed );
			Infragistics.Documents.Reports.PDF.Atoms.Dictionary dict = new Infragistics.Documents.Reports.PDF.Atoms.Dictionary();
			dict.WrapBound = 1;
			// The dictionary keys are written from the private fields, not through the properties.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "HideToolbar" ), new Infragistics.Documents.Reports.PDF.Atoms.Boolean( this._hideToolbar ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "HideMenubar" ), new Infragistics.Documents.Reports.PDF.Atoms.Boolean( this._hideMenubar ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "HideWindowUI" ), new Infragistics.Documents.Reports.PDF.Atoms.Boolean( this._hideWindowUI ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "FitWindow" ), new Infragistics.Documents.Reports.PDF.Atoms.Boolean( this._fitWindow ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "CenterWindow" ), new Infragistics.Documents.Reports.PDF.Atoms.Boolean( this._centerWindow ) );
			dict.Write( writer );
			writer.Write( Defs.LineFeed );
			writer.Write( "endobj" );
			writer.Write( Defs.LineFeed );
		}
		
		#endregion Methods
	}
}
