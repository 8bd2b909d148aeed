/*
 * A check-box property editor with its own style key. It carries two string dependency properties,
 * CheckedText and UncheckedText, for its template to display. Both are registered with null
 * metadata, so each defaults to null and has no change callback. Choosing which text to show is
 * left to the template.
 */
using Infragistics.Models.PropertyEditor.EditControls;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class DoubleTextCheckBoxEditor : CheckBoxEditor
    {
        public static readonly DependencyProperty CheckedTextProperty = DependencyProperty.Register(
            "CheckedText",
            typeof(string),
            typeof(DoubleTextCheckBoxEditor),
            null);

        public static readonly DependencyProperty UncheckedTextProperty = DependencyProperty.Register(
            "UncheckedText",
            typeof(string),
            typeof(DoubleTextCheckBoxEditor),
            null);

        public DoubleTextCheckBoxEditor()
        {
            // Unlike editors that reuse CheckBoxEditor's style, this one looks up a style keyed to
            // its own type.
            this.DefaultStyleKey = typeof(DoubleTextCheckBoxEditor);
        }

        public string CheckedText 
        {
            get { return (string)GetValue(CheckedTextProperty); }
            set { SetValue(CheckedTextProperty, value); }
        }

        public string UncheckedText
        {
            get { return (string)GetValue(UncheckedTextProperty); }
            set { SetValue(UncheckedTextProperty, value); }
        }
    }
}
