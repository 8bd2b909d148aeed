/*
 * Names the cache choices: none, isolated storage or file system; None is the default zero value.
 */
namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// Cache Type
    /// </summary>
    public enum CacheType
    {
        None,
        IsolatedStorage,
        FileSystem,
    }
}
