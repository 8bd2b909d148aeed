/*
 * Contract for anything that can release its bindings through one Unbind call.
 */
namespace Infragistics.Models.Data.Bindings
{
	public interface IDataUnbindable
	{
		void Unbind();
	}
}
