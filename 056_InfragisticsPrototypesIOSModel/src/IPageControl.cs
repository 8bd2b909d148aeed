using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views;
namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents an interface that allows manipulating the button collection of a page control.
	/// </summary>
	public interface IPageControl
	{
		/// <summary>
        /// Gets the button collection within the page control.
        /// </summary>
        ViewElement Buttons { get; }
	}	
}
