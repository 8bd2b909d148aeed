namespace Infragistics.Prototypes.Shell
{
    public enum RepositoryServicesType
    { 
        /// <summary>
        /// InMemory is 0, so an unassigned field of this type reads as InMemory.
        /// </summary>
        InMemory,
        LocalReadWrite,
        Assembly,
        Server,
        FileSystem,
        StreamStore,
        /// <summary>
        /// No repository services: the connectivity check and the first-time intro are skipped.
        /// </summary>
        None,
        /// <summary>
        /// The in-memory repository under the name AppInitializer uses.
        /// </summary>
        Memory = InMemory
    }
}
