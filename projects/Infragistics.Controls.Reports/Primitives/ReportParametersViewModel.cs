namespace Infragistics.Controls.Reports.Primitives
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// The view model of the parameters pane: the report's parameters (each an item whose value the pane's editors bind), the
    /// values chosen for them (by name, as text) and the submit that hands them to the viewer.
    /// </summary>
    public class ReportParametersViewModel : INotifyPropertyChanged
    {
        private List<Parameter> _parameters = new List<Parameter>();
        private List<ReportParameterControlViewModel> _parameterControls = new List<ReportParameterControlViewModel>();

        public ReportParametersViewModel()
        {
            this.SelectedParameterValues = new Dictionary<string, string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the parameters are loaded: whether the pane has any to ask for.
        /// </summary>
        public event EventHandler<ParametersEventArgs> ParametersProcessingFinished;

        /// <summary>
        /// Occurs when a value changes that other parameters' available values depend on.
        /// </summary>
        public event EventHandler ParametersNeedToReload;

        public event EventHandler<ParametersValidationEventArgs> SubmitClicked;

        /// <summary>
        /// The parameters the pane shows: those of the report that are not hidden.
        /// </summary>
        public IEnumerable<Parameter> Parameters
        {
            get { return this._parameters.Where(parameter => !parameter.Hidden); }
        }

        /// <summary>
        /// The pane's items: one for each parameter it shows, with the value its editor binds two-way.
        /// </summary>
        public IEnumerable<IReportParameterControlViewModel> ParameterControls
        {
            get { return this._parameterControls; }
        }

        public IDictionary<string, string> SelectedParameterValues { get; private set; }

        /// <summary>
        /// The values set on the viewer's Parameters, which the pane does not ask for again.
        /// </summary>
        internal IDictionary<string, string> BindedParameterValues { get; set; }

        internal bool ForceHideParametersPane { get; set; }

        public bool CanSubmit
        {
            get { return this._parameters.Count > 0; }
        }

        internal void Reset()
        {
            this._parameters = new List<Parameter>();
            this._parameterControls = new List<ReportParameterControlViewModel>();
            this.SelectedParameterValues = new Dictionary<string, string>(this.BindedParameterValues ?? new Dictionary<string, string>());
            this.OnPropertyChanged("Parameters");
            this.OnPropertyChanged("ParameterControls");
        }

        internal void LoadReportParameters(IEnumerable<Parameter> parameters)
        {
            this._parameters = (parameters ?? Enumerable.Empty<Parameter>()).ToList();
            foreach (var parameter in this._parameters.Where(parameter => !this.SelectedParameterValues.ContainsKey(parameter.Name)))
            {
                this.SelectedParameterValues[parameter.Name] = parameter.Value != null
                    ? Convert.ToString(parameter.Value, CultureInfo.InvariantCulture)
                    : parameter.DefaultValue;
            }

            this._parameterControls = this.Parameters.Select(parameter => new ReportParameterControlViewModel(this, parameter)).ToList();
            this.OnPropertyChanged("Parameters");
            this.OnPropertyChanged("ParameterControls");
            var asked = this.Parameters.Any(parameter => this.BindedParameterValues == null || !this.BindedParameterValues.ContainsKey(parameter.Name));
            var handler = this.ParametersProcessingFinished;
            if (handler != null)
            {
                handler(this, new ParametersEventArgs(asked && !this.ForceHideParametersPane));
            }
        }

        /// <summary>
        /// Sets the value chosen in the pane for the parameter of the given name.
        /// </summary>
        public void SetValue(string parameterName, string value)
        {
            this.SelectedParameterValues[parameterName] = value;
            var parameter = this._parameters.FirstOrDefault(p => p.Name == parameterName);
            var handler = this.ParametersNeedToReload;
            if (parameter != null && parameter.ChildParameters.Any() && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal void Submit()
        {
            var errors = new List<ParameterValidationError>();
            foreach (var parameter in this._parameters)
            {
                string value;
                this.SelectedParameterValues.TryGetValue(parameter.Name, out value);
                if (value == null && !parameter.Nullable || value == string.Empty && !parameter.AllowBlank && parameter.ParameterType != typeof(string))
                {
                    errors.Add(new ParameterValidationError { ParameterDisplayName = parameter.DisplayName ?? parameter.Name, ValidationError = "A value is required." });
                    continue;
                }

                try
                {
                    if (value != null && parameter.ParameterType != null)
                    {
                        Parameter.GetParameterSelectedValuesList(parameter.ParameterType, value);
                    }
                }
                catch (Exception e)
                {
                    errors.Add(new ParameterValidationError { ParameterDisplayName = parameter.DisplayName ?? parameter.Name, ValidationError = e.Message });
                }
            }

            var handler = this.SubmitClicked;
            if (handler != null)
            {
                handler(this, new ParametersValidationEventArgs(errors));
            }
        }

        internal void RaiseSubmitCanExecute()
        {
            this.OnPropertyChanged("CanSubmit");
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
