using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using Infragistics.Reports.Engine;


namespace Infragistics.Controls.Reports.Primitives
{
    /// <summary>
    /// Defines the interface for the basic operations of a report parameter view model.
    /// </summary>
    public interface IReportParameterControlViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The DisplayName property returns the report name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the current parameter selected value.
        /// </summary>
        string ParameterSelectedValue { get; }

        /// <summary>
        /// Gets a value indicating if this instance is enabled.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [null checked].
        /// </summary>
        bool NullChecked { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        Visibility Visible { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is null visible.
        /// </summary>
        Visibility NullVisible { get; }

        /// <summary>
        /// Gets the parameter model.
        /// </summary>
        Parameter Model { get; }

        /// <summary>
        /// Gets the parent view model.
        /// </summary>
        ReportParametersViewModel ParentViewModel { get; }

        /// <summary>
        /// A list containing all values available for this parameter.
        /// </summary>
        IEnumerable<ParameterValuePair> AvailableValues { get; }

        /// <summary>
        /// Validates the specified input value.
        /// </summary>
        /// <param name="inputValue">The input value.</param>
        /// <returns><c>True</c> if valid.</returns>
        bool ValidateData(string inputValue);

        /// <summary>
        /// Validates the data.
        /// </summary>
        void ValidateData();
    }
}
