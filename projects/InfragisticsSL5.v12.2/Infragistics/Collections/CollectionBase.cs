using System.Collections.ObjectModel;

namespace Infragistics.Collections
{
	/// <summary>
	/// A base for the controls' item collections.
	/// </summary>
	public abstract class CollectionBase<T> : ObservableCollection<T>
	{
		/// <summary>
		/// Removes every item, raising a single reset.
		/// </summary>
		protected void ResetItems()
		{
			this.Clear();
		}
	}
}
