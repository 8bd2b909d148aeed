/*
 * Builds a Balsamiq round-button style control inside a target Group. It draws a background
 * outline chosen by the "shape" property, then places an optional icon and an optional text label
 * over it. ConvertAndAssign stores the group, the properties, an origin-based box matching the
 * group's size and the alignment in fields, and every helper reads those fields, so it must run
 * first. The shape is added to the group before the icon and label. Content is placed horizontally
 * through GetLeftMargin and centred vertically in the box. Border and fill colours come from
 * "borderColor" and "color", and the content colour from "foreground".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model;
using Label = Infragistics.Prototypes.Model.Views.Controls.Label;
using Rectangle = Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle;
using Segment = Infragistics.Prototypes.Model.Views.Controls.Shapes.Segment;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
     class RoundButtonConverter : BalsamiqControlConverter
     {
          // fields ///////////////////////////////////////////////////////////////
          private Group _group;
          /// <summary>
          /// Same width and height as the group but anchored at (0,0); used as the shape's bounds
          /// and as the box that content is aligned within.
          /// </summary>
          private Bounds _shapeBounds;
          private BalsamiqControlProperties _properties;
          /// <summary>
          /// Border width of 2 for every shape; in the object initializers below, the right-hand
          /// Thickness resolves to this constant.
          /// </summary>
          private const int Thickness = 2;
          /// <summary>
          /// Value read from "align"; GetLeftMargin treats anything other than "center" or "left",
          /// including null, as right-aligned.
          /// </summary>
          private string _alignment;

          /// <summary>
          /// Measures the label text so the combined text and icon width can be aligned.
          /// </summary>
          readonly CharacterWidthMapper _mapper = new CharacterWidthMapper();
          readonly IconMapper _iconMapper = new IconMapper();
          readonly BalsamiqColorConverter _converter = new BalsamiqColorConverter();

          // methods //////////////////////////////////////////////////////////////
          public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
          {
               // Requires a Group: with any other control the as-cast gives null and the GetBounds
               // call below throws.
               _group = targetObject as Group;
               _properties = properties;

               var fullSize = _group.GetBounds();
               _shapeBounds = Bounds.Create(0, 0, fullSize.Width, fullSize.Height);

               _alignment = _properties["align"];

               // An icon on its own is always centred, whatever "align" says.
               if (!_properties.HasNotEmptyText)
               {
                    _alignment = "center";
               }

               // The shape goes into the children ahead of the icon and label, and AddTextAndIcon
               // depends on the fields set above.
               AddShape();
               AddTextAndIcon();
          }

          private void AddTextAndIcon()
          {
               // An absent or blank "icon" leaves icon size and margin at zero, so the text
               // arithmetic below works unchanged.
               var icon = _properties.GetValue("icon", string.Empty);

               var iconWidth = 0;
               var iconHeight = 0;
               var textMargin = 0;

               Icon iconControl = null;

               var left = 0;
               var top = 0;

               if (!string.IsNullOrWhiteSpace(icon))
               {
                    // The icon is created at (0,0) only so its size can be read; its final bounds
                    // are set at the end of the method.
                    iconControl = _iconMapper.MapIcon(icon, 0, 0);
                    _group.Children.Add(iconControl);

                    // A gap of 5 between icon and text; it counts only in the width passed to
                    // GetLeftMargin.
                    textMargin = 5;

                    iconHeight = iconControl.GetBounds().Height;
                    iconWidth = iconControl.GetBounds().Width;

                    // Placement for an icon with no text; the text branch overwrites left and top
                    // when a label is present.
                    left = GetLeftMargin(iconWidth);
                    top = (_shapeBounds.Height - iconHeight)/2;

                    // The icon and the label both take the same foreground colour.
                    if (_properties.ContainsKey("foreground"))
                    {
                         new BalsamiqColorConverter().ConvertAndAssign(iconControl, Icon.ColorProperty, "foreground",
                                                                       _properties["foreground"]);
                    }
               }

               if (_properties.HasNotEmptyText)
               {
                    // create the text
                    var label = new Label();
                    new TextPropertySetter(label, _properties).SetProperties();

                    if (_properties.ContainsKey("foreground"))
                    {
                         new BalsamiqColorConverter().ConvertAndAssign(label, Label.ForegroundProperty, "foreground",
                                                                       _properties["foreground"]);
                    }

                    var textSize = _mapper.Measure(_properties.Text, label.FontFamily, label.FontStyle, label.FontSize);
                    // Centres the taller of text and icon vertically; e.g. box height 30, text 14
                    // and icon 16 give top (30 - 16) / 2 = 7.
                    top = (int)((_shapeBounds.Height - Math.Max(textSize.Height, iconHeight))/2);

                    // Aligns the whole icon, gap and text run: with width 100, text 40, icon 16
                    // and "center", (100 - 61) / 2 = 19 by integer division, so the icon sits at x
                    // 19 and the label at 19 + 16 = 35.
                    left = GetLeftMargin((int)(textSize.Width + iconWidth + textMargin));
                    // Width and height are zero with auto-size, so the label's size is not fixed
                    // here.
                    label.SetBounds(Bounds.CreateAutoSize(left + iconWidth, top, 0, 0));

                    _group.Add(label);
               }

               if (iconControl != null)
               {
                    // Set last so the icon uses the left and top from whichever branch ran last.
                    iconControl.SetBounds(Bounds.Create(left, top, iconWidth, iconHeight));
               }
          }

          /// <summary>
          /// Returns the x of the content's left edge in the shape box: centred, a fixed 15 from
          /// the left, or otherwise 15 from the right edge. For example, width 100 and content 61
          /// right-aligned give 24. Content wider than the box yields a negative value.
          /// </summary>
          private int GetLeftMargin(int contentWidth)
          {
               if (_alignment == "center")
               {
                    return (_shapeBounds.Width - contentWidth)/2;
               }
               if (_alignment == "left")
               {
                    return 15;
               }

               return _shapeBounds.Width - contentWidth - 15;

          }

          private void AddShape()
          {
               Shape shape;
               // A missing or unrecognised "shape" value falls through to the rounded rectangle.
               switch (_properties["shape"])
               {
                    case "circle":
                         shape = CreateCircle();
                         break;

                    case "rectangle":
                         shape = CreateRectangle();
                         break;

                    case "diamond":
                         shape = CreateDiamond();
                         break;
                    
                    case "star":
                         shape = CreateStar();
                         break;

                    case "parallelogram":
                         shape = CreateParallelogram();
                         break;

                    case "triangle":
                         shape = CreateTriangle();
                         break;

                    default:
                         shape = CreateRoundRect();
                         break;
               }

               // Every shape gets the full group-sized box, whatever coordinates its points use.
               shape.SetBounds(_shapeBounds);
               // Both calls pass "color" as the key name; the border value comes from
               // "borderColor" and the fill from "color".
               _converter.ConvertAndAssign(shape, Shape.ColorProperty, "color", _properties["borderColor"]);
               _converter.ConvertAndAssign(shape, Shape.BackgroundProperty, "color", _properties["color"]);

               _group.Children.Add(shape);

          }

          /// <summary>
          /// Closed outline whose top edge runs from x 20 to 120 and whose bottom edge runs from 0
          /// to 100, so it slants left going down.
          /// </summary>
          private Shape CreateParallelogram()
          {
               var result = new Polyline
                                 {
                                      StartPoint = new Point {X = 20},
                                      IsClosed = true,
                                      Thickness = Thickness
                                 };

               result.Segments.AddRange(new[]
                    {
                         new Segment { EndPoint = new Point { Y = 100.0 }},
                         new Segment { EndPoint = new Point { X = 100.0, Y = 100.0 }},
                         new Segment { EndPoint = new Point { X = 120.0 }},
                         new Segment { EndPoint = new Point { X = 20.0 }}
                    });

               return result;
          }

          /// <summary>
          /// Closed outline of ten vertices; the final segment returns to the start point.
          /// </summary>
          private Shape CreateStar()
          {
               var result = new Polyline
               {
                    StartPoint = new Point { X = 105.403434753418, Y = 46.8148040771484 },
                    Thickness = Thickness,
                    IsClosed = true,

               };

               result.Segments.AddRange(new[]
                    {
                         new Segment { EndPoint = new Point { X = 22.4794540405273, Y = 32.5779457092285 } },
                         new Segment { EndPoint = new Point { X = 66.242546081543, Y = 89.6942367553711 }},
                         new Segment { EndPoint = new Point {X = 39.2087554931641, Y = 137.7626953125 }},
                         new Segment { EndPoint = new Point {X = 116.71671295166, Y = 132.53678894043 }},
                         new Segment { EndPoint = new Point {X = 179.783843994141, Y = 178.904098510742 }},
                         new Segment { EndPoint = new Point {X = 179.578994750977, Y = 121.416900634766 }},
                         new Segment { EndPoint = new Point {X = 251.205108642578, Y = 98.3925323486328 }},
                         new Segment { EndPoint = new Point {X = 173.405303955078, Y = 65.8484039306641 } },
                         new Segment { EndPoint = new Point {X = 151.366928100586, Y = 5.83941268920898 } },
                         new Segment { EndPoint = new Point {X = 105.403434753418, Y = 46.8148040771484 } }
                    });

               return result;
          }

          /// <summary>
          /// Closed outline through four vertices, each the same distance from (50,50) along one
          /// axis, so the diamond reaches past 0 to 100 on every side.
          /// </summary>
          private Shape CreateDiamond()
          {

               var result = new Polyline
               {
                    StartPoint = new Point { X = 50, Y = -20.7106781005859 },
                    Thickness = Thickness,
                    IsClosed = true,

               };

               result.Segments.AddRange(new[]
                    {
                         new Segment { EndPoint = new Point {X = -20.7106761932373, Y = 50 } },
                         new Segment { EndPoint = new Point {X = 50, Y = 120.710678100586 }},
                         new Segment { EndPoint = new Point {X = 120.710678100586, Y = 50 }},
                         new Segment { EndPoint = new Point {X = 50, Y = -20.7106781005859 } }
                    });

               return result;
          }

          /// <summary>
          /// Default outline: a rectangle with corner radius 3 and a uniform border of 2.
          /// </summary>
          private Shape CreateRoundRect()
          {
               return new Rectangle
                          {
                              CornerRadius = new System.Windows.CornerRadius(3), 
                              Thickness = new System.Windows.Thickness(Thickness)
                          };
          }

          /// <summary>
          /// Same as the default outline but with square corners.
          /// </summary>
          private Shape CreateRectangle()
          {
               return new Rectangle
               {
                    Thickness = new System.Windows.Thickness(Thickness)
               };
          }

          private Shape CreateCircle()
          {
               return new Ellipse
                          {
                              Thickness = Thickness
                          };
          }

          /// <summary>
          /// Only the exact strings "0", "90", "180" and "270" are accepted. Anything else,
          /// including a missing value, throws ArgumentException out of AddShape, so the group gets
          /// no shape, icon or label.
          /// </summary>
          private Shape CreateTriangle()
          {
               var rotation = _properties["shapeRotation"];

               switch (rotation)
               {
                    case "0":
                         return GetTriangleRotation0();
                    case "90":
                         return GetTriangleRotation90();
                    case "180":
                         return GetTriangleRotation180();
                    case "270":
                         return GetTriangleRotation270();
               }

               throw new ArgumentException("Invalid shapeRotation value: " + _properties["shapeRotation"]);
          }

          /// <summary>
          /// Apex points right at (50,25), with the base along x 0 from y 0 to 50.
          /// </summary>
          private static Shape GetTriangleRotation270()
          {
               var result = new Triangle
               {
                    StartPoint = new Point { X = 50.0000, Y = 25.0000 },
                    Thickness = Thickness,
                    IsClosed = true
               };

               result.Segments.AddRange(new[] 
                    {
                         new Segment { EndPoint = new Point { Y = 50.0 } },
                         new Segment {EndPoint = new Point { }},
                         new Segment {EndPoint = new Point { X = 50.0, Y = 25.0 } }                        
                    });

               return result;
          }

          /// <summary>
          /// Apex points down at (25,50), with the base along y 0 from x 0 to 50.
          /// </summary>
          private static Shape GetTriangleRotation180()
          {
               var result = new Triangle
               {
                    StartPoint = new Point { X = 25.0, Y = 50.0 },
                    Thickness = Thickness,
                    IsClosed = true
               };

               result.Segments.AddRange(new[] 
                    {
                         new Segment { EndPoint = new Point {} },
                         new Segment { EndPoint = new Point {X = 50.0}},
                         new Segment {EndPoint = new Point { X = 25.0, Y = 50.0 } }                        
                    });

               return result;
          }

          /// <summary>
          /// Apex points left at (0,25), with the base along x 50 from y 0 to 50.
          /// </summary>
          private static Shape GetTriangleRotation90()
          {
               var result = new Triangle
               {
                    StartPoint = new Point { Y = 25.0 },
                    Thickness = Thickness,
                    IsClosed = true
               };

               result.Segments.AddRange(new[] 
                    {
                         new Segment { EndPoint = new Point { X = 50.0 } },
                         new Segment {EndPoint = new Point { X = 50.0, Y = 50.0 }},
                         new Segment {EndPoint = new Point {  Y = 25.0 } }                        
                    });

               return result;
          }

          /// <summary>
          /// Apex points up at (50,0), with the base along y 100; it uses a 100-unit box, unlike
          /// the 50-unit box of the other rotations.
          /// </summary>
          private static Shape GetTriangleRotation0()
          {
               var result = new Triangle
                                 {
                                      StartPoint = new Point {X = 50.0},
                                      Thickness = Thickness,
                                      IsClosed = true
                                 };

               result.Segments.AddRange(new[] 
                    {
                         new Segment { EndPoint = new Point { X = 100.0, Y = 100.0 } },
                         new Segment {EndPoint = new Point { Y = 100.0}},
                         new Segment {EndPoint = new Point { X = 50.0 } }                        
                    });

               return result;
          }
     }
}
