using System.Collections.Generic;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Summary description for FontReferenceCollection.
	/// </summary>
    internal class FontReferenceCollection : List<FontReference>
	{
		#region Constructors
        public FontReferenceCollection()
		{
		}
		#endregion
	}
}
