namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// A parameter of a report being processed: the values selected for it and the values it may take, as the viewer's
    /// parameters pane shows them.
    /// </summary>
    [DataContract]
    public class Parameter
    {
        private readonly List<Parameter> _childParameters = new List<Parameter>();

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        public Type ParameterType { get; set; }

        /// <summary>
        /// The parameter's type by name, as it goes to the report server's client: a Type is no data contract.
        /// </summary>
        [DataMember(Name = "ParameterType")]
        private string ParameterTypeName
        {
            get { return this.ParameterType == null ? null : this.ParameterType.FullName; }
            set { this.ParameterType = value == null ? null : Type.GetType(value); }
        }

        [DataMember]
        public bool Nullable { get; set; }

        [DataMember]
        public bool AllowBlank { get; set; }

        [DataMember]
        public bool Hidden { get; set; }

        [DataMember]
        public bool Disabled { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the selected values, of the parameter's type; null when none is selected.
        /// </summary>
        public IEnumerable<object> SelectedValues { get; set; }

        [DataMember]
        public ObservableCollection<ParameterValuePair> AvailableValues { get; set; }

        /// <summary>
        /// Gets the parameters whose values depend on this one's.
        /// </summary>
        public IEnumerable<Parameter> ChildParameters
        {
            get { return this._childParameters; }
        }

        /// <summary>
        /// Gets the value expressions read: the single selected value, or all of them when there are several.
        /// </summary>
        public object Value
        {
            get
            {
                var values = (this.SelectedValues ?? Enumerable.Empty<object>()).ToArray();
                return values.Length == 1 ? values[0] : values.Length == 0 ? null : values;
            }
        }

        public void AddAvailableValue(ParameterValuePair pair)
        {
            (this.AvailableValues ?? (this.AvailableValues = new ObservableCollection<ParameterValuePair>())).Add(pair);
        }

        public bool ContainsChildParameter(Parameter parameter)
        {
            return this._childParameters.Contains(parameter);
        }

        public void AddChildParameter(Parameter parameter)
        {
            this._childParameters.Add(parameter);
        }

        /// <summary>
        /// Reads the values of a parameter of <paramref name="parameterType"/> from their text: invariant culture,
        /// separated by commas.
        /// </summary>
        public static IEnumerable<object> GetParameterSelectedValuesList(Type parameterType, string values)
        {
            if (values == null)
            {
                return null;
            }

            var texts = parameterType == typeof(string) ? new[] { values } : values.Split(',');
            return texts.Select(text => parameterType == typeof(string) ? text : Convert.ChangeType(text.Trim(), parameterType, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// Checks that the values given for the parameters can be read as their types.
        /// </summary>
        public static void ValidateParametersSelectedValues(IDictionary<string, string> parameters, IEnumerable<Infragistics.Reports.Parameter> definitions)
        {
            if (parameters == null)
            {
                return;
            }

            foreach (var definition in definitions)
            {
                string value;
                if (!parameters.TryGetValue(definition.Name, out value))
                {
                    continue;
                }

                try
                {
                    GetParameterSelectedValuesList(definition.DataType, value);
                }
                catch (Exception e)
                {
                    var error = new ParameterValueEngineError(definition.Name, ErrorSeverity.Error);
                    throw new InternalEngineException(error.Message, e);
                }
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// A value a parameter may take, with the label the user sees.
    /// </summary>
    [DataContract]
    public class ParameterValuePair
    {
        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
