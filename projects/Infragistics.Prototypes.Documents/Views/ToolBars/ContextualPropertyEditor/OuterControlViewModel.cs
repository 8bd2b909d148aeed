using System.Linq;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	// not publicly exposed
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
	public class OuterControlViewModel
	{
		private readonly ViewElement _outerControl;
		private readonly ControlPropertyEditorBoundViewModel _parent;

		/// <summary>
		/// Initializes a new instance of the <see cref="OuterControlViewModel"/> class.
		/// </summary>
		/// <param name="parent">The bound view model.</param>
		/// <param name="outerControl">The outer control view element.</param>
		public OuterControlViewModel(ControlPropertyEditorBoundViewModel parent, ViewElement outerControl)
		{
			_parent = parent;
			_outerControl = outerControl;

			// The label is computed once, here, and is not refreshed later if the element's
			// description changes.
			this.ControlTypeLabel = ViewElementModel.GetDefaultDescription(_outerControl);
			this.Edit = new DelegateCommand(OnEdit);
		}

		/// <summary>
		/// Gets or sets the label for the control type as a string.
		/// </summary>
		public string ControlTypeLabel { get; set; }

		/// <summary>
		/// Gets or sets the EditCommand.
		/// </summary>
		public DelegateCommand Edit { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether we are visualizing the last breadcrumb item
		/// </summary>
		public bool IsLast { get; set; }

		/// <summary>
		/// Edit the OuterContol.
		/// </summary>
		private void OnEdit()
		{
			// A sub-selectable outer control becomes the active cell and is shown as the
			// sub-selected element. Any other control clears the sub-selection and is shown on its
			// own.
			if (_parent.Services.IsSubSelectable(_outerControl))
			{
				_parent.Services.ControlDesignServices.ActivateCell(_outerControl, true);
				// The selection is read after ActivateCell has run, so the list reflects the
				// activation. ToList hands the refresh a fixed copy.
				_parent.UpdateDisplayOnElements(((ISelectionServices)_parent.Services.SelectionServices).Selection.OfType<ViewElement>().ToList(), _outerControl);
			}
			else
			{
				_parent.Services.SelectionServices.ClearSubSelection();
				_parent.UpdateDisplayOnElements(new ViewElement[] { _outerControl }, null);
			}
		}
	}
}
