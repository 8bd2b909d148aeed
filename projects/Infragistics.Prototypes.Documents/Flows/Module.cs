using System.Reflection;
using System.Windows.Media;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;

namespace Infragistics.Prototypes.Documents.Flows
{
    /// <summary>
    /// Registers storyboard types, the step image converter, the document service, the designer
    /// renderer, styles and strings with the shared factory. RegisterModule always goes through one
    /// static instance.
    /// </summary>
    public class Module : IModule
    {
        private static readonly Module _Instance = new Module();

        public static void RegisterModule(DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }

        public void Register(DependenciesFactory factory)
        {
            // Registering the types so XamlReader can resolve them
            DataTypeCatalog.RegisterAssembly(typeof(Module).Assembly);

            // Register the image converter for steps
            DataConverterCatalog.Register<Step, ImageSource>(factory.Create<StepToImageSourceConverter>());

            // DocumentService - must register it with IDocumentTypeServices so it is asked whether it renders a type
            factory.Bind<FlowDocumentServices>().AsSingleton();
            var documentTypeServices = factory.Get<IDocumentTypeServices>();
            documentTypeServices.RegisterService(factory.Create<FlowDocumentServices>());

            // Register the flows' renderer for the "View" style (the flow designer and its thumbnails ask for it) using our styles prefix
            var dataRenderServices = factory.Get<IDataRenderServices>();
            dataRenderServices.AddRenderer(RenderStyle.View, CreateFlowDesignerRenderer());

            var resourceRegistry = factory.Get<ResourceRegistry>();
            resourceRegistry.Register(this, "themes/DesignerStyles.xaml");

            // Register our resource files that will combined - for globalization purposes
            var resourceManagerRegistry = factory.Get<ResourceManagerRegistry>();
            // The strings are merged under the "SRFlows" key.
            resourceManagerRegistry.Register("SRFlows", SR.ResourceManager);
        }

        /// <summary>
        /// The "Flows" prefix is set on the global object before the renderer is built from it.
        /// Storyboard styles are looked up under that prefix.
        /// </summary>
        private static DataRenderer CreateFlowDesignerRenderer()
        {
            var global = new DataObject();
            StyleConverterSettings.SetDefaultStylePrefix(global, "Flows");
            
            var flowRenderer = new DataRenderer(global);
            flowRenderer.AddStyles(FlowBindings.DataTypeInstance);

            return flowRenderer;
        }
    }
}
