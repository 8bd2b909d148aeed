using System.Collections.ObjectModel;

namespace Infragistics.Collections
{
	/// <summary>
	/// A collection whose items come from its owner's data items; <see cref="Refresh"/> rebuilds it
	/// when the owner's source changes.
	/// </summary>
	public class BindableItemCollection<T> : ObservableCollection<T>
	{
		private readonly IProvideDataItems<T> _owner;

		/// <summary>
		/// Initializes the collection with the owner that supplies its items.
		/// </summary>
		public BindableItemCollection(IProvideDataItems<T> owner)
		{
			_owner = owner;
			this.Refresh();
		}

		/// <summary>
		/// The owner that supplies the items.
		/// </summary>
		protected IProvideDataItems<T> Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Replaces the items with the owner's current data items.
		/// </summary>
		public void Refresh()
		{
			this.Clear();

			if (_owner == null)
				return;

			for (int i = 0, count = _owner.DataCount; i < count; i++)
				this.Add(_owner.GetDataItem(i));
		}
	}
}
