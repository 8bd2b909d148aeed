/*
 * Registers ScreenPart's data type with View as its base type and a factory that builds an empty
 * ScreenPart. GetDataType returns that one shared instance.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views {
	public partial class ScreenPart : View, ITemplate {

		/// <summary>
		/// No member loader is passed, so ScreenPart declares no data properties of its own beyond
		/// those inherited from View.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views", 
			"ScreenPart", 
			DataTypeKind.Normal, 
			typeof(ScreenPart), 
			typeof(View), 
			null, 
			t => new ScreenPart(), 
			null, 
			null);
		public override DataType GetDataType() {
			return DataTypeInstance;
		}
	}
}
