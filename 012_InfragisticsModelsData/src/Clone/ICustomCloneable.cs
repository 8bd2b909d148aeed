using System.Linq;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data.Clone
{
	/// <summary>
	/// An interface used to support a custom cloning operation.
	/// </summary>
	public interface ICustomCloneable
	{
		/// <summary>
		/// Copies from the specified source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="context">The context.</param>
		void CopyFrom(DataObject source, CloneContext context);
	}
}
