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
        Server
    }
}
