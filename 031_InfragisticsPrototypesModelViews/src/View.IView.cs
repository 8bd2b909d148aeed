using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Tasks;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Events;
using Infragistics.Prototypes.Model.Runtime;
using Infragistics.Prototypes.Interfaces;

namespace Infragistics.Prototypes.Model.Views {
	public abstract partial class View {


	}
}
