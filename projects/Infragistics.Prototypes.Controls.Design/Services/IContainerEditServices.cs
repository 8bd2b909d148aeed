/*
 * Service that takes a view element for container editing and returns a ViewElement.
 */
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Services
{
	public interface IContainerEditServices
	{
		ViewElement EditContainer( ViewElement element );
	}
}
