/*
 * Holds a group border's unscaled position and size and reports them multiplied by the current
 * scale. Setters store raw values and raise change notifications. Translate shifts the raw
 * position. Zoom swaps the factor without touching the stored numbers.
 */
namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
	using System.Windows;
	using System.Windows.Controls;
	using Infragistics.Prototypes.Extensions;

	using System;
	using Infragistics.Prototypes.Documents.Views.ToolBars.States;

	public class LayoutGroupBorder : ViewModelBase, INavigationFlowItem, IFlowItem, IRenderedElement, IDisposable
	{
		private int _x;

		private int _y;

		private int _width;

		private int _height;

		private bool _isVisible = true;

		private double _scale = 1;

		public LayoutGroupBorder( double scale )
		{
			this._scale = scale;
		}

		public int X
		{
			get
			{
				// The result is truncated, so a raw 101 at scale 0.5 reads as 50.
				return ( int )( this._x * this._scale );
			}
			set
			{
				// The value is stored unscaled, so at scale 2, setting 10 reads back as 20.
				this.SetValue<int>( ref this._x, value, "X" );
			}
		}

		public int Y
		{
			get
			{
				return ( int )( this._y * this._scale );
			}
			set
			{
				this.SetValue<int>( ref this._y, value, "Y" );
			}
		}

		public int Width
		{
			get
			{
				return ( int )( this._width * this._scale );
			}
			set
			{
				this.SetValue<int>( ref this._width, value, "Width" );
			}
		}

		public int Height
		{
			get
			{
				return ( int )( this._height * this._scale );
			}
			set
			{
				this.SetValue<int>( ref this._height, value, "Height" );
			}
		}

		public int EndX
		{
			get
			{
				// This is derived from the scaled getters, so it has no field of its own and must
				// be notified by hand.
				return this.X + this.Width;
			}
			set
			{
				this.Width = value - this.X;
			}
		}
        
		public int EndY
		{
			get
			{
				return this.Y + this.Height;
			}
			set
			{
				this.Height = value - this.Y;
			}
		}

		public int ZIndex
		{
			get
			{
				return 0;
			}
		}

		public bool IsVisible
		{
			get
			{
				return this._isVisible;
			}
			set
			{
				this.SetValue<bool>( ref this._isVisible, value, "IsVisible" );
			}
		}

		public void Translate(int deltaX, int deltaY)
		{
			// The raw position moves and the size is kept, so EndX and EndY move with it.
			// Example: X 10, Width 50 and delta 5 give X 15, Width 50 and EndX 65.
			this.X = this._x + deltaX;
			this.Y = this._y + deltaY;

			// EndX and EndY have no setter call here, so bindings learn of their change only
			// through this notification.
			this.RaisePropertyChanged( "EndX", "EndY" );
		}

		public void Zoom(double scale)
		{
			this._scale = scale;

			// Only the factor changes and the raw fields stay as they are, so every scaled getter
			// now returns a new value and all six must be raised.
			this.RaisePropertyChanged( "X", "Y", "EndX", "EndY", "Width", "Height" );
		}

		public Rect GetBounds( )
		{
			return new Rect(
				X,
				Y,
				Width,
				Height
				);
		}

		public void Dispose( )
		{
		}

		void IFlowItem.Bind( )
		{
			base.Bind( );
		}

		void IFlowItem.Unbind( )
		{
			base.Unbind( );
		}
	}
}
