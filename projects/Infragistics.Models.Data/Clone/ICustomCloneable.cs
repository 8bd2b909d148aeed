/*
 * Clone contract that lets a type copy state from a source object within a clone context.
 */
namespace Infragistics.Models.Data.Clone
{
	public interface ICustomCloneable
	{
		void CopyFrom(DataObject source, CloneContext context);
	}
}
