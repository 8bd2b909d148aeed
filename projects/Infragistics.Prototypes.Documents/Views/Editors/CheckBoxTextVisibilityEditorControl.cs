/*
 * Edits a CheckBox model's boolean property. After each write it resizes the checkbox's bounds
 * from its IsTextVisible state. With text visible, width and height are set to 0. Without text,
 * the size is taken from the rendered visual's box size. Position and min/max limits are kept in
 * both cases.
 */
#region Using directives

using System.Windows;

using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.PropertyEditor.EditControls;

#endregion

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class CheckBoxTextVisibilityEditorControl : CheckBoxEditor
    {
        private readonly DesignerServices _services;

        public CheckBoxTextVisibilityEditorControl(DesignerServices services)
        {
            _services = services;
            // The style of the base CheckBoxEditor is reused, so no template of its own is needed.
            DefaultStyleKey = typeof(CheckBoxEditor);
        }

        #region Methods

        public override void SetPropertyValue(object obj, object value)
        {
            base.SetPropertyValue(obj, value);
            // Runs after the base write so that IsTextVisible already holds the new value.
            OnValueChanged((CheckBox)obj);
        }

        protected void OnValueChanged(CheckBox checkbox)
        {
            var bounds = BoundsHelper.GetBounds(checkbox);

            if (checkbox.IsTextVisible)
            {
                // Left, top and the min/max limits are copied over unchanged. Width and height
                // become 0, and the two trailing flags are passed as true.
                BoundsHelper.SetBounds(checkbox, Model.Primitives.Bounds.Create(bounds.Left, bounds.Top, 0, 0,
                    bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight,true,true));
            }
            else
            {
                // The visual must be a CustomCheckBox, since the cast would otherwise throw. Its
                // box width and height are truncated to int for the new bounds, and the two
                // trailing flags are passed as false.
                var checkboxVisual = (CustomCheckBox)_services.ToVisual(checkbox);
                BoundsHelper.SetBounds(checkbox, Model.Primitives.Bounds.Create(bounds.Left, bounds.Top, (int)checkboxVisual.BoxWidth, (int)checkboxVisual.BoxHeight,
                    bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false));
            }
        }

        #endregion // Methods
    }
}
