/*
 * Task that ends the current group edit through the grouping services when a double-click arrives.
 * It subscribes in its constructor, and GroupEditorRootContainer passes this type to its base
 * alongside the Escape task.
 */
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Designers.Layers;
using Infragistics.Designers;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public partial class DoubleClickEndGroupEditAdornerTask : BaseTask
	{
		private readonly ViewDesignerServices _services;

		public DoubleClickEndGroupEditAdornerTask(ViewDesignerServices services)
		{
			_services = services;
			SubscribeAndActivate(DoubleClickInput, OnEndEdit);
		}

		private void OnEndEdit(object sender, ExecutedToolEventArgs e)
		{
			_services.GroupingServices.ExitGroupEdit();
		}
	}
}
