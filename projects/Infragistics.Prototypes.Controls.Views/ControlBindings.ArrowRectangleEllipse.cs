/*
 * Supplies binding groups, built on first use and then stored, that connect the Arrow, Rectangle
 * and Ellipse shape models to the WPF elements that draw them: a Polyline, a Border and a WPF
 * Ellipse. Each group is built from an array of source-to-target definitions. Each definition
 * pairs a source reader, which registers a dependency on a named model property, with a target
 * reader and a target writer, which registers the bound element property before assigning it. The
 * first read of a property builds its group, and later reads return the stored instance. Some
 * model properties feed more than one element property, so one model change can update several
 * targets.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Binding groups available for various types.
    /// </summary>
    public static partial class ControlBindings
    {
        /// <summary>
        /// Gets a data binding group for the Arrow type.
        /// </summary>
        public static DataBindingGroup<Arrow, Polyline> ArrowContent
        {
            // Builds the Arrow group on first access and hands back the stored instance on every
            // later access.
            get
            {
                // A null field means the group has not been built yet; once set, this getter never
                // replaces it.
                if (_arrowContent == null)
                {
                    // Five slots, one for each definition assigned below at indexes 0 to 4. The
                    // size must change together with the number of assignments, or a slot stays
                    // null or an index falls out of range.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[5];
                    // The group is created from the array before the slots are filled; all five
                    // slots are assigned inside this block before the getter returns the group.
                    _arrowContent = new DataBindingGroup<Arrow, Polyline>(definitions);

					//FrameworkElement.Style binding definition
					definitions[0] = 
DataBindingDefinition.SourceToTarget<Arrow, Polyline, string, Style>
(
null, null,
(Arrow o, DataEvaluation e) => e.RegisterDependency<Arrow>(o, "Style").Style,
(Polyline o) => o.Style,
(Polyline o, DataEvaluation e, Style v) => e.RegisterBoundProperty<Polyline>(o, null, "Style").Style = v,
null, null
);

					//Polyline.Color binding definition
					definitions[1] = 
DataBindingDefinition.SourceToTarget<Arrow, Polyline, Color, Color>
(
null, null,
(Arrow o, DataEvaluation e) => e.RegisterDependency<Arrow>(o, "Color").Color,
(Polyline o) => o.Color,
(Polyline o, DataEvaluation e, Color v) => e.RegisterBoundProperty<Polyline>(o, null, "Color").Color = v,
null, null
);

					//Control.Background binding definition
					definitions[2] = 
DataBindingDefinition.SourceToTarget<Arrow, Polyline, Color, Brush>
(
null, null,
(Arrow o, DataEvaluation e) => e.RegisterDependency<Arrow>(o, "Color").Color,
(Polyline o) => o.Background,
(Polyline o, DataEvaluation e, Brush v) => e.RegisterBoundProperty<Polyline>(o, null, "Background").Background = v,
null, null
);

					//Polyline.StrokeThickness binding definition
					definitions[3] = 
DataBindingDefinition.SourceToTarget<Arrow, Polyline, Double, Double>
(
null, null,
(Arrow o, DataEvaluation e) => e.RegisterDependency<Arrow>(o, "Thickness").Thickness,
(Polyline o) => o.StrokeThickness,
(Polyline o, DataEvaluation e, Double v) => e.RegisterBoundProperty<Polyline>(o, null, "StrokeThickness").StrokeThickness = v,
null, null
);

					//Polyline.IsClosed binding definition
					definitions[4] = 
DataBindingDefinition.SourceToTarget<Arrow, Polyline, Boolean, Boolean>
(
null, null,
(Arrow o, DataEvaluation e) => e.RegisterDependency<Arrow>(o, "IsClosed").IsClosed,
(Polyline o) => o.IsClosed,
(Polyline o, DataEvaluation e, Boolean v) => e.RegisterBoundProperty<Polyline>(o, null, "IsClosed").IsClosed = v,
null, null
);
                }
                // In this group the model's Color is read for both the Polyline's Color and its
                // Background, so one Color change reaches both target properties.
                return _arrowContent;
            }
        }

        /// <summary>
        /// Gets a data binding group for the Rectangle type.
        /// </summary>
        public static DataBindingGroup<Rectangle, Border> RectangleContent
        {
            // Builds the Rectangle-to-Border group on first access, using the same pattern as
            // ArrowContent.
            get
            {
                // Null means not built yet; after the first call, the stored group is reused.
                if (_rectangleContent == null)
                {
                    // Five slots, for Style, BorderThickness, BorderBrush, Background and
                    // CornerRadius, in that order at indexes 0 to 4.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[5];
                    // The group is created from the array first, and the five slots are filled
                    // below before the getter returns.
                    _rectangleContent = new DataBindingGroup<Rectangle, Border>(definitions);

					//FrameworkElement.Style binding definition
					definitions[0] = 
DataBindingDefinition.SourceToTarget<Rectangle, Border, string, Style>
(
null, null,
(Rectangle o, DataEvaluation e) => e.RegisterDependency<Rectangle>(o, "Style").Style,
(Border o) => o.Style,
(Border o, DataEvaluation e, Style v) => e.RegisterBoundProperty<Border>(o, null, "Style").Style = v,
null, null
);

					//Border.BorderThickness binding definition
					definitions[1] = 
DataBindingDefinition.SourceToTarget<Rectangle, Border, Thickness, Thickness>
(
null, null,
(Rectangle o, DataEvaluation e) =>
	GetRectangleThickness
	    (
		    e.RegisterDependency<Rectangle>(o, "Thickness").Thickness,
			e.RegisterDependency<Rectangle>(o, "Color").Color
		),
(Border o) => o.BorderThickness,
(Border o, DataEvaluation e, Thickness v) => e.RegisterBoundProperty<Border>(o, null, "BorderThickness").BorderThickness = v,
null, null
);

					//Border.BorderBrush binding definition
					definitions[2] = 
DataBindingDefinition.SourceToTarget<Rectangle, Border, Color, Brush>
(
null, null,
(Rectangle o, DataEvaluation e) => e.RegisterDependency<Rectangle>(o, "Color").Color,
(Border o) => o.BorderBrush,
(Border o, DataEvaluation e, Brush v) => e.RegisterBoundProperty<Border>(o, null, "BorderBrush").BorderBrush = v,
null, null
);

					//Border.Background binding definition
					definitions[3] = 
DataBindingDefinition.SourceToTarget<Rectangle, Border, Color, Brush>
(
null, null,
(Rectangle o, DataEvaluation e) => e.RegisterDependency<Rectangle>(o, "Background").Background,
(Border o) => o.Background,
(Border o, DataEvaluation e, Brush v) => e.RegisterBoundProperty<Border>(o, null, "Background").Background = v,
null, null
);

					//Border.CornerRadius binding definition
					definitions[4] = 
DataBindingDefinition.SourceToTarget<Rectangle, Border, CornerRadius, CornerRadius>
(
null, null,
(Rectangle o, DataEvaluation e) => e.RegisterDependency<Rectangle>(o, "CornerRadius").CornerRadius,
(Border o) => o.CornerRadius,
(Border o, DataEvaluation e, CornerRadius v) => e.RegisterBoundProperty<Border>(o, null, "CornerRadius").CornerRadius = v,
null, null
);
                }
                // BorderThickness comes from GetRectangleThickness, which takes both the model's
                // Thickness and its Color, and both are registered as dependencies. A Color change
                // therefore re-evaluates the border width as well as BorderBrush, and a Thickness
                // change re-evaluates the width alone.
                return _rectangleContent;
            }
        }

        /// <summary>
        /// Gets a data binding group for the Ellipse type.
        /// </summary>
        public static DataBindingGroup<Ellipse, System.Windows.Shapes.Ellipse> EllipseContent
        {
            // Builds the group for the model Ellipse, rendered by System.Windows.Shapes.Ellipse;
            // the full name keeps the two types with the same name apart.
            get
            {
                // Null means the group has not been built; later calls skip construction.
                if (_ellipseContent == null)
                {
                    // Only four slots, for Style, Stroke, StrokeThickness and Fill. The model's
                    // Color drives Stroke and its Background drives Fill.
                    DataBindingDefinition[] definitions = new DataBindingDefinition[4];
                    // The group is created from the array first, and the four slots are assigned
                    // below before it is returned.
                    _ellipseContent = new DataBindingGroup<Ellipse, System.Windows.Shapes.Ellipse>(definitions);

					//FrameworkElement.Style binding definition
					definitions[0] = 
DataBindingDefinition.SourceToTarget<Ellipse, System.Windows.Shapes.Ellipse, string, Style>
(
null, null,
(Ellipse o, DataEvaluation e) => e.RegisterDependency<Ellipse>(o, "Style").Style,
(System.Windows.Shapes.Ellipse o) => o.Style,
(System.Windows.Shapes.Ellipse o, DataEvaluation e, Style v) => e.RegisterBoundProperty<System.Windows.Shapes.Ellipse>(o, null, "Style").Style = v,
null, null
);

					//Shape.Stroke binding definition
					definitions[1] = 
DataBindingDefinition.SourceToTarget<Ellipse, System.Windows.Shapes.Ellipse, Color, Brush>
(
null, null,
(Ellipse o, DataEvaluation e) => e.RegisterDependency<Ellipse>(o, "Color").Color,
(System.Windows.Shapes.Ellipse o) => o.Stroke,
(System.Windows.Shapes.Ellipse o, DataEvaluation e, Brush v) => e.RegisterBoundProperty<System.Windows.Shapes.Ellipse>(o, null, "Stroke").Stroke = v,
null, null
);

					//Shape.StrokeThickness binding definition
					definitions[2] = 
DataBindingDefinition.SourceToTarget<Ellipse, System.Windows.Shapes.Ellipse, Double, Double>
(
null, null,
(Ellipse o, DataEvaluation e) => e.RegisterDependency<Ellipse>(o, "Thickness").Thickness,
(System.Windows.Shapes.Ellipse o) => o.StrokeThickness,
(System.Windows.Shapes.Ellipse o, DataEvaluation e, Double v) => e.RegisterBoundProperty<System.Windows.Shapes.Ellipse>(o, null, "StrokeThickness").StrokeThickness = v,
null, null
);

					//Shape.Fill binding definition
					definitions[3] = 
DataBindingDefinition.SourceToTarget<Ellipse, System.Windows.Shapes.Ellipse, Color, Brush>
(
null, null,
(Ellipse o, DataEvaluation e) => e.RegisterDependency<Ellipse>(o, "Background").Background,
(System.Windows.Shapes.Ellipse o) => o.Fill,
(System.Windows.Shapes.Ellipse o, DataEvaluation e, Brush v) => e.RegisterBoundProperty<System.Windows.Shapes.Ellipse>(o, null, "Fill").Fill = v,
null, null
);
                }
                // Returns the stored Ellipse group, the same instance on every call after the
                // first.
                return _ellipseContent;
            }
        }
    }
}
