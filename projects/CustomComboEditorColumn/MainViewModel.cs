/*
 * Builds the root view model for the page: a fixed list of attributes, each wrapped in an
 * AttributeViewModel. Each attribute is made from a name, a collection of suggested ValueModel
 * entries and a current ValueModel. The list is filled once in the constructor and exposed through
 * Attributes. Replacing the whole collection through that setter is reported via the
 * PropertyChanged event inherited from ViewModelBase. Adding or removing rows later needs no
 * setter call, because the ObservableCollection raises its own change events.
 */
using System.Collections.ObjectModel;

namespace CustomComboEditorColumn
{
    /// <summary>
    /// Deriving from ViewModelBase supplies PropertyChanged and the protected
    /// OnNotifyPropertyChanged helper that the Attributes setter uses; the class adds no other
    /// notification logic.
    /// </summary>
    public class MainViewModel : ViewModelBase /* or inherit from INotifyPropertyChanged interface */
    {
        #region Private member
        /// <summary>
        /// Backing store for Attributes; it is set in the constructor and afterwards changes only
        /// through the property setter, so every later replacement is announced.
        /// </summary>
        private ObservableCollection<AttributeViewModel> m_Attributes;
        #endregion // Private members

        #region Public properties
        /// <summary>
        /// Holds one entry per row; every get returns the same instance, so callers that add or
        /// remove items change the shown data in place.
        /// </summary>
        public ObservableCollection<AttributeViewModel> Attributes
        {
            get { return m_Attributes; }
            set
            {
                // The check compares references, so assigning the collection already held raises
                // nothing. Assigning a new collection with identical contents still raises a
                // change, and a null value is accepted and announced like any other.
                if (m_Attributes != value)
                {
                    // The field is stored before the event fires, so handlers that read Attributes
                    // see the new collection.
                    m_Attributes = value;
                    // The string has to match the property name exactly, since listeners compare
                    // it with the name they bound to; renaming the property without updating it
                    // silences the notification.
                    OnNotifyPropertyChanged("Attributes");
                }
            }
        }
        #endregion // Public properties

        /// <summary>
        /// Runs once per instance and leaves Attributes populated, so any view bound after
        /// construction sees the full list at once.
        /// </summary>
        public MainViewModel()
        {
            #region Create Data
            // Assigning the field rather than the property skips OnNotifyPropertyChanged, since
            // nothing can be subscribed yet. The list holds 23 attributes: five named ones, then
            // XAttribut6 to XAttribut23. These alternate between three and four suggestions, with
            // Value1 as the current value on even numbers and an empty description on odd ones.
            // Each current value is a fresh ValueModel with default reference equality, so
            // Height's current 13 is a different object from the suggested 13. The current value
            // may also lie outside the suggestions: Material holds Steel while offering Iron,
            // Plastic and Wood.
            m_Attributes = new ObservableCollection<AttributeViewModel>
            {
                
                new AttributeViewModel(new AttributeModel("Height", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("13"), new ValueModel("16"), new ValueModel("38")}, new ValueModel("13"))),
                new AttributeViewModel(new AttributeModel("Width", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("1234"), new ValueModel("456"), new ValueModel("468"), new ValueModel("67")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("CompanyName", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Siemens"), new ValueModel("Acer"), new ValueModel("Micro")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("Location", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Toronto"), new ValueModel("London"), new ValueModel("Paris"), new ValueModel("Berlin")}, new ValueModel("Paris"))),
                new AttributeViewModel(new AttributeModel("Material", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Iron"), new ValueModel("Plastic"), new ValueModel("Wood")}, new ValueModel("Steel"))),
                new AttributeViewModel(new AttributeModel("XAttribut6", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut7", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut8", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut9", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut10", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut11", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut12", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut13", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut14", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut15", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut16", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut17", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut18", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut19", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut20", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut21", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty))),
                new AttributeViewModel(new AttributeModel("XAttribut22", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3")}, new ValueModel("Value1"))),
                new AttributeViewModel(new AttributeModel("XAttribut23", new ObservableCollection<ValueModel>()
                                                                    {new ValueModel("Value1"), new ValueModel("Value2"), new ValueModel("Value3"), new ValueModel("Value4")}, new ValueModel(string.Empty)))

            };
            #endregion // Create Data
        }
    }
}
