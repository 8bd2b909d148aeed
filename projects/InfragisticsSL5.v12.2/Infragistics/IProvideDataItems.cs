namespace Infragistics
{
	/// <summary>
	/// Supplies the items of a <see cref="Infragistics.Collections.BindableItemCollection{T}"/>, one per
	/// data item of the owner's source.
	/// </summary>
	public interface IProvideDataItems<T>
	{
		/// <summary>
		/// The number of data items the owner currently has.
		/// </summary>
		int DataCount { get; }

		/// <summary>
		/// Returns the item that represents the data item at the index.
		/// </summary>
		T GetDataItem(int index);
	}
}
