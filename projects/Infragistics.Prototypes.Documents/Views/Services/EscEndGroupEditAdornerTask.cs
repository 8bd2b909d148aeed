/*
 * Task that ends the current group edit through the grouping services when Escape is pressed,
 * subscribing in its constructor.
 */
using System.ComponentModel.Composition;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Designers.Layers;
using Infragistics.Designers;
using Infragistics.Designers.Tools;
using Infragistics.Designers.Input;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class EscEndGroupEditAdornerTask : BaseTask
	{
		private readonly ViewDesignerServices _services;

		public EscEndGroupEditAdornerTask(ViewDesignerServices services)
		{
			_services = services;
			SubscribeAndActivate(EscapeKeyInput, OnEndEdit);
		}

		private void OnEndEdit(object sender, ExecutedToolEventArgs e)
		{
			// The tool parameter must be a GestureData; any other type throws InvalidCastException
			// here.
			GestureData data = (GestureData)e.Parameter;
			_services.GroupingServices.ExitGroupEdit();
			// Flags the Escape gesture as handled once the edit has ended.
			data.Handled = true;
		}
	}
}
