/*
 * Lists where repository services come from: in memory, local read-write, an assembly or a server.
 */
namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// RepositoryServicesType
    /// </summary>
    public enum RepositoryServicesType
    {
        InMemory,
        /// <summary>
        /// UnsavedDocumentsWindow.Show checks for this value to put its default folder under the
        /// application settings path.
        /// </summary>
        LocalReadWrite,
        Assembly,
        Server
    }
}
