/*
 * Lists where cached data can be kept: nowhere, isolated storage or the file system.
 */
namespace Infragistics.Prototypes.Shell
{
	public enum CacheType
	{
		None,
		IsolatedStorage,
		FileSystem
	}
}
