/*
 * Serializes a PDF action that opens a URI, written as an indirect object numbered by the
 * inherited _id with generation 0.
 */
using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.PDF
{
	// class URIAction
	internal class URIAction : Action
	{
		#region Member Variables

		private string _uri;

		#endregion Member Variables

		#region Constructor

		public URIAction( string uri )
		{
			// The URI is checked only here, and the field is assigned nowhere else, so Write
			// always has a non-null string to emit.
			if ( uri == null ) throw new ArgumentNullException( "uri" );
			this._uri = uri;
		}

		#endregion Constructor

		#region Methods

		public override void Write( Writer writer )
		{
			writer.Write( this._id );
			writer.Write( " 0 obj" );
			writer.Write( Defs.LineFeed );
			Infragistics.Documents.Reports.PDF.Atoms.Dictionary dict = new Infragistics.Documents.Reports.PDF.Atoms.Dictionary();
			dict.WrapBound = 1;
			// Type, the action subtype S, and the URI target go into one dictionary, written
			// between the obj header and endobj.
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "Type" ), new Infragistics.Documents.Reports.PDF.Atoms.Name( "Action" ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "S" ), new Infragistics.Documents.Reports.PDF.Atoms.Name( "URI" ) );
			dict.Add( new Infragistics.Documents.Reports.PDF.Atoms.Name( "URI" ), new Infragistics.Documents.Reports.PDF.Atoms.String( this._uri ) );
			dict.Write( writer );
			writer.Write( Defs.LineFeed );
			writer.Write( "endobj" );
			writer.Write( Defs.LineFeed );
		}

		#endregion Methods
	}
}
