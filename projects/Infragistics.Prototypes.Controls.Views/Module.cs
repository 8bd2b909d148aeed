using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Controls.Views.Bindings.Converters;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Registers the converters that the bindings between the model and the controls use, and the
    /// screens' renderers built from these bindings.
    /// </summary>
    public class Module
    {
        private static bool _registered;

        public static void RegisterModule(DependenciesFactory factory)
        {
            RegisterConverters(factory);

            // Two renderers, the two that the iOS module adds its bindings to: the designer's (Default,
            // in design mode) and the device's (OS: the screen as it runs, for thumbnails, export and preview).
            var dataRenderServices = factory.Get<IDataRenderServices>();
            var designRenderer = CreateViewRenderer(true);
            dataRenderServices.AddRenderer(RenderStyle.Default, designRenderer);
            dataRenderServices.AddRenderer(RenderStyle.Interactive, designRenderer);
            dataRenderServices.AddRenderer(RenderStyle.Design, designRenderer);
            var deviceRenderer = CreateViewRenderer(false);
            dataRenderServices.AddRenderer(RenderStyle.OS, deviceRenderer);
            dataRenderServices.AddRenderer(RenderStyle.DeviceDependent, deviceRenderer);
            dataRenderServices.AddRenderer(RenderStyle.Preview, deviceRenderer);

            // The common controls are those these bindings render; the toolbox's Essentials pack
            // keeps the ones it displays (as the iOS module does for its own bindings).
            factory.Get<PackManager>().AddCommonControls(
                new[] { ControlBindings.DataTypeInstance, GridBindings.DataTypeInstance, CoreBindings.DataTypeInstance }
                    .SelectMany(bindings => bindings.GetMembers<DataBindings>(true))
                    .Select(db => DataTypeCatalog.GetDataType(db.SourceType)));
        }

        /// <summary>
        /// The player needs the same converters and a renderer of the running screens to render a prototype.
        /// </summary>
        public static void RegisterModuleForPlayer(DependenciesFactory factory)
        {
            RegisterConverters(factory);
            factory.Get<IDataRenderServices>().AddRenderer(RenderStyle.Wpf, CreateViewRenderer(false));
        }

        private static void RegisterConverters(DependenciesFactory factory)
        {
            // The converter catalog is static: register once per application.
            if (!_registered)
            {
                _registered = true;
                Catalog.RegisterBasicConverters();
                Catalog.RegisterImageConverters(factory);
            }
        }

        private static DataRenderer CreateViewRenderer(bool isDesignMode)
        {
            var renderer = new DataRenderer(isDesignMode, null, new DataObject());
            renderer.AddStyles(ControlBindings.DataTypeInstance);
            renderer.AddStyles(GridBindings.DataTypeInstance);
            renderer.AddStyles(CoreBindings.DataTypeInstance);
            return renderer;
        }
    }
}
