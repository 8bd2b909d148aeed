using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Infragistics.Reports.Engine.Data
{
	/// <summary>
	/// IEnumerable adapter.
	/// </summary>
	internal class EnumerableAdapter : IEnumerable<object>
	{
		private readonly IEnumerable _data;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumerableAdapter"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		public EnumerableAdapter( IEnumerable data )
		{
			_data = data;
		}

		public IEnumerator<object> GetEnumerator()
		{
			// Each element is cast to object as it is enumerated, so value types are boxed. No
			// copy of the data is taken, and every enumeration reads the current contents.
			return _data.Cast <object>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _data.GetEnumerator();
		}
	}
}
