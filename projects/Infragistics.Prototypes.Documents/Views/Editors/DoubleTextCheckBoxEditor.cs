/*
 * Checkbox property editor with two string dependency properties, CheckedText and UncheckedText,
 * for the text shown in each state.
 */
using System.Windows;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class DoubleTextCheckBoxEditor : CheckBoxEditor
    {
        #region Public Properties

        /// <summary>
        /// Registered with no metadata, so the default value is null until set.
        /// </summary>
        public static readonly DependencyProperty CheckedTextProperty =
            DependencyProperty.Register("CheckedText", typeof(string), typeof(DoubleTextCheckBoxEditor), null);

        public string CheckedText
        {
            get { return (string)GetValue(CheckedTextProperty); }
            set { SetValue(CheckedTextProperty, value); }
        }

        public static readonly DependencyProperty UncheckedTextProperty =
            DependencyProperty.Register("UncheckedText", typeof(string), typeof(DoubleTextCheckBoxEditor), null);

        public string UncheckedText
        {
            get { return (string)GetValue(UncheckedTextProperty); }
            set { SetValue(UncheckedTextProperty, value); }
        }

        #endregion // Public Properties

        #region Constructor

        public DoubleTextCheckBoxEditor()
        {
            // Uses its own style key, unlike the base editor, so its template can show CheckedText
            // and UncheckedText.
            DefaultStyleKey = typeof(DoubleTextCheckBoxEditor);
        }

        #endregion // Constructor
    }
}
