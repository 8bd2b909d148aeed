/*
 * Records one tracked link: which property of which data object, in which open document, refers to
 * which target reference.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.Impl
{
	public class ReferenceToUpdate
	{
		public DataObject SourceDataObject { get; set; }
		public DataProperty SourceProperty { get; set; }
		public DocRef TargetReference { get; set; }
		public OpenItem SourceDocument { get; set; }
	}
}
