/*
 * Builds and caches binding groups that link managed shape and hot-spot objects from the model
 * namespace to their UI elements. Each public property fills an array of DataBindingDefinition
 * entries on first read, wraps them in a DataBindingGroup and keeps the group in a private static
 * field, so later reads return the same instance. Every definition uses SourceToTarget with three
 * lambdas: one reads the managed value while registering a dependency by name, one reads the
 * element's current value, and one registers the element property as bound and assigns it.
 */
using Infragistics.Models.Data.Bindings;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Views.Bindings {
    /// <summary>
    /// Contains groups of bindings that can be applied to a common view and a specific set of corresponding managed objects.
    /// </summary>
    public static partial class ControlBindings {
        /// <summary>
        /// Represents all of the information necessary to bind a <see cref="Polyline"/> UI element to a <see cref="Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline"/> managed object.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline> PolylineContent {
            // The group is built only on the first read while the backing field is still null;
            // every later read skips straight to the return and gets the cached instance.
            get {
                if (_polylineContent == null) {
                    // The array length has to equal the number of definitions written below, five
                    // here, or an index past the end throws or a slot stays null.
                    var definitions = new DataBindingDefinition[5];
                    // The array is handed to the group before any slot is set, and the slots are
                    // filled afterwards, so the group only sees the definitions if it keeps using
                    // this same array.
                    _polylineContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline>(definitions);
                    // The type arguments are source type, element type, source value type and
                    // element value type; here a string on the managed object maps to a Style on
                    // the element.
                    definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline, string, Style>(null, null,
                        (o, e) => e.RegisterDependency(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                        null, null);
                    // The name string passed to RegisterDependency and RegisterBoundProperty
                    // matches the property read or written in the same lambda, so renaming a
                    // property means updating its string too.
                    definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline, Color, Color>(null, null,
                        (o, e) => e.RegisterDependency(o, "Color").Color,
                        o => o.Color,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Color").Color = v,
                        null, null);
                    // The source value is a Color but the element side is typed Brush, so the
                    // third and fourth type arguments differ for this definition.
                    definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline, Color, Brush>(null, null,
                        (o, e) => e.RegisterDependency(o, "Background").Background,
                        o => o.Background,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
                        null, null);
                    // The names differ on the two sides: the dependency is registered as Thickness
                    // on the managed object while the bound property is StrokeThickness on the
                    // element.
                    definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline, double, double>(null, null,
                        (o, e) => e.RegisterDependency(o, "Thickness").Thickness,
                        o => o.StrokeThickness,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "StrokeThickness").StrokeThickness = v,
                        null, null);
                    // Last of the five slots; adding another definition needs the array size above
                    // raised to match.
                    definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline, bool, bool>(null, null,
                        (o, e) => e.RegisterDependency(o, "IsClosed").IsClosed,
                        o => o.IsClosed,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "IsClosed").IsClosed = v,
                        null, null);
                }
                // Returns the cached group, which after the first read holds all five definitions.
                return _polylineContent;
            }
        } private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Polyline, Polyline> _polylineContent;
        
        /// <summary>
        /// Represents all of the information necessary to bind a <see cref="HotSpot"/> UI element to a <see cref="Infragistics.Prototypes.Model.Views.Controls.HotSpot"/> managed object.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.HotSpot, HotSpot> HotSpotContent {
            get {
                if (_hotSpotContent == null) {
                    // Only Style is bound for the hot spot, so the array holds a single
                    // definition.
                    var definitions = new DataBindingDefinition[1];
                    _hotSpotContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.HotSpot, HotSpot>(definitions);
                    // Same string-to-Style pattern as the shape groups, reading Style from the
                    // managed hot spot and writing Style on the element.
                    definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.HotSpot, HotSpot, string, Style>(null, null,
                        (o, e) => e.RegisterDependency(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                        null, null);
                }
                // Returns the cached one-definition group.
                return _hotSpotContent;
            }
        } private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.HotSpot, HotSpot> _hotSpotContent;
        
        /// <summary>
        /// Represents all of the information necessary to bind a <see cref="Polyline"/> UI element to a <see cref="Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle"/> managed object.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline> TriangleContent {
            // The managed type is Triangle but the element type is Polyline, so a triangle is
            // shown through the same element type and the same five properties as PolylineContent.
            get {
                if (_triangleContent == null) {
                    // As in PolylineContent, the group is created around the still-empty array and
                    // the slots are filled after.
                    var definitions = new DataBindingDefinition[5];
                    _triangleContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline>(definitions);
                    definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline, string, Style>(null, null,
                        (o, e) => e.RegisterDependency(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                        null, null);
                    // Color is bound with the same type on both sides, unlike Background below.
                    definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline, Color, Color>(null, null,
                        (o, e) => e.RegisterDependency(o, "Color").Color,
                        o => o.Color,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Color").Color = v,
                        null, null);
                    // Background goes from a Color on the Triangle to a Brush on the Polyline
                    // element.
                    definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline, Color, Brush>(null, null,
                        (o, e) => e.RegisterDependency(o, "Background").Background,
                        o => o.Background,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
                        null, null);
                    // Thickness on the Triangle is paired with StrokeThickness on the element.
                    definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline, double, double>(null, null,
                        (o, e) => e.RegisterDependency(o, "Thickness").Thickness,
                        o => o.StrokeThickness,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "StrokeThickness").StrokeThickness = v,
                        null, null);
                    // IsClosed is read from the Triangle and written to the element's IsClosed.
                    definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline, bool, bool>(null, null,
                        (o, e) => e.RegisterDependency(o, "IsClosed").IsClosed,
                        o => o.IsClosed,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "IsClosed").IsClosed = v,
                        null, null);
                }
                // Returns the cached Triangle group with its five definitions.
                return _triangleContent;
            }
        } private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Triangle, Polyline> _triangleContent;
        
        /// <summary>
        /// Represents all of the information necessary to bind a <see cref="Line"/> UI element to a <see cref="Infragistics.Prototypes.Model.Views.Controls.Shapes.Line"/> managed object.
        /// </summary>
        public static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line> LineContent {
            // Follows the same lazy pattern, pairing the managed Line type with the Line element
            // in this namespace.
            get {
                if (_lineContent == null) {
                    var definitions = new DataBindingDefinition[5];
                    // The group wraps the five-slot array before the definitions below are stored
                    // in it.
                    _lineContent = new DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line>(definitions);
                    definitions[0] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line, string, Style>(null, null,
                        (o, e) => e.RegisterDependency(o, "Style").Style,
                        o => o.Style,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Style").Style = v,
                        null, null);
                    definitions[1] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line, Color, Color>(null, null,
                        (o, e) => e.RegisterDependency(o, "Color").Color,
                        o => o.Color,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Color").Color = v,
                        null, null);
                    // Background crosses from Color on the managed Line to Brush on the element.
                    definitions[2] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line, Color, Brush>(null, null,
                        (o, e) => e.RegisterDependency(o, "Background").Background,
                        o => o.Background,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "Background").Background = v,
                        null, null);
                    // Thickness on the managed Line becomes StrokeThickness on the element, with
                    // matching name strings on each side.
                    definitions[3] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line, double, double>(null, null,
                        (o, e) => e.RegisterDependency(o, "Thickness").Thickness,
                        o => o.StrokeThickness,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "StrokeThickness").StrokeThickness = v,
                        null, null);
                    // IsClosed is bound for Line as well, keeping this group's five definitions in
                    // the same order as the Polyline and Triangle groups.
                    definitions[4] = DataBindingDefinition.SourceToTarget<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line, bool, bool>(null, null,
                        (o, e) => e.RegisterDependency(o, "IsClosed").IsClosed,
                        o => o.IsClosed,
                        (o, e, v) => e.RegisterBoundProperty(o, null, "IsClosed").IsClosed = v,
                        null, null);
                }
                // Returns the cached Line group, built once on the first read.
                return _lineContent;
            }
        } private static DataBindingGroup<Infragistics.Prototypes.Model.Views.Controls.Shapes.Line, Line> _lineContent;
        
    }
}
