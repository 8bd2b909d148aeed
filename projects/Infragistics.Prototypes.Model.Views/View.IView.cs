using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views {
	public abstract partial class View {


	}
}
