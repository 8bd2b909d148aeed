/*
 * Gives container list items their own control-name view model, a ContainerListItemNameViewModel
 * whose Control is the element passed in.
 */
using Infragistics.Models.Data;

using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.IOS.Design.Services;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class ContainerListItemInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// Builds a new view model on each call and stores nothing on the init object.
		/// </summary>
		public override ControlNameViewModel GetControlNameViewModel(ViewElement model)
		{
			return new ContainerListItemNameViewModel { Control = model };
		}
	}
}
