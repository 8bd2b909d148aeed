/*
 * Formats one cross-reference entry: a ten-digit zero-padded offset, a five-digit zero-padded
 * generation number, and an f or n flag.
 */
using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.PDF
{
	// class XRef
	internal class XRef
	{
		#region Properties

		private Int32 _offset;
		private Int32 _generationId;
		
		#endregion Properties
		
		#region Constructor

		public XRef( Int32 offset, Int32 generationId )
		{
			this._offset = offset;
			this._generationId = generationId;
		}
		
		#endregion Constructor
		
		#region Methods

		public string ResourceName()
		{
			string o = this._offset.ToString();
			string g = this._generationId.ToString();
			
			// For example, offset 1234 and generation 0 give 0000001234 00000 n followed by a
			// space. The trailing space belongs to the fixed-width entry.
			string reference = new string( '0', 10 - o.Length ) + o + " " + new string( '0', 5 - g.Length ) + g;
			// The flag is f only when the generation equals Defs.DeleteGenerationId.
			if ( this._generationId == Defs.DeleteGenerationId ) reference += " f "; else reference += " n ";
			
			return reference;
		}
	
		#endregion Methods
	}
}
