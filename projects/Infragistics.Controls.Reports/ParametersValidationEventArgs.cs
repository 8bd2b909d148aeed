namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides data for the submit of the parameters pane: the values that failed their validation.
    /// </summary>
    public class ParametersValidationEventArgs : EventArgs
    {
        public ParametersValidationEventArgs(IEnumerable<ParameterValidationError> validationErrors)
        {
            this.ValidationErrors = validationErrors;
        }

        public IEnumerable<ParameterValidationError> ValidationErrors { get; private set; }
    }

    /// <summary>
    /// A parameter value that failed its validation.
    /// </summary>
    public class ParameterValidationError
    {
        public string ParameterDisplayName { get; set; }

        public string ValidationError { get; set; }
    }
}
