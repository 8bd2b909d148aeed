using System;
using System.Collections.Generic;
using System.Reflection;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Xunit;
using IContainerManager = Infragistics.Designers.IContainerManager;
using ControlDesignPeerFactory = Infragistics.Prototypes.Controls.Design.Peers.ControlDesignPeerFactory;

namespace Infragistics.Prototypes.Documents.Tests
{
    // The designer's container as DesignSurface.CreateContainer makes it (DependencyFactoryContainerManager,
    // internal to the designers' assembly), over the application's factory as DesignersDependenciesFactory
    // composes it. Mono can't load its WPF-bound parts (the surface's layers and services, the view designer's
    // module, the models with colours such as a Button, the metadata peers' DesignManagerHelper); these tests
    // take the parts that load.
    public class DesignerContainerTests
    {
        private readonly DependenciesFactory _application = new DependenciesFactory();
        private readonly IContainerManager _manager;
        private readonly DependenciesFactory _factory;

        public DesignerContainerTests()
        {
            _application.Bind<DependenciesFactory>().To(_application);
            DesignersDependenciesFactory.Configure(_application);

            var managerType = typeof(IContainerManager).Assembly.GetType("Infragistics.Designers.DependencyFactoryContainerManager");
            _manager = (IContainerManager)Activator.CreateInstance(managerType, true);
            _factory = ((IDependencyFactoryContainerServices)_manager.PublicContainerService).Factory;
            _factory.Bind<IContainerServices>().To(_manager.PublicContainerService);
            _factory.Bind<IContainerManager>().To(_manager);
            DesignersDependenciesFactory.Compose(_factory);
        }

        [Fact]
        public void TheContainerBuildsTypesWithInternalConstructorsAndHandsOutItsOwnFactory()
        {
            var container = _manager.PublicContainerService;

            Assert.Same(_manager, container.GetExportedValue<DesignerInternal>().ContainerManager);
            Assert.Same(_factory, container.GetExportedValue<DependenciesFactory>());
        }

        [Fact]
        public void ThePeerFactoryGivesThePeersTheModulesRegisterWhenItIsCreated()
        {
            var model = new Container();
            _application.WhenCreating<ControlDesignPeerFactory>(f => f.Register<Container, ContainerDesignPeer>());

            var peers = _manager.PublicContainerService.GetExportedValue<ControlDesignPeerFactory>();

            Assert.IsType<ContainerDesignPeer>(peers.GetPeer<IResizePeer>(model));
        }

        [Fact]
        public void TheDocumentTypesAdaptersAreReadBeforeItsServicesInitializeAndMoreAreRegisteredAfterARead()
        {
            var layer = new Layer();
            var adapter = new Progress<Layer>();
            var later = new Progress<Container>();
            _application.WhenCreating<DocumentDesignerDependencies>(
                deps => deps.DocumentType == DocumentType.View,
                deps => deps.Adapt<Layer>().To<IProgress<Layer>>().With(l => adapter));
            typeof(CommonDependencies).GetMethod("RegisterExternalDependencies", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CommonDependencies(), new object[] { _factory, DocumentType.View });
            var adapters = _manager.PublicContainerService.GetExportedValue<AdapterService>();

            // The surface's services read adapters as they are built, before InitializeServices; a registration
            // may follow a read.
            Assert.Same(adapter, adapters.Get<IProgress<Layer>>(layer));
            adapters.Adapt<Container>().To<IProgress<Container>>().With(c => later);

            Assert.Same(later, adapters.Get<IProgress<Container>>(new Container()));
            Assert.Same(adapter, adapters.Get<IProgress<Layer>>(layer));
        }

        // As the iOS module does for the designer's metadata service: a module's initializer of the document
        // type's dependencies adds one for a part the designer binds before them and creates later.
        [Fact]
        public void AModulesInitializerForAPartTheDesignerCreatesLaterRunsWhenThatPartIsCreated()
        {
            var loaded = new List<IProgress<int>>();
            _application.WhenCreating<DocumentDesignerDependencies>(
                deps => deps.DocumentType == DocumentType.View,
                deps => deps.WhenCreating<IProgress<int>>(loaded.Add));
            _factory.Bind<IProgress<int>>().To<Part>().AsSingleton();
            typeof(CommonDependencies).GetMethod("RegisterExternalDependencies", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new CommonDependencies(), new object[] { _factory, DocumentType.View });

            var part = _manager.PublicContainerService.GetExportedValue<IProgress<int>>();

            Assert.Equal(new[] { part }, loaded);
        }

        private sealed class Part : IProgress<int>
        {
            public void Report(int value) { }
        }
    }
}
