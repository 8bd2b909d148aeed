/*
 * Supplies design-time metadata for the checkbox model, and reports that only proportional
 * resizing is allowed whenever the checkbox's text is hidden.
 */
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Metadata
{
	public class CheckBoxMetadata : ViewElementMetadata<CheckBox>
	{
		public CheckBoxMetadata( CheckBox control, IDesignManagerHelper helper ) : base( control, helper )
		{ }


		public override bool OnlyProportionalResizeSupported
		{
			get { return !Control.IsTextVisible; }
		}
	}
}
