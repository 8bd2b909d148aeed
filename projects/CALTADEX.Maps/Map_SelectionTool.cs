/*
 * Selection tools draw a shape on a map while the user drags, keep a whole-number bounding box of
 * the selection, and hit-test points against the drawn shape. A caller adds BasicElement to the
 * visual tree, calls BeginSelection with the start point and ChangeSelection for each move, then
 * reads the bounds with GetSelectionFrame. The polygon tool adds each point as a vertex and grows
 * its box; the rectangle tool redraws from the start point to the current point.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CALTADEX.Maps
{
	public abstract class SelectionTool
	{
		/// <summary>
		/// PointIntoSelectionRegion hit-tests against this shape, and both tools return the same
		/// instance on every call.
		/// </summary>
		public abstract FrameworkElement BasicElement { get; }

		public abstract void BeginSelection(Point Point);

		public abstract void ChangeSelection(Point Point);

		public abstract void GetSelectionFrame(out Point TopLeft, out Point BottomRight);

		/// <summary>
		/// Point is given in the coordinates of BasicElement's parent, and the result is true only
		/// when the shape itself is among the elements hit there.
		/// </summary>
		public virtual bool PointIntoSelectionRegion(Point Point)
		{
			// Hit testing needs root coordinates; BasicElement must already be in a visual tree
			// with a UIElement parent.
			Point PointOnMap = ((UIElement)BasicElement.Parent).TransformToVisual(Application.Current.RootVisual).Transform(Point);
			foreach (UIElement el in VisualTreeHelper.FindElementsInHostCoordinates(PointOnMap, Application.Current.RootVisual))
			{
				// Exact hit test against the drawn shape, so for polygons concave or self-crossing
				// areas follow the fill rule.
				if (el == BasicElement) return true;
			}
			return false;
		}
	}

	public class PolygonSelection : SelectionTool
	{
		System.Windows.Shapes.Polygon SelectedArea;
		/// <summary>
		/// Bounding box truncated to int: Left and Top are the minimum corner, and Width and Height
		/// reach right and down from it.
		/// </summary>
		int Width, Height, Left, Top;

		public PolygonSelection()
		{
			SelectedArea = new System.Windows.Shapes.Polygon();
			SelectedArea.Fill = new SolidColorBrush(Color.FromArgb(128, 0, 0, 255));
			SelectedArea.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
			SelectedArea.CacheMode = new BitmapCache();
		}

		public override FrameworkElement BasicElement
		{
			get { return SelectedArea; }
		}

		public override void BeginSelection(Point Point)
		{
			// Clearing the points starts a new shape, with a zero-size box at the start point.
			SelectedArea.Points.Clear();
			SelectedArea.Points.Add(Point);

			Left = (int)Point.X;
			Top = (int)Point.Y;
			Width = 0;
			Height = 0;
		}

		public override void ChangeSelection(Point Point)
		{
			SelectedArea.Points.Add(Point);
			// Example: Left 10 and Width 20 give a right edge of 30; a point at X 4 makes Width 26
			// and Left 4, so the right edge stays at 30.
			if (Point.X < Left) { Width += Left - (int)Point.X; Left = (int)Point.X; }
			if (Point.Y < Top) { Height += Top - (int)Point.Y; Top = (int)Point.Y; }
			// Compares against the right and bottom edges after Left or Top may have moved;
			// shrinking Left widens Width by the same amount, so the right edge stays put.
			if (Point.X > Left + Width) Width = (int)Point.X - Left;
			if (Point.Y > Top + Height) Height = (int)Point.Y - Top;
		}

		public override void GetSelectionFrame(out Point TopLeft, out Point BottomRight)
		{
			TopLeft = new Point(Left, Top);
			BottomRight = new Point(Left + Width, Top + Height);
		}

	}

	public class RectangleSelection : SelectionTool
	{
		System.Windows.Shapes.Rectangle SelectedArea;
		Point SelectionStartPoint;
		int Width, Height, Left, Top;

		public RectangleSelection()
		{
			SelectedArea = new System.Windows.Shapes.Rectangle();
		}

		public override FrameworkElement BasicElement
		{
			get { return SelectedArea; }
		}

		public override void BeginSelection(Point Point)
		{
			// Only the anchor is stored here; size and position come from ChangeSelection.
			SelectionStartPoint = Point;
		}

		public override void ChangeSelection(Point Point)
		{
			// Example: start (50,40) and current (20,70) give Width 30, Height 30, Left 20, Top
			// 40, so a drag in any direction gives a positive size.
			Width = (int)System.Math.Abs(Point.X - SelectionStartPoint.X);
			Height = (int)System.Math.Abs(Point.Y - SelectionStartPoint.Y);
			Left = (int)System.Math.Min(Point.X, SelectionStartPoint.X);
			Top = (int)System.Math.Min(Point.Y, SelectionStartPoint.Y);
			SelectedArea.Width = Width;
			SelectedArea.Height = Height;
			Canvas.SetLeft(SelectedArea, Left);
			Canvas.SetTop(SelectedArea, Top);
		}

		public override void GetSelectionFrame(out Point TopLeft, out Point BottomRight)
		{
			TopLeft = new Point(Left, Top);
			BottomRight = new Point(Left + Width, Top + Height);
		}

	}

}
