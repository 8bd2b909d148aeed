/*
 * Contract that exposes the target data object of a virtualized item.
 */
namespace Infragistics.Models.Data
{
	public interface IVirtualized
	{
		DataObject Target { get; }

	}
}
