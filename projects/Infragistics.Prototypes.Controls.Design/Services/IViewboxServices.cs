/*
 * Sets an editable container's content size when its bounds change from old to new; one overload
 * also takes a content padding Thickness.
 */
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Controls.Design.Services
{
	public interface IViewboxServices
	{
		void SetContentSizeForNewBounds(IEditableContainer container, Bounds oldBounds, Bounds newBounds, Thickness contentPadding);
		void SetContentSizeForNewBounds(IEditableContainer container, Bounds oldBounds, Bounds newBounds);
	}
}
