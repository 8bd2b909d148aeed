/*
 * Builds a Balsamiq curly-brace callout inside an existing model group: a curved polyline along
 * one edge and a text area beside it. ConvertAndAssign stores the group, properties and direction
 * in fields, then runs AddPolyline, AddTextArea and SetBounds in that order. AddPolyline draws a
 * fixed two-segment Bézier path for the direction. SetBounds then measures the text and places
 * both children within the group's original size. Any direction other than "left", "top", "right"
 * or "bottom" leaves the polyline with no path and skips the layout step.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using TextBox = Infragistics.Prototypes.Model.Views.Controls.TextBox;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
	class CurlyLineConverter : BalsamiqControlConverter
	{
		/// <summary>
		/// Depth in layout units of the band along the chosen edge that holds the curly line; the
		/// text area is placed next to this band.
		/// </summary>
		private const int CurlyLineSize = 15;

		private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

		/// <summary>
		/// Per-call state written by ConvertAndAssign and read by the helper methods, so one
		/// instance converts one control at a time and each call overwrites the previous call's
		/// values.
		/// </summary>
		private TextArea _textArea;
		private Polyline _polyline;
		private Bounds _originalBounds;
		private Group _group;
		private BalsamiqControlProperties _properties;
		private string _direction;

		public override void ConvertAndAssign (Control targetObject, BalsamiqControlProperties properties)
		{
			// The as cast yields null for anything that is not a Group, and the GetBounds call
			// below then throws NullReferenceException.
			_group = targetObject as Group;
			_properties = properties;
			// Captured before any child is added; every child bound below is laid out from 0,0
			// within this width and height.
			_originalBounds = _group.GetBounds ();
			// Read once and shared by AddPolyline and SetBounds, so both always act on the same
			// direction.
			_direction = _properties ["direction"];
			// AddPolyline runs first so the polyline is the group's first child, and SetBounds
			// runs last because it needs both children and the text area's font values.
			AddPolyline ();
			AddTextArea ();
			SetBounds ();
		}

		private void AddTextArea ()
		{
			_textArea = new TextArea {
				Text = _properties.Text
			};
			// Foreground is applied first and TextPropertySetter then copies the remaining text
			// properties, including the font values that SetBounds measures with.
			_properties.SetForeground (_textArea);
			new TextPropertySetter (_textArea, _properties).SetProperties ();
            // Assigned after the property setter, so this value stands whatever the setter did to
            // the border.
            _textArea.Border = Colors.Transparent;
			_group.Children.Add (_textArea);
		}

		private void SetBounds ()
		{
			// Measures the text with the font now on the text area, which is why this can only run
			// after AddTextArea.
			var size = _characterWidthMapper.Measure (_textArea.Text, _textArea.FontFamily, _textArea.FontStyle, _textArea.FontSize);
			size.Height += 20; // fudge factor
			// The difference is cast to int before halving, so this is integer division: group
			// height 101 and measured height 30.5 + 20 = 50.5 give (int)50.5 = 50, and 50 / 2 =
			// 25.
			var top = (int)(_originalBounds.Height - size.Height) / 2;

			switch (_direction)
			{
				case "left":
					// The line fills the left band at full group height, and the text starts just
					// right of it at x 15, vertically centred with the top computed above.
					_polyline.SetBounds (Bounds.Create (0, 0, CurlyLineSize, _originalBounds.Height));
					_textArea.SetBounds (Bounds.Create (CurlyLineSize, top, _originalBounds.Width, (int)size.Height));
					_textArea.Align = System.Windows.TextAlignment.Left;
					break;
				case "top":
					// The line spans the full width along the top edge, and the text starts
					// directly below the band at y 15.
					_polyline.SetBounds (Bounds.Create (0, 0, _originalBounds.Width, CurlyLineSize));
					_textArea.SetBounds (Bounds.Create (0, CurlyLineSize, _originalBounds.Width, (int)size.Height));
					_textArea.Align = System.Windows.TextAlignment.Center;
					break;
				case "right":
					// The line sits in the rightmost 15 units, and the text is narrowed by 15 so
					// that its right-aligned edge stops before the line.
					_polyline.SetBounds (Bounds.Create (_originalBounds.Width - CurlyLineSize, 0, CurlyLineSize,
						_originalBounds.Height));
					_textArea.SetBounds (Bounds.Create (0, top, _originalBounds.Width - CurlyLineSize, (int)size.Height));
					_textArea.Align = System.Windows.TextAlignment.Right;
					break;
				case "bottom":
					_polyline.SetBounds (Bounds.Create (0, _originalBounds.Height - CurlyLineSize, _originalBounds.Width,
						CurlyLineSize));
					// Places the text directly above the bottom band: with group height 200 and
					// measured height 50, the line spans y 185 to 200 and the text top is 200 - 15
					// - 50 = 135.
					_textArea.SetBounds (Bounds.Create (0, _originalBounds.Height - CurlyLineSize - (int)size.Height, _originalBounds.Width, (int)size.Height));
					_textArea.Align = System.Windows.TextAlignment.Center;
					break;
			}
		}

		private void AddPolyline ()
		{
			// A new polyline on each call, so segments added by the angle methods never accumulate
			// across conversions.
			_polyline = new Polyline
			{
				Thickness = 3,
                Background = Colors.Transparent
			};
            // Copies the Balsamiq "color" property onto the shape's color property through the
            // shared color converter.
            new BalsamiqColorConverter().ConvertAndAssign(_polyline, Shape.ColorProperty, "color", _properties["color"]);  

			// These angles were determined empirically by running against hardcoded positions.
			switch (_direction)
			{
				case "left":
					SetAngle0 ();
					break;
				case "top":
					SetAngle90 ();
					break;
				case "right":
					SetAngle180 ();
					break;
				case "bottom":
					SetAngle270 ();
					break;
			}
			// Added only after its path is built, and before AddTextArea adds the text.
			_group.Children.Add (_polyline);
		}

		/// <summary>
		/// Defines a path from a start point through two cubic Bézier segments, where the first
		/// segment's end point is where the second segment starts. The second SetBounds call
		/// supersedes the first, and SetBounds at the end of ConvertAndAssign replaces both for the
		/// "left" direction.
		/// </summary>
		private void SetAngle0 ()
		{
			_polyline.SetBounds (Bounds.Create (771, 114, 29, 429));
			_polyline.StartPoint = new Model.Views.Controls.Shapes.Point
			                       {
			                       	X = 104.300003051758,
			                       	Y = 123.5
			                       };

			_polyline.SetBounds (Bounds.Create (257, 52, 18, 228));
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 140.300003051758,
			                        	                	Y = 68.6465148925781
			                        	                },
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 79.1000061035156,
			                        	                	Y = 34.0302429199219
			                        	                },
			                        	EndPoint = new Model.Views.Controls.Shapes.Point
			                        	           {
			                        	           	X = 122.300003051758,
			                        	           	Y = 9.53255462646484
			                        	           }
			                        });
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 80.8999938964844,
			                        	                	Y = -16.5627899169922
			                        	                },
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 138.5,
			                        	                	Y = -61.2976684570313
			                        	                },
			                        	EndPoint = new Model.Views.Controls.Shapes.Point
			                        	           {
			                        	           	X = 104.300003051758,
			                        	           	Y = -105.5
			                        	           }
			                        });
		}

		/// <summary>
		/// Uses integer coordinates: the path starts at (0, 1), passes through (214, 11) where the
		/// two segments join, and ends at (430, 1), with control points above and below that line.
		/// </summary>
		private void SetAngle90 ()
		{
			_polyline.SetBounds (Bounds.Create (195, 155, 430, 27));
			_polyline.StartPoint = new Model.Views.Controls.Shapes.Point (0, 1);
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point (103, 21),
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point (168, -13),
			                        	EndPoint = new Model.Views.Controls.Shapes.Point (214, 11)
			                        });
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point (263, -12),
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point (347, 20),
			                        	EndPoint = new Model.Views.Controls.Shapes.Point (430, 1)
			                        });
		}

		/// <summary>
		/// Same structure as SetAngle0, a start point and two cubic segments; the bounds set here
		/// are replaced by SetBounds during layout for the "right" direction.
		/// </summary>
		private void SetAngle180 ()
		{
			_polyline.StartPoint = new Model.Views.Controls.Shapes.Point
			                       {
			                       	X = 122.699996948242,
			                       	Y = -104.5
			                       };
			_polyline.SetBounds (Bounds.Create (257, 53, 18, 228));
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 86.6999969482422,
			                        	                	Y = -49.6465110778809
			                        	                },
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 147.899993896484,
			                        	                	Y = -15.0302352905273
			                        	                },
			                        	EndPoint = new Model.Views.Controls.Shapes.Point
			                        	           {
			                        	           	X = 104.69999694824,
			                        	           	Y = 9.46744537353516
			                        	           }
			                        });
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 146.100006103516,
			                        	                	Y = 35.5627899169922
			                        	                },
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 88.5,
			                        	                	Y = 80.2976684570313
			                        	                },
			                        	EndPoint = new Model.Views.Controls.Shapes.Point
			                        	           {
			                        	           	X = 122.699996948242,
			                        	           	Y = 124.5
			                        	           }
			                        });
		}

		/// <summary>
		/// Start point plus two cubic segments whose end X values fall from 227.5 to about 113.5 to
		/// -1.5; as with the other directions, these bounds are replaced during layout.
		/// </summary>
		private void SetAngle270 ()
		{
			_polyline.StartPoint = new Model.Views.Controls.Shapes.Point
			                       {
			                       	X = 227.5,
			                       	Y = 19.6999969482422
			                       };

			_polyline.SetBounds (Bounds.Create (152, 158, 228, 18));
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 172.646514892578,
			                        	                	Y = -16.3000030517578
			                        	                },
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 138.030242919922,
			                        	                	Y = 44.8999938964844
			                        	                },
			                        	EndPoint = new Model.Views.Controls.Shapes.Point
			                        	           {
			                        	           	X = 113.532554626465,
			                        	           	Y = 1.69999694824219
			                        	           }
			                        });
			_polyline.Segments.Add (new CubicBezierSegment
			                        {
			                        	ControlPoint1 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 87.4372100830078,
			                        	                	Y = 43.1000061035156
			                        	                },
			                        	ControlPoint2 = new Model.Views.Controls.Shapes.Point
			                        	                {
			                        	                	X = 42.7023315429688,
			                        	                	Y = -14.5
			                        	                },
			                        	EndPoint = new Model.Views.Controls.Shapes.Point
			                        	           {
			                        	           	X = -1.5,
			                        	           	Y = 19.6999969482422
			                        	           }
			                        });
		}
	}
}
