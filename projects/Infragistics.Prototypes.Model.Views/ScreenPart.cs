using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views {
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class ScreenPart : View, ITemplate {
		ViewElement ITemplate.Content => Content;
		ViewElement ITemplate.Control => this;

		protected override IBindScope CreateBindScope() {
			return new ViewBindScope(this);
		}

		protected override DocumentType GetDocumentType() {
			return DocumentType.ScreenPart;
		}
	}
}
