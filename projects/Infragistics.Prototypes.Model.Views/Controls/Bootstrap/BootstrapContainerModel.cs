using System;

using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Calculates the requirements for an element that will host rows and columns
	/// </summary>
	public class BootstrapContainerModel
	{
		private const int SmallWidth = 768;
		private const int MediumWidth = 992;
		private const int LargeWidth = 1200;

		private Thickness _padding;
		private int _gutter;
		private int _columns;

		/// <summary>
		/// Gets or sets the number of columns supported by rows
		/// </summary>
		public int Columns
		{
			get { return _columns; }
			set { _columns = value; }
		}

		/// <summary>
		/// Gets or sets the amount of spacing between columns
		/// </summary>
		/// <value>The gutter.</value>
		public int Gutter
		{
			get { return _gutter; }
			set { _gutter = value; }
		}

		/// <summary>
		/// Gets or sets the padding around the container
		/// </summary>
		/// <value>The padding.</value>
		public Thickness Padding
		{
			get { return _padding; }
			set { _padding = value; }
		}

		/// <summary>
		/// Gets the form factor for a provided size
		/// </summary>
		/// <param name="size">Size to measure</param>
		/// <returns>Current form factor</returns>
		public static BootstrapFormFactor GetFormFactor(Size size)
		{
			double width = size.Width;

			// Each limit is a lower bound, so exactly 768 is Small.
			if (width < SmallWidth)
			{
				return BootstrapFormFactor.ExtraSmall;
			}

			if (width < MediumWidth)
			{
				return BootstrapFormFactor.Small;
			}

			if (width < LargeWidth)
			{
				return BootstrapFormFactor.Medium;
			}

			return BootstrapFormFactor.Large;
		}

		/// <summary>
		/// Calculates the width of a cell
		/// </summary>
		/// <param name="size">Size that is available</param>
		/// <param name="columnSpan">Number of columns used by the cell</param>
		/// <param name="considerContainerPadding">true to include padding value in the calculation; otherwise, false.</param>
		/// <param name="considerContainerGutter">true to include the gutter value in the calculation; otherwise, false.</param>
		/// <returns>Calculated width</returns>
		public double CalculateWidth(Size size, int columnSpan, bool considerContainerPadding, bool considerContainerGutter)
		{
			if (columnSpan > _columns)
			{
				columnSpan = _columns;
			}

			if (!considerContainerGutter)
			{
				return GetColumnWidth(size, considerContainerPadding) * columnSpan;
			}

			// One gutter is taken off the whole span. With 1200 wide, no padding, 12 columns and
			// gutter 30, span 3 gives 270.
			return GetColumnWidth(size, considerContainerPadding) * columnSpan - _gutter;
		}

		/// <summary>
		/// Estimates the number of columns required to display a cell with a provided width
		/// </summary>
		/// <param name="size">Size that is available</param>
		/// <param name="width">Width of the cell that attempts to calculate the number of columns</param>
		/// <param name="considerContainerPadding">if set to <c>true</c> use container padding for the calculation.</param>
		/// <param name="considerContainerGutter">if set to <c>true</c> use container gutter for the calculation.</param>
		/// <returns>Estimated column span</returns>
		public int EstimateColumnSpan(Size size, double width, bool considerContainerPadding, bool considerContainerGutter)
		{
			double columnWidth = GetColumnWidth(size, considerContainerPadding);
			int consideredGutter = considerContainerGutter ? _gutter : 0;

			// Ceiling first, then one more column if losing the gutter makes it too narrow. With
			// columnWidth 100 and gutter 30, width 280 gives 3, then 270 < 280, so the result is
			// 4.
			int estimatedColumns = (int)Math.Ceiling(width / columnWidth);
			if (estimatedColumns >= _columns)
			{
				return _columns;
			}

			double estimatedWidth = estimatedColumns * columnWidth - consideredGutter;

			return estimatedWidth < width ? estimatedColumns + 1 : estimatedColumns;
		}

		/// <summary>
		/// Perform layout on the <paramref name="children"/> using a provided <paramref name="size"/>
		/// </summary>
		/// <param name="size">The size for layout.</param>
		/// <param name="children">The children to layout.</param>
		/// <returns>The size that the layout occupies.</returns>
		public Size Measure(Size size, IBootstrapChildrenCollection children)
		{
			double columnWidth = GetColumnWidth(size);
			RowInfo rowInfo = new RowInfo(_columns);

			double totalWidth = GetCellWidth(columnWidth, _columns) + _padding.Left + _padding.Right;
			double halfGutter = _gutter / 2.0;
			double rowOffsetY = 0;

			for (int i = 0; i < children.Count; i++)
			{
				Thickness childMargin = children.GetMargin(i);
				// Each cell gets half a gutter of inner padding on each side, less any margin it
				// already has, and never below 0. With gutter 30 and left margin 10, the left
				// padding is 5.
				Thickness childPadding = new Thickness(
					Math.Max(0, halfGutter - childMargin.Left),
					0,
					Math.Max(0, halfGutter - childMargin.Right),
					0);

				// Hidden children get empty bounds and take up no columns.
				if (!children.IsVisible(i))
				{
					children.SetBounds(i, 0, 0, 0, 0);
					continue;
				}

				int span = Math.Min(children.GetSpan(i), _columns);
				int offset = Math.Min(children.GetOffset(i), _columns);
				bool isRow = children.IsRow(i);

				double width = GetCellWidth(columnWidth, span);
				// A nested row is one gutter wider and is shifted left by half a gutter, so its
				// cells' padding lines up with the outer columns.
				if (isRow)
				{
					width += this._gutter;
				}
				else
				{
					children.SetPadding(i, childPadding);
				}

				Size desiredSize = GetChildDesiredSize(children, i, width, double.PositiveInfinity);
				double height = desiredSize.Height;

				int usedColumns = span + offset;

				int startColumn;
				double childOffsetY;
				rowInfo.FloatLeft(usedColumns, desiredSize.Height, out startColumn, out childOffsetY);

				if (startColumn != -1)
				{
					rowInfo.CurrentColumn = startColumn;
				}

				double childOffsetX = this._padding.Left + GetCellOffset(columnWidth, rowInfo.CurrentColumn + offset);
				double childOffsetYAbs = this._padding.Top + childOffsetY + rowOffsetY;

				if (isRow)
				{
					childOffsetX -= halfGutter;
				}

				children.SetBounds(i, childOffsetX, childOffsetYAbs, width, height);
				rowInfo.UpdateInfo(usedColumns, childOffsetY, childOffsetY + height);
			}

			double finalHeight = rowInfo.MaxHeight + _padding.Top + _padding.Bottom;

			// The measured height never exceeds the height that is available.
			return new Size(totalWidth, finalHeight > size.Height ? size.Height : finalHeight);
		}

		private static Size GetChildDesiredSize(IBootstrapChildrenCollection children, int index, double width, double height)
		{
			Size size = new Size(width, height);
			return children.Measure(index, size);
		}

		private static double GetCellWidth(double colWidth, int span)
		{
			return colWidth * span;
		}

		private static double GetCellOffset(double colWidth, int offset)
		{
			return colWidth * offset;
		}

		private double GetColumnWidth(Size size, bool considerContainerPadding = true)
		{
			double containerPadding = considerContainerPadding ? _padding.Left + _padding.Right : 0;

			double width = Math.Max(0, size.Width - containerPadding);

			return width / Columns;
		}

		/// <summary>
		/// A mutable struct kept in one local. A copy would share Heights but keep its own
		/// CurrentColumn and MaxHeight.
		/// </summary>
		private struct RowInfo
		{
			public double MaxHeight;
			public int CurrentColumn;
			public double[] Heights;

			public double LastYOffset;

			public RowInfo(int columns)
			{
				Heights = new double[columns];
				MaxHeight = 0;
				CurrentColumn = 0;
				LastYOffset = 0;
			}

			public void Reset()
			{
				Array.Clear(Heights, 0, Heights.Length);
				MaxHeight = 0;
				CurrentColumn = 0;
			}

			public void UpdateInfo(int usedColumns, double yOffset, double height)
			{
				LastYOffset = yOffset;

				if (height >= MaxHeight)
				{
					MaxHeight = height;
				}

				// Raises every column from 0 to the end of this span, not just the span itself, so
				// later children cannot rise beside it on its left.
				int length = Math.Min(Heights.Length, CurrentColumn + usedColumns);
				for (int i = 0; i < length; i++)
				{
					Heights[i] = Math.Max(Heights[i], height);
				}

				CurrentColumn += usedColumns;
			}

			/// <summary>
			/// Finds where a span of usedColumns starts and how far down it goes. yOffset never
			/// goes above LastYOffset, so a later child is never placed higher than the one before
			/// it.
			/// </summary>
			public void FloatLeft(int usedColumns, double height, out int startColumn, out double yOffset)
			{
				startColumn = -1;
				yOffset = 0;

				// A span that runs past the last column is pulled back to end on it, or starts at
				// 0 if it is wider than the grid.
				if (CurrentColumn + usedColumns > Heights.Length)
				{
					CurrentColumn = Math.Max(0, Heights.Length - usedColumns);
				}

				int i = CurrentColumn >= Heights.Length ? Heights.Length - 1 : CurrentColumn;
				yOffset = Math.Max(Heights[i], LastYOffset);

				// Walks left while the column to the left is no taller than yOffset, so the child
				// slides as far left as it can at that height.
				while (i > 0)
				{
					double foundHeight = Heights[i - 1];
					if (foundHeight > yOffset)
					{
						break;
					}

					i--;
				}

				startColumn = i;
			}

			public override string ToString()
			{
				return string.Format("Current Column: {0} MaxHeight: {1}", this.CurrentColumn, this.MaxHeight);
			}
		}
	}
}
