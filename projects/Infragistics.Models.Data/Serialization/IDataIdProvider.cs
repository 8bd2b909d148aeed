/*
 * Empty public class with no members, state or behavior.
 */
namespace Infragistics.Models.Data.Serialization {
	public class IDataIdProvider {
	}
}
