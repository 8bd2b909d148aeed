/*
 * Splits a title-window group into a header rectangle of "topheight", a label at (6, 4), a content
 * container and a footer rectangle of "bottomheight", added in that order. For example, height 300
 * with top 30 and bottom 40 puts the content at y 30 with height 230 and the footer at y 260.
 */
using System.Globalization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
	class TitleWindowConverter : BalsamiqControlConverter
	{
		public override void ConvertAndAssign (Control targetObject, BalsamiqControlProperties properties)
		{
			// int.Parse with the invariant culture throws FormatException on non-integer text and
			// ArgumentNullException on a null value.
			var bottomHeight = int.Parse (properties["bottomheight"], CultureInfo.InvariantCulture);
			var topHeight = int.Parse (properties["topheight"], CultureInfo.InvariantCulture);
			var text = properties["text"];

			var group = targetObject as Group;
			var originalBounds = (group).GetBounds ();

			var header = new Rectangle {
				Thickness = new Thickness (2),
			};
			header.SetBounds (Bounds.Create (0, 0, originalBounds.Width, topHeight));
			group.Children.Add (header);

			var label = new Label {
				Text = text,
			};
			// The -1 width and height are passed to CreateAutoSize, leaving the label's size to
			// that auto-size bounds.
			label.SetBounds (Bounds.CreateAutoSize (6, 4, -1, -1));
			group.Children.Add (label);

			var contentArea = new ContainerBox {
				Thickness = new Thickness (2, 0, 2, 0)
			};
			contentArea.SetBounds (Bounds.Create (0, topHeight, originalBounds.Width,
			                                      originalBounds.Height - bottomHeight - topHeight));
			group.Children.Add (contentArea);

			var footer = new Rectangle {
				Thickness = new Thickness (2),
			};
			footer.SetBounds (Bounds.Create (0, originalBounds.Height - bottomHeight, originalBounds.Width, bottomHeight));
			group.Children.Add (footer);
		}
	}
}
