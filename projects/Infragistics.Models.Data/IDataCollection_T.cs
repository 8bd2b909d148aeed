using System.Collections.Generic;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// A data collection whose items are of type <typeparamref name="T"/>.
	/// </summary>
	public interface IDataCollection<T> : IDataCollection, IList<T>
	{
	}
}
