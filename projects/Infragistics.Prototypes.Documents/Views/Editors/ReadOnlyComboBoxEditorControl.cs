using System;
using System.Linq;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    /// <summary>
    /// A drop-down that offers every value of the edited property's enum type (Dock, ListDirection,
    /// Orientation, ...) when no Values are given. The text can only be picked, not typed.
    /// </summary>
    public class ReadOnlyComboBoxEditorControl : EditableComboBoxEditor
    {
        public override Type GetControlExpectedType()
        {
            // Values may be read before the template is applied, so they are loaded here too.
            LoadEnumValues();
            return base.GetControlExpectedType();
        }

        public override void OnApplyTemplate()
        {
            // The base fills the list from Values, so they must be loaded first.
            LoadEnumValues();
            base.OnApplyTemplate();

            if (Content != null)
            {
                Content.IsReadOnly = true;
            }
        }

        private void LoadEnumValues()
        {
            if (Values == null && Property != null && Property.PropertyType.IsEnum)
            {
                LoadValues(Enum.GetValues(Property.PropertyType).Cast<object>());
            }
        }
    }
}
