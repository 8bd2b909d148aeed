/*
 * Holds one text value, used both as a suggestion and as an attribute's current value. It keeps
 * default reference equality, so two instances with equal text are not equal.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CustomComboEditorColumn
{
    public class ValueModel
    {
        private string m_ValueDescription;
        public string ValueDescription
        {
            get { return m_ValueDescription; }
            set { m_ValueDescription = value; }
        }

        public ValueModel()
        {
        }
        public ValueModel(string description)
        {
            this.m_ValueDescription = description;
        }
    }
}
