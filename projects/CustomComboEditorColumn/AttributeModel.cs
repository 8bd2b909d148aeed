/*
 * Holds one attribute as plain data: a name, the collection of suggested ValueModel entries and
 * the currently chosen ValueModel. Its properties raise no change notifications, so edits made
 * through them are not announced to bound views.
 */
using System.Collections.ObjectModel;

namespace CustomComboEditorColumn
{
    public class AttributeModel
    {
        #region Private Members
        private string m_Name;
        private ObservableCollection<ValueModel> m_SuggestedValues;
        private ValueModel m_Value;
        #endregion // Private Members

        #region Public Properties
        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
        public ObservableCollection<ValueModel> SuggestedValues
        {
            get { return this.m_SuggestedValues; }
            set { this.m_SuggestedValues = value; }
        }
        public ValueModel Value
        {
            get { return this.m_Value; }
            set { this.m_Value = value; }
        }
        #endregion // Public Properties

        public AttributeModel()
        {
        }

        /// <summary>
        /// The collection and value are stored by reference as given, so later changes to the
        /// passed collection show through SuggestedValues.
        /// </summary>
        public AttributeModel(string name, ObservableCollection<ValueModel> values, ValueModel value)
        {
            this.Name = name;
            this.SuggestedValues = values;
            this.Value = value;
        }
    }
}
