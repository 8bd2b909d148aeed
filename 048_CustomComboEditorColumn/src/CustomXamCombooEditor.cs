using Infragistics.Controls.Editors;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors.Primitives;

namespace CustomComboEditorColumn
{
    /// <summary>
    /// Exposes the text typed into the template's text box, which the base combo does not surface
    /// as a dependency property.
    /// </summary>
    public class CustomXamCombooEditor : XamComboEditor
    {
        private SpecializedTextBox m_TextBox;
        public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(CustomXamCombooEditor), null);

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Null until the template is applied or when the template has no part named
            // "TextBoxPresenter".
            m_TextBox = RelationshipHelper.GetChildByName(this, "TextBoxPresenter") as SpecializedTextBox;

        }

        public string Text
        {
            // Reads and writes the template text box directly and throws if it is not yet
            // resolved; the registered TextProperty is not used.
            get  {  return (string)m_TextBox.GetValue(TextBox.TextProperty);}
            set {m_TextBox.SetValue(TextBox.TextProperty, value);    }
        } 
    }
}
