/*
 * Stores a checkbox's text-visibility value and then resizes the model checkbox to match. When
 * text is visible, Left, Top and the min/max limits are kept, width and height are set to 0, and
 * both trailing flags are true. When text is hidden, the bounds shrink to the size of the rendered
 * box, with both flags false.
 */
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class CheckBoxTextVisibilityEditorControl : CheckBoxEditor
    {
        private DesignerServices _services;

        public CheckBoxTextVisibilityEditorControl(DesignerServices services)
        {
            _services = services;
            // This reuses the base CheckBoxEditor style rather than defining a style of its own.
            this.DefaultStyleKey = typeof(CheckBoxEditor);
        }

        public override void SetPropertyValue(object obj, object value)
        {
            // The base call runs first, so the IsTextVisible value read in OnValueChanged is
            // already the new one.
            base.SetPropertyValue(obj, value);
            Model.Views.Controls.CheckBox checkbox = (Model.Views.Controls.CheckBox)obj;
            OnValueChanged(checkbox);
        }

        protected void OnValueChanged(Model.Views.Controls.CheckBox checkbox)
        {
            Model.Primitives.Bounds bounds = BoundsHelper.GetBounds(checkbox);

            if (checkbox.IsTextVisible)
            {
                BoundsHelper.SetBounds(checkbox, Model.Primitives.Bounds.Create(bounds.Left, bounds.Top,
                    0, 0, bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, true, true));
            }
            else
            {
                // The visual must be a CustomCheckBox. The cast to int truncates its box size, so
                // a BoxWidth of 16.7 becomes a width of 16.
                var customCheckBox = (CustomCheckBox)_services.ToVisual(checkbox);
                BoundsHelper.SetBounds(checkbox, Model.Primitives.Bounds.Create(bounds.Left, bounds.Top,
                    (int)customCheckBox.BoxWidth, (int)customCheckBox.BoxHeight, bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false));
            }
        }
    }
}
