/*
 * Draws a design grid of equal-width column rectangles on a canvas. Every dependency property
 * change calls UpdateColumns, which clears all children and rebuilds the columns. The layout comes
 * from ContentWidth, ColumnMargin on both sides, Gutter between columns and the color and stroke
 * settings, and each rectangle is ContentHeight tall.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Prototypes.Controls
{
	public class LayoutGrid : Canvas
	{
		public static readonly DependencyProperty ColumnMarginProperty =
			DependencyProperty.Register("ColumnMargin", typeof (double), typeof (LayoutGrid),
				new PropertyMetadata(0.0, UpdateColumns));

		public static readonly DependencyProperty GutterProperty =
			DependencyProperty.Register("Gutter", typeof (double), typeof (LayoutGrid),
				new PropertyMetadata(0.0, UpdateColumns));

		public static readonly DependencyProperty ColumnsProperty =
			DependencyProperty.Register("Columns", typeof (int), typeof (LayoutGrid),
				new PropertyMetadata(1, UpdateColumns));

		public static readonly DependencyProperty ContentWidthProperty =
			DependencyProperty.Register("ContentWidth", typeof (int), typeof (LayoutGrid),
				new PropertyMetadata(0, UpdateColumns));

		public static readonly DependencyProperty ContentHeightProperty =
			DependencyProperty.Register("ContentHeight", typeof (int), typeof (LayoutGrid),
				new PropertyMetadata(0, UpdateColumns));

		public static readonly DependencyProperty ColumnsBackgroundProperty
			= DependencyProperty.Register("ColumnsBackground", typeof (Color), typeof (LayoutGrid),
				new PropertyMetadata(new Color {A = 155, R = 249, G = 237, B = 251}, UpdateColumns));

		public static readonly DependencyProperty ColumnsStrokeProperty
			= DependencyProperty.Register("ColumnsStroke", typeof (Color), typeof (LayoutGrid),
				new PropertyMetadata(new Color {A = 255, R = 249, G = 237, B = 251}, UpdateColumns));

		public static readonly DependencyProperty ColumnsStrokeThicknessProperty
			= DependencyProperty.Register("ColumnsStrokeThickness", typeof (double), typeof (LayoutGrid),
				new PropertyMetadata(1.0, UpdateColumns));

		public double ColumnMargin
		{
			get { return (double) GetValue(ColumnMarginProperty); }
			set { SetValue(ColumnMarginProperty, value); }
		}

		public double Gutter
		{
			get { return (double) GetValue(GutterProperty); }
			set { SetValue(GutterProperty, value); }
		}

		public int Columns
		{
			get { return (int) GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}

		public int ContentWidth
		{
			get { return (int) GetValue(ContentWidthProperty); }
			set { SetValue(ContentWidthProperty, value); }
		}

		public int ContentHeight
		{
			get { return (int) GetValue(ContentHeightProperty); }
			set { SetValue(ContentHeightProperty, value); }
		}

		public Color ColumnsBackground
		{
			get { return (Color) GetValue(ColumnsBackgroundProperty); }
			set { SetValue(ColumnsBackgroundProperty, value); }
		}

		public Color ColumnsStroke
		{
			get { return (Color) GetValue(ColumnsStrokeProperty); }
			set { SetValue(ColumnsStrokeProperty, value); }
		}

		public double ColumnsStrokeThickness
		{
			get { return (double) GetValue(ColumnsStrokeThicknessProperty); }
			set { SetValue(ColumnsStrokeThicknessProperty, value); }
		}

		/// <summary>
		/// Any children placed in the canvas by other code are removed on each rebuild. With
		/// Columns 0, or a computed width of 0 or less, the canvas stays empty; with the default
		/// ContentWidth of 0 nothing is drawn.
		/// </summary>
		public void UpdateColumns()
		{
			Children.Clear();

			if (Columns == 0)
			{
				return;
			}

			// The numerator is truncated to int first, then integer division by Columns drops the
			// remainder. Example: width 1000, margin 0, gutter 10 and 3 columns give 980/3 = 326.
			var columnWidth = (int) (ContentWidth - (ColumnMargin*2) - (Gutter*(Columns - 1)))/Columns;
			if (columnWidth <= 0)
			{
				return;
			}

			// Pixels lost to truncation; continuing the example, 1000 - (978 + 20) = 2.
			var gdif = ContentWidth - (columnWidth*Columns + ColumnMargin*2 + Gutter*(Columns - 1));
			double left = ColumnMargin;

			for (int i = 0; i < Columns; i++)
			{
				var column = new Rectangle
				{
					Width = columnWidth,
					Height = ContentHeight,
					Stroke = new SolidColorBrush(ColumnsStroke),
					Fill = new SolidColorBrush(ColumnsBackground),
					StrokeThickness = ColumnsStrokeThickness
				};

				SetLeft(column, left);
				Children.Add(column);
				left += column.Width + Gutter;
				// Leftover pixels widen the first gaps by one each. In the example the columns
				// start at 0, 337 and 674, so the last ends at exactly 1000.
				if (gdif > 0)
				{
					left += 1;
					gdif -= 1;
				}
			}
		}

		/// <summary>
		/// Shared change callback for all eight properties, so setting several in a row rebuilds
		/// once per set.
		/// </summary>
		private static void UpdateColumns(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var lg = (LayoutGrid) d;
			lg.UpdateColumns();
		}
	}
}
