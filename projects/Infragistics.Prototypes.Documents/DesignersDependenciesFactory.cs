using Infragistics.Models.Data.Adapters;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Links the factory of every design surface to the application's factory: each surface
    /// builds its own factory, which looks up what it does not bind itself (the shell's services)
    /// in the application's, and whose creations run the WhenCreating handlers the modules
    /// registered there (DocumentDesignerDependencies, ControlDesignPeerFactory, MetadataService).
    /// </summary>
    public static class DesignersDependenciesFactory
    {
        private static DependenciesFactory _Factory;

        /// <summary>
        /// Sets the application's factory that the designers' factories compose.
        /// </summary>
        public static void Configure(DependenciesFactory factory)
        {
            _Factory = factory;
        }

        /// <summary>
        /// Composes the application's factory into a designer's factory, if one was configured.
        /// </summary>
        public static void Compose(DependenciesFactory designerFactory)
        {
            if (_Factory != null && _Factory != designerFactory)
                designerFactory.ComposeFactory(_Factory, false);
        }
    }
}
