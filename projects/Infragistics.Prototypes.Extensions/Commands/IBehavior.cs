/*
 * Declares a behavior contract with paired Attach and Detach calls.
 */
namespace Infragistics.Prototypes.Extensions.Commands
{
	public interface IBehavior
	{
		void Attach();
		void Detach();
	}
}
