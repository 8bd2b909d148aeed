/*
 * A flow item with fixed z-index 1 that stores position and size as change-notifying properties;
 * EndX and EndY are derived from them, and setting an end resizes the item rather than moving it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
	public class SingleStateInfoFlowItem : ViewModelBase, IFlowItem{
		public int ZIndex { get { return 1; } }
		private int _x;
		public int X
		{
			get { return this._x; }
			set { this.SetValue(ref this._x, value, "X"); }
		}
		private int _y;
		public int Y
		{
			get { return this._y; }
			set { this.SetValue(ref this._y, value, "Y"); }
		}

		private int _width;
		public int Width
		{
			get { return this._width; }
			set { this.SetValue(ref this._width, value, "Width"); }
		}

		private int _height;
		public int Height
		{
			get { return this._height; }
			set { this.SetValue(ref this._height, value, "Height"); }
		}
		/// <summary>
		/// Setting EndX keeps X and changes Width; e.g. X 10 and EndX 50 give Width 40, and a value
		/// below X gives a negative width.
		/// </summary>
		public int EndX { get { return X + Width; } set { Width = value - X; } }
		public int EndY{ get { return Y + Height; } set { Height = value - Y; } }
		public void Dispose(){ }
		#region IFlowItem Members
		/// <summary>
		/// The explicit interface members forward to the base class Bind and Unbind.
		/// </summary>
		void IFlowItem.Bind() {
			base.Bind();
		}

		void IFlowItem.Unbind() {
			base.Unbind();
		}
		#endregion
	}
}
