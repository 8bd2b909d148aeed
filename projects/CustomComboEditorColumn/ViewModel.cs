/*
 * Provides the grid's row view model. AttributeViewModel wraps an AttributeModel and exposes its
 * name, its suggested values and a validated SelectedValue. The base class stores validation
 * messages per property name, implements INotifyDataErrorInfo, and raises ErrorsChanged plus a
 * HasErrors change whenever the stored errors change. ValueConverter maps a ValueModel to its
 * description text and turns any text back into a new ValueModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;

namespace CustomComboEditorColumn
{
    public abstract class NotifyDataErrorInfoViewModelBase : ViewModelBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// Maps a property name to its error messages. A key exists only while its list is
        /// non-empty, which is what HasErrors relies on.
        /// </summary>
        Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();

        protected NotifyDataErrorInfoViewModelBase()
            : base() { }

        public void AddErrorForProperty(string propertyName, string error)
        {
            if (!this.errors.ContainsKey(propertyName))
                this.errors[propertyName] = new List<string>();

            // A message that is already stored is ignored and raises no event. A new message goes
            // to the front, so the latest error is listed first.
            if (!this.errors[propertyName].Contains(error))
            {
                this.errors[propertyName].Insert(0, error);
                this.OnNotifyPropertyChanged("HasErrors");
                this.RaiseErrorsChanged(propertyName);
            }
        }

        public void RemoveErrorsForProperty(string propertyName)
        {
            if (this.errors.ContainsKey(propertyName))
            {
               // Clearing always leaves the count at zero, so the key is always removed, and
               // HasErrors turns false once no other property has errors.
               this.errors[propertyName].Clear();
                if (this.errors[propertyName].Count == 0)
                {
                    this.errors.Remove(propertyName);
                }
                this.OnNotifyPropertyChanged("HasErrors");
                this.RaiseErrorsChanged(propertyName);
            }
        }

        #region INotifyDataErrorInfo Members

        private void RaiseErrorsChanged(string propertyName)
        {
            if (this.ErrorsChanged != null)
                this.ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // Returns null rather than an empty sequence for a null or empty name, or for a
            // property that has no errors.
            if (string.IsNullOrEmpty(propertyName) ||
                !errors.ContainsKey(propertyName))
                return null;

            return errors[propertyName];
        }

        public bool HasErrors
        {
            get { return errors.Any(); }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #endregion INotifyDataErrorInfo Members
    }

    public class AttributeViewModel : NotifyDataErrorInfoViewModelBase
    {
        private AttributeModel m_Attribute;

        private static readonly System.Text.RegularExpressions.Regex _AlphaNumericRegex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z][a-zA-Z]+$");
        private static readonly System.Text.RegularExpressions.Regex _NumberRegex=  new System.Text.RegularExpressions.Regex(@"^\d+$");

        private ValueModel _SelectedValue;

        public string Name
        {
            get
            {
                return m_Attribute.Name;
            }
        }

        public ObservableCollection<ValueModel> Values
        {
            get
            {
                return m_Attribute.SuggestedValues;
            }
        }

        public ValueModel SelectedValue 
        {
            get
            {
                return _SelectedValue;
            }
            set
            {
                // Assigning the value the attribute already holds does nothing and raises no
                // change notification.
                if (m_Attribute.Value != value)
                {
                    if (value != null)
                    {
                        // On success the attribute takes the value. The selection becomes the
                        // first suggested entry with the same description, and is null when no
                        // entry matches.
                        if (IsValid(value))
                        {
                            m_Attribute.Value = value;
                            _SelectedValue = Values.FirstOrDefault(val => val.ValueDescription == m_Attribute.Value.ValueDescription);
                        }
                        else
                        {
                            // A rejected value leaves the attribute's value unchanged. A
                            // placeholder entry is inserted at the front of Values and selected,
                            // while the error stays recorded for SelectedValue.
                            _SelectedValue = new ValueModel("ErsatzValue");
                            Values.Insert(0, _SelectedValue);
                        }
                    }
                    else
                    {
                        // Clearing the selection also drops any stored error.
                        RemoveErrorsForProperty("SelectedValue");
                        m_Attribute.Value = null;
                        _SelectedValue = null;
                    }

                    OnNotifyPropertyChanged("SelectedValue");
                }
            }
        }

        public AttributeViewModel()
        {
        }

        public AttributeViewModel(AttributeModel attribute)
        {
            m_Attribute = attribute;
            // A null Value leaves the selection empty; otherwise the list entry with the same
            // description is selected.
            _SelectedValue = m_Attribute.Value == null ? null : Values.FirstOrDefault(val => val.ValueDescription == m_Attribute.Value.ValueDescription);
        }

        private bool IsValid(ValueModel value)
        {
            string currentError = null;
            // Only these five attribute names are checked, and values of any other attribute
            // always pass.
            if (m_Attribute.Name == "CompanyName" || m_Attribute.Name == "Location" || m_Attribute.Name == "Material")
            {
               // The pattern needs two or more ASCII letters and nothing else: "Oak" passes, while
               // "A" and "Oak 2" fail.
               if(!_AlphaNumericRegex.IsMatch(value.ValueDescription))
               {
                   currentError = "Not a string!";
               }
            }

            if (m_Attribute.Name == "Height" || m_Attribute.Name == "Width")
            {
               // Only one or more digits pass: "120" passes, while "12.5" and "-3" fail.
               if(!_NumberRegex.IsMatch(value.ValueDescription))
               {
                   currentError = "Not a Number";
               }
            }

            if (!String.IsNullOrEmpty(currentError))
            {
                // A failed check records the message, shows it in a message box and rejects the
                // value. A passing check clears earlier errors for SelectedValue.
                AddErrorForProperty("SelectedValue", currentError);
                System.Windows.MessageBox.Show(currentError);
                return false;
            }

            RemoveErrorsForProperty("SelectedValue");
            return true;
  
        }
    }

    public class ValueConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            var valueModel = value as ValueModel;
            if (valueModel != null)
            {
                return valueModel.ValueDescription;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            var text = value as string;
            if (String.IsNullOrEmpty(text))
            {
                // Null or empty text becomes a ValueModel with an empty description, so
                // ConvertBack never returns null.
                return new ValueModel(String.Empty);
            }
            return new ValueModel(text);
        }
    }
}
