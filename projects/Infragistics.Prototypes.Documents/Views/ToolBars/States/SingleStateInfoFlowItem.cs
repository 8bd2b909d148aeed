/*
 * Flow item holding a rectangle as X, Y, Width and Height, each raising a change notification
 * through the base SetValue only when set, with a fixed z-index of 1 and end coordinates derived
 * from position plus size.
 */
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class SingleStateInfoFlowItem : ViewModelBase, IFlowItem
    {

        public int ZIndex
        {
            get
            {
                return 1;
            }
        }


        private int _x;
        public int X
        {
            get
            {
                return _x;
            }
            set
            {
                base.SetValue<int>(ref this._x, value, "X");
            }
        }

        private int _y;
        public int Y
        {
            get
            {
                return _y;
            }
            set
            {
                base.SetValue<int>(ref this._y, value, "Y");
            }
        }

        private int _width;
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                base.SetValue<int>(ref this._width, value, "Width");
            }
        }

        private int _height;
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                base.SetValue<int>(ref this._height, value, "Height");
            }
        }

        /// <summary>
        /// Setting EndX keeps X and changes Width: X 20 with EndX 100 gives Width 80. X must be set
        /// first, or the width is computed from the old X.
        /// </summary>
        public int EndX
        {
            get { return X + Width; }
            set { Width = value - X; }
        }

        /// <summary>
        /// Same rule as EndX: Y stays put and Height becomes value minus Y.
        /// </summary>
        public int EndY
        {
            get { return Y + Height; }
            set { Height = value - Y; }
        }
        /// <summary>
        /// Unlike the coordinates, this flag raises no change notification when set.
        /// </summary>
        public bool IsScreenPart
        {
            get; set;
        }

        /// <summary>
        /// Disposal does nothing for this item.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Explicit interface members that route the flow's Bind and Unbind calls to the base class
        /// methods.
        /// </summary>
        void IFlowItem.Bind()
        {
            base.Bind();
        }

        void IFlowItem.Unbind()
        {
            base.Unbind();
        }

    }
}
