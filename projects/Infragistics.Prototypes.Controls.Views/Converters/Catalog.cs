/*
 * Registers, in the shared DataConverterCatalog, which converter handles each pairing of a
 * model-side source type with a WPF or control-side target type. RegisterBasicConverters maps
 * pairs to converter types. RegisterImageConverters maps two image pairs to the factory's Create
 * method, so it needs a DependenciesFactory. Several source types have more than one target, and
 * ImageSource is reached from four different sources, so each entry is found by the full pair, not
 * by the source alone.
 */
using System.Windows.Controls;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Controls.Design.Commons.Converters;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a class those main purpose is to register converter type mappings.
    /// </summary>
    public static class Catalog
    {
        #region Methods
        #region Public

        /// <summary>
        /// Registers the basic converters.
        /// </summary>
        public static void RegisterBasicConverters()
        {
            // Each registration maps a source and target type pair to a converter type. Changing a
            // pair changes which converter bindings of that pair receive.
            DataConverterCatalog.Register<int, double>(typeof(IntDoubleConverter));
            DataConverterCatalog.Register<System.Windows.Media.Color, System.Windows.Media.Brush>(typeof(ColorBrushConverter));
            DataConverterCatalog.Register<string, System.Windows.Media.FontFamily>(typeof(FontFamilyConverter));
            DataConverterCatalog.Register<Model.Views.Controls.Orientation, System.Windows.Controls.Orientation>(typeof(OrientationConverter));
            DataConverterCatalog.Register<string, System.Windows.Style>(typeof(StringStyleConverter));
            // The object-to-ImageSource converter registered in RegisterImageConverters also
            // handles ResourceFile values, by creating this same converter type directly.
            DataConverterCatalog.Register<Model.Views.ResourceFile, System.Windows.Media.ImageSource>(typeof(ImageFileImageSourceConverter));
            DataConverterCatalog.Register<string, System.Windows.Media.ImageSource>(typeof(StringImageSourceConverter));
            // A collection of points becomes Geometry, the type that WPF path data takes.
            DataConverterCatalog.Register<Infragistics.Models.Data.DataCollection<Point>, System.Windows.Media.Geometry>(typeof(PointsPathData));
            
            DataConverterCatalog.Register<bool, System.Windows.TextWrapping>(typeof(BoolTextWrappingConverter));
            DataConverterCatalog.Register<Model.Views.Controls.HorizontalPosition, Infragistics.Prototypes.Controls.HorizontalPosition>(typeof(HorizontalPositionConverter));
            DataConverterCatalog.Register<double, System.Windows.Thickness>(typeof(DoubleThicknessConverter));
            DataConverterCatalog.Register<double, System.Windows.CornerRadius>(typeof(DoubleCornerRadiusConverter));
            // The model FontStyle has four targets: this one, the next two and
            // CustomTextDecorations below. One model value can therefore drive style, weight and
            // decorations through separate bindings.
            DataConverterCatalog.Register<Model.Views.Controls.FontStyle, System.Windows.FontStyle>(typeof(FontStyleConverter));
            DataConverterCatalog.Register<Model.Views.Controls.FontStyle, System.Windows.FontWeight>(typeof(FontStyleFontWeightConverter));
            DataConverterCatalog.Register<Model.Views.Controls.FontStyle, System.Windows.TextDecorationCollection>(typeof(FontStyleTextDecorationsConverter));
            DataConverterCatalog.Register<Model.Views.Controls.Shapes.Point, System.Windows.Point>(typeof(PointConverter));
            DataConverterCatalog.Register<bool, System.Windows.Visibility>(typeof(VisibilityConverter));
            // The target here is object, so this entry is keyed on string to object, apart from
            // the string pairs to FontFamily, Style and ImageSource above.
            DataConverterCatalog.Register<string, object>(typeof(ContentStringConverter));

            DataConverterCatalog.Register<Model.Views.Controls.FontStyle, Infragistics.Prototypes.Controls.Design.Commons.CustomTextDecorations>(typeof(FontStyleCustomTextDecorationConverter));
            // DocRef also has an ImageSource pair, which only RegisterImageConverters registers.
            DataConverterCatalog.Register<DocRef, string>(typeof(DocRefToStringConverter));

        }

        /// <summary>
        /// Registers the image converters.
        /// </summary>
        /// <param name="factory">The factory.</param>
        public static void RegisterImageConverters(DependenciesFactory factory)
        {
            // Image converters are created through the factory so that their dependencies are
            // supplied. Registering them needs a factory, unlike the basic converters.
            DataConverterCatalog.Register<DocRef, System.Windows.Media.ImageSource>(factory.Create<ReferenceImageSourceConverter>);
            // Accepts any source object. The converter resolves a model Image through the
            // environment image services, hands a ResourceFile to ImageFileImageSourceConverter,
            // and returns null for anything else.
            DataConverterCatalog.Register<object, System.Windows.Media.ImageSource>(factory.Create<ResourceFileAndStringToImageSourceConverter>);
        } 
        #endregion
        #endregion
    }
}
