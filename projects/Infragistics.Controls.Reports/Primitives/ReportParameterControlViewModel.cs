namespace Infragistics.Controls.Reports.Primitives
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// One parameter as the parameters pane shows it: its name, the value typed or picked for it (bound two-way, handed to
    /// the pane's view model, which submits it) and whether it is null.
    /// </summary>
    public class ReportParameterControlViewModel : IReportParameterControlViewModel
    {
        private readonly Parameter _parameter;

        public ReportParameterControlViewModel(ReportParametersViewModel parentViewModel, Parameter parameter)
        {
            this.ParentViewModel = parentViewModel;
            this._parameter = parameter;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName
        {
            get { return this._parameter.DisplayName ?? this._parameter.Name; }
        }

        /// <summary>
        /// The value chosen for the parameter, as text; setting it hands it to the pane's view model.
        /// </summary>
        public string ParameterSelectedValue
        {
            get
            {
                string value;
                this.ParentViewModel.SelectedParameterValues.TryGetValue(this._parameter.Name, out value);
                return value;
            }

            set
            {
                this.ParentViewModel.SetValue(this._parameter.Name, value);
                this.OnPropertyChanged("ParameterSelectedValue");
                this.OnPropertyChanged("NullChecked");
            }
        }

        public bool IsEnabled
        {
            get { return !this._parameter.Disabled && !this.NullChecked; }
        }

        public bool NullChecked
        {
            get { return this._parameter.Nullable && this.ParameterSelectedValue == null; }
            set
            {
                this.ParameterSelectedValue = value ? null : string.Empty;
                this.OnPropertyChanged("IsEnabled");
            }
        }

        public Visibility Visible
        {
            get { return this._parameter.Hidden ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility NullVisible
        {
            get { return this._parameter.Nullable ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// The parameter as the viewer's Parameters hold one: its name and the value chosen.
        /// </summary>
        public Infragistics.Controls.Reports.Parameter Model
        {
            get { return new Infragistics.Controls.Reports.Parameter { ParameterName = this._parameter.Name, ParameterValue = this.ParameterSelectedValue }; }
        }

        public ReportParametersViewModel ParentViewModel { get; private set; }

        public IEnumerable<ParameterValuePair> AvailableValues
        {
            get { return this._parameter.AvailableValues ?? Enumerable.Empty<ParameterValuePair>(); }
        }

        /// <summary>
        /// Whether the text can be read as the parameter's value (its type, or several separated by commas).
        /// </summary>
        public bool ValidateData(string inputValue)
        {
            try
            {
                if (!string.IsNullOrEmpty(inputValue) && this._parameter.ParameterType != null)
                {
                    Parameter.GetParameterSelectedValuesList(this._parameter.ParameterType, inputValue);
                }

                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the value chosen: one that can't be read as the parameter's type throws.
        /// </summary>
        public void ValidateData()
        {
            if (!this.ValidateData(this.ParameterSelectedValue))
            {
                throw new FormatException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: \"{1}\" is not a value of type {2}.", this.DisplayName, this.ParameterSelectedValue, this._parameter.ParameterType.Name));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
