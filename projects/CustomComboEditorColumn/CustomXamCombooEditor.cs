/*
 * Adds a Text dependency property to the combo editor and keeps it in step, in both directions,
 * with the text box that its template names "TextBoxPresenter". Changes to Text are written into
 * the box, and typing in the box writes back into Text. OnApplyTemplate finds the box, fills it
 * with any Text set earlier, and hooks up the handler.
 */
using Infragistics.Controls.Editors;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors.Primitives;

namespace CustomComboEditorColumn
{
    public class CustomXamCombooEditor : XamComboEditor
    {
        private SpecializedTextBox m_TextBox;
        public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(CustomXamCombooEditor), new PropertyMetadata(null, OnTextPropertyChanged));

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomXamCombooEditor editor = (CustomXamCombooEditor)d;
            // When Text changed because the user typed, the box already holds the new value, so
            // the comparison skips writing it back into the box.
            if (editor.m_TextBox != null && (string)editor.m_TextBox.GetValue(TextBox.TextProperty) != (string)e.NewValue)
                editor.m_TextBox.SetValue(TextBox.TextProperty, e.NewValue);
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // SetCurrentValue changes Text but leaves any binding on it in place.
            SetCurrentValue(TextProperty, ((TextBox)sender).GetValue(TextBox.TextProperty));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The handler is taken off the previous box first, so a box from an old template stops
            // feeding Text.
            if (m_TextBox != null)
                m_TextBox.TextChanged -= OnTextBoxTextChanged;
            m_TextBox = RelationshipHelper.GetChildByName(this, "TextBoxPresenter") as SpecializedTextBox;
            if (m_TextBox != null)
            {
                if (Text != null)
                    m_TextBox.SetValue(TextBox.TextProperty, Text);
                m_TextBox.TextChanged += OnTextBoxTextChanged;
            }
        }

        public string Text
        {
            // Backed by the registered TextProperty, which is kept in step with the template
            // text box once it is resolved.
            get  {  return (string)GetValue(TextProperty);}
            set {SetValue(TextProperty, value);    }
        } 
    }
}
