/*
 * Base drop area for the pivot grid's field areas. It applies the grid's per-area header styles to
 * itself and its items and lets the user drag to resize the rows header area. Attaching a
 * XamPivotGrid through PivotViewModel subscribes to the grid's property changes and creates a
 * ResizingFrame, which is loaded and unloaded with the control. The frame drives the IResizable
 * members: ResizeStarted records each row-panel column's share of the rows header width, and
 * Resizing scales every column back to that share of the new width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace Infragistics.Controls.Grids.Primitives
{
	[DesignTimeVisible(false)]
	public class PivotGridFieldsDropAreaControl : FieldsDropAreaControl, IResizable
	{
		/// <summary>
		/// The attached grid, or null when the pivot view model is not a XamPivotGrid. It is set
		/// only through PivotViewModel.
		/// </summary>
		private XamPivotGrid _grid;
		/// <summary>
		/// Null until a grid is attached; the Loaded, Unloaded and AllowResizing code allows for
		/// that.
		/// </summary>
		private ResizingFrame _resizingFrame;
		private ResizingDirection _allowResizing;
		/// <summary>
		/// Each row-panel column's width as a fraction of the rows header area width. It is
		/// captured when a resize starts and read by ResizeColumns.
		/// </summary>
		private Dictionary<PivotHeaderColumn, double> _columnPortion = new Dictionary<PivotHeaderColumn, double>();
		private const double MinResizedColumnWidth = 5.0;
		/// <summary>
		/// Stored even before a frame exists; RegisterResizingFrame copies the stored value into
		/// each frame it creates.
		/// </summary>
		public ResizingDirection AllowResizing
		{
			get
			{
				return this._allowResizing;
			}
			set
			{
				this._allowResizing = value;
				if (this._resizingFrame != null)
				{
					this._resizingFrame.ResizingDirection = value;
				}
			}
		}
		internal override IPivotViewModel PivotViewModel
		{
			get
			{
				return base.PivotViewModel;
			}
			set
			{
				base.PivotViewModel = value;
				// Handlers are swapped only when a different object is assigned, so assigning the
				// same grid twice does not add a second handler.
				if (this._grid != value)
				{
					if (this._grid != null)
					{
						// The old grid's handler is removed first so that grid no longer updates
						// this control's frame.
						this._grid.PropertyChanged -= new PropertyChangedEventHandler(this.Grid_PropertyChanged);
					}
					this._grid = (value as XamPivotGrid);
					if (this._grid != null)
					{
						this._grid.PropertyChanged += new PropertyChangedEventHandler(this.Grid_PropertyChanged);
						// A new frame is created for each newly attached grid and replaces any
						// earlier one.
						this.RegisterResizingFrame();
					}
				}
			}
		}
		internal XamPivotGrid Grid
		{
			get
			{
				return this._grid;
			}
		}
		public PivotGridFieldsDropAreaControl()
		{
			this.Loaded += delegate(object s, RoutedEventArgs e)
			{
				if (this._resizingFrame != null)
				{
					this._resizingFrame.Load();
				}
			};
			this.Unloaded += delegate(object sender, RoutedEventArgs args)
			{
				if (this._resizingFrame != null)
				{
					this._resizingFrame.Unload();
				}
			};
		}
		private void Grid_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Whenever this handler runs a grid is attached, so the frame exists. After the grid
			// panel changes, the frame is pointed at the current data rows panel instead of the
			// one it was created with.
			if (e.PropertyName == "GridPanel" && this.Grid.GridPanel != null)
			{
				this._resizingFrame.ResizingPanel = this.Grid.GridLayout.DataRowsPanel;
			}
		}
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			// A HeaderCellStyle from the derived area's settings replaces the container's style;
			// with no settings or no style, the container keeps its own.
			if (this.Grid != null && this.Settings != null && this.Settings.HeaderCellStyle != null)
			{
				element.SetValue(FrameworkElement.StyleProperty, this.Settings.HeaderCellStyle);
			}
		}
		/// <summary>
		/// A changed HeaderAreaStyle is applied to the drop area itself, and a changed
		/// HeaderCellStyle to every element already in ItemsHost. Containers created later get the
		/// cell style in PrepareContainerForItemOverride.
		/// </summary>
		internal virtual void DropAreaSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.Grid != null && this.Settings != null)
			{
				if (e.PropertyName == "HeaderAreaStyle")
				{
					base.SetValue(FrameworkElement.StyleProperty, this.Settings.HeaderAreaStyle);
					return;
				}
				if (e.PropertyName == "HeaderCellStyle" && this.ItemsHost != null)
				{
					foreach (UIElement current in this.ItemsHost.Children)
					{
						FrameworkElement frameworkElement = current as FrameworkElement;
						if (frameworkElement != null)
						{
							frameworkElement.Style = this.Settings.HeaderCellStyle;
						}
					}
				}
			}
		}
		private void RegisterResizingFrame()
		{
			this._resizingFrame = new ResizingFrame(this)
			{
				ResizingPanel = this.Grid.GridLayout.DataRowsPanel,
				Settings = this.Grid.ColumnResizingSettings,
				ResizingDirection = this.AllowResizing
			};
		}
		/// <summary>
		/// Every row-panel column that has a recorded portion gets portion times the new rows
		/// header width, clamped by ValidateColumnWidth; for example, portion 0.25 and width 400
		/// give 100. Columns without a portion keep their width but are still flagged.
		/// </summary>
		private void ResizeColumns(double resizeValue)
		{
			foreach (PivotHeaderColumn current in this.Grid.GridLayout.PrivateColumnsForRowPanel)
			{
				current.IsColumnWidthSetFrom = true;
				double num;
				if (this._columnPortion.TryGetValue(current, out num))
				{
					current.ColumnWidthInternal = this.ValidateColumnWidth(num * resizeValue);
				}
			}
		}
		/// <summary>
		/// With resizing settings the width is raised to at least MinColumnWidth, so 3 with a
		/// minimum of 20 gives 20. Without settings, any width of zero or less becomes 5.
		/// </summary>
		private double ValidateColumnWidth(double width)
		{
			if (this.Grid.ColumnResizingSettings != null)
			{
				return Math.Max(this.Grid.ColumnResizingSettings.MinColumnWidth, width);
			}
			if (width > 0.0)
			{
				return width;
			}
			return 5.0;
		}
		bool IResizable.DeterminateCursor(Point mousePosition)
		{
			return false;
		}
		bool IResizable.ResizingStarting()
		{
			// Resizing can start only when the column resizing type is not None.
			// ColumnResizingSettings must be set here and in the other resize callbacks.
			return this.Grid.ColumnResizingSettings.AllowColumnResizing != PivotColumnResizingType.None;
		}
		void IResizable.ResizeStarted()
		{
			if (this.Grid.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Immediate)
			{
				this.Grid.IsColumnResizing = true;
			}
			// Portions are recaptured from the current widths at every resize start. For example,
			// a 60-wide column in a 240-wide rows header area stores 0.25.
			this._columnPortion.Clear();
			foreach (PivotHeaderColumn current in this.Grid.GridLayout.PrivateColumnsForRowPanel)
			{
				double value = current.ColumnWidthInternal / this.Grid.GridLayout.RowsHeaderAreaWidth;
				this._columnPortion[current] = value;
			}
		}
		void IResizable.ResizeStoped(double resizeValue, bool userCanceled)
		{
			if (this.Grid.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Immediate)
			{
				this.Grid.IsColumnResizing = false;
			}
			((IResizable)this).Resizing(resizeValue);
		}
		void IResizable.Resizing(double resizeValue)
		{
			// Columns are resized only with Immediate resizing and, unless compact layout is on,
			// only while the new width exceeds MinEmptyRowsHeaderWidth. With a minimum of 50 and
			// compact layout off, 40 is ignored and 120 rescales the columns.
			if (this.Grid.ColumnResizingSettings.AllowColumnResizing == PivotColumnResizingType.Immediate && ((this.Grid.MinEmptyRowsHeaderWidth < resizeValue && !this.Grid.AllowCompactLayout) || this.Grid.AllowCompactLayout))
			{
				this.ResizeColumns(resizeValue);
				this.Grid.InvalidateScrollPanel();
			}
		}
		double IResizable.ResizingStartValue
		{
			get
			{
				// Horizontal directions start from the rows header area width, vertical ones from
				// this control's actual height, and any other direction from 0.
				if (this.AllowResizing == ResizingDirection.Right || this.AllowResizing == ResizingDirection.Left)
				{
					return this.Grid.GridLayout.RowsHeaderAreaWidth;
				}
				if (this.AllowResizing == ResizingDirection.Top || this.AllowResizing == ResizingDirection.Bottom)
				{
					return base.ActualHeight;
				}
				return 0.0;
			}
		}
		/// <summary>
		/// Double-clicking the resize handle has no effect here.
		/// </summary>
		void IResizable.DoubleClick(double resizeValue)
		{
		}
	}
}
