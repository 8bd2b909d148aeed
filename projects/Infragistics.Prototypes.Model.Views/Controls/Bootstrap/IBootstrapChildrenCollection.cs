namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// The children that <see cref="BootstrapContainerModel"/> lays out in rows and columns, reached by index.
	/// </summary>
	public interface IBootstrapChildrenCollection
	{
		/// <summary>
		/// Gets the number of children.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Returns whether the child takes part in the layout.
		/// </summary>
		bool IsVisible(int index);

		/// <summary>
		/// Returns the number of columns the child spans.
		/// </summary>
		int GetSpan(int index);

		/// <summary>
		/// Returns the number of columns left empty before the child.
		/// </summary>
		int GetOffset(int index);

		/// <summary>
		/// Returns the child's margin.
		/// </summary>
		Thickness GetMargin(int index);

		/// <summary>
		/// Measures the child within the available size and returns its desired size.
		/// </summary>
		Size Measure(int index, Size availableSize);

		/// <summary>
		/// Returns whether the child is a nested row.
		/// </summary>
		bool IsRow(int index);

		/// <summary>
		/// Sets the inner padding of a cell.
		/// </summary>
		void SetPadding(int index, Thickness padding);

		/// <summary>
		/// Places the child.
		/// </summary>
		void SetBounds(int index, double x, double y, double width, double height);
	}
}
