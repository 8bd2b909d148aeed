/*
 * Registers the design surface's services with a dependency factory, offered through one shared
 * module instance: each service class is bound with AsSingleton, and each service interface is
 * then pointed at one of those classes, so consumers can ask for the interface and receive the
 * registered class.
 */
using System.Diagnostics.CodeAnalysis;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Designers
{
    internal class DesignSurfaceDependencies : IDependenciesModule
    {
        #region Instance

        /// <summary>
        /// Created once when the type is initialized; the module holds no instance state, so every
        /// caller of Instance shares it.
        /// </summary>
        private static readonly DesignSurfaceDependencies _Instance = new DesignSurfaceDependencies();

        public static IDependenciesModule Instance { get { return _Instance; } }

        #endregion // Instance

        #region IDependenciesModule Members

        /// <summary>
        /// Concrete types are bound as singletons first, and then each interface is mapped to its
        /// concrete type. IToolServices and IToolManagerServices both map to ToolServices,
        /// IInputManager and IInputServices to InputManager.
        /// </summary>
        public void RegisterDependencies(DependenciesFactory factory)
        {
            // singletons
            factory.Bind<ContextMenuService>().AsSingleton();
            // Every class named in an interface binding below also appears in this singleton list,
            // so a new service needs a line in both groups.
            factory.Bind<GestureDispatchManager>().AsSingleton();
            factory.Bind<GestureDispatchServices>().AsSingleton();
            factory.Bind<InputManager>().AsSingleton();
            factory.Bind<LayerManager>().AsSingleton();
            factory.Bind<LayerService>().AsSingleton();
            factory.Bind<MetadataService>().AsSingleton();
            factory.Bind<ModelService>().AsSingleton();
            factory.Bind<NotifyChangesService>().AsSingleton();
            factory.Bind<RendererServices>().AsSingleton();
            factory.Bind<SelectionServices>().AsSingleton();
            factory.Bind<ToolServices>().AsSingleton();
            factory.Bind<UndoRedoManager>().AsSingleton();
            factory.Bind<ViewportServices>().AsSingleton();

            // interface to implementation bindings
            factory.Bind<IContextMenuService>().To<ContextMenuService>();
            factory.Bind<IGestureDispatchManager>().To<GestureDispatchManager>();
            factory.Bind<IGestureDispatchServices>().To<GestureDispatchServices>();
            factory.Bind<IInputManager>().To<InputManager>();
            // This is the second interface for InputManager; since InputManager is registered
            // through AsSingleton, IInputManager and IInputServices are both directed to that one
            // registration.
            factory.Bind<IInputServices>().To<InputManager>();
            factory.Bind<ILayerManager>().To<LayerManager>();
            // The interface and class names differ in form here (ILayerServices to LayerService,
            // IMetadataServices to MetadataService), so go by these lines rather than naming
            // patterns when looking up an implementation.
            factory.Bind<ILayerServices>().To<LayerService>();
            factory.Bind<IMetadataServices>().To<MetadataService>();
            factory.Bind<IModelServices>().To<ModelService>();
            factory.Bind<INotifyChangesService>().To<NotifyChangesService>();
            factory.Bind<IRendererServices>().To<RendererServices>();
            factory.Bind<ISelectionServices>().To<SelectionServices>();
            factory.Bind<IToolServices>().To<ToolServices>();
            factory.Bind<IToolManagerServices>().To<ToolServices>();
            factory.Bind<IUndoRedoServices>().To<UndoRedoManager>();
            factory.Bind<IViewportServices>().To<ViewportServices>();
        }

        #endregion
    }
}
