/*
 * Contract for anything exposing a readable and writable data source object.
 */
namespace Infragistics.Models.Data.Bindings
{
	public interface IDataBindingSource
	{
		object DataSource { get; set; }

	}
}
