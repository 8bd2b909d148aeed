using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Line = Infragistics.Prototypes.Model.Views.Controls.Shapes.Line;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
	class LineConverter : BalsamiqControlConverter
	{
		public override void ConvertAndAssign (Control targetObject, BalsamiqControlProperties properties)
		{
			// A target that is not a Line makes this null, and setting Thickness below then throws
			// NullReferenceException.
			var line = targetObject as Line;
			var originalBounds = targetObject.GetBounds ();
			const double lineThickness = 2;
			line.Thickness = lineThickness;
			if (properties["controlTypeID"] == "com.balsamiq.mockups::VRule")
			{
				targetObject.SetBounds (Bounds.Create (originalBounds.Left, originalBounds.Top, (int)line.Thickness, originalBounds.Height));
				line.MovePointTo (1, 0, originalBounds.Height);
			}
			else
			{
				targetObject.SetBounds (Bounds.Create (originalBounds.Left, originalBounds.Top, originalBounds.Width, (int)line.Thickness));
				line.MovePointTo (1, originalBounds.Width, 0);
			}
		}
	}
}
