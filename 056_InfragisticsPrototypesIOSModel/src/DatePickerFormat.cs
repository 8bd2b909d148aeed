using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
	/// Represents an enumeration of date picker formats.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum DatePickerFormat
    {
		/// <summary>
		/// Specifies that the picker formats the value as a date and time.
		/// </summary>
        DateTime,
		/// <summary>
		/// Specifies that the picker formats the value as a date.
		/// </summary>
        Date,
		/// <summary>
		/// Specifies that the picker formats the value as a time.
		/// </summary>
        Time,
    }
}
