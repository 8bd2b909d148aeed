using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views;
namespace Infragistics.Prototypes.IOS.Model
{	
	/// <summary>
	/// Represents an interface that allows hiding and showing a picker data control.
	/// </summary>
	public interface IDisplaysPicker
	{
		/// <summary>
        /// Gets or sets whether the picker is visible.
        /// </summary>
		bool ShowPicker { get; set; }
	}	
}
