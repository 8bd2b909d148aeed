/*
 * Holds bindable values for a tooltip: Start, Stop and Duration as doubles, integer horizontal and
 * vertical offsets, and the IsResizing and IsOpen flags. Every setter goes through
 * ViewModelBase.SetValue with the property's own name. The class computes nothing itself, so
 * Duration is not derived here from Start and Stop, and whoever fills the tooltip sets all three.
 */
using Infragistics.Prototypes.Extensions;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimelineActionBarTooltipViewModel : ViewModelBase
    {
        #region Fields
        private double _duration;
        private double _start;
        private double _stop;
        private int _horizontalOffset;
        private int _verticalOffset;
        private bool _isResizing;
        private bool _isOpen;

        #endregion

        #region Properties
        public double Duration
        {
            get
            {
                return this._duration;
            }
            set
            {
                this.SetValue( ref this._duration, value, "Duration" );
            }
        }

        public double Start
        {
            get
            {
                return this._start;
            }
            set
            {
                this.SetValue( ref this._start, value, "Start" );
            }
        }

        public double Stop
        {
            get
            {
                return this._stop;
            }
            set
            {
                this.SetValue( ref this._stop, value, "Stop" );
            }
        }

        /// <summary>
        /// The offsets are whole numbers while the time values are doubles, so any fractional
        /// position must be rounded by the caller before it is assigned.
        /// </summary>
        public int HorizontalOffset
        {
            get
            {
                return this._horizontalOffset;
            }
            set
            {
                this.SetValue( ref this._horizontalOffset, value, "HorizontalOffset" );
            }
        }

        public int VerticalOffset
        {
            get
            {
                return this._verticalOffset;
            }
            set
            {
                this.SetValue( ref this._verticalOffset, value, "VerticalOffset" );
            }
        }

        public bool IsResizing
        {
            get
            {
                return this._isResizing;
            }
            set
            {
                this.SetValue( ref this._isResizing, value, "IsResizing" );
            }
        }

        /// <summary>
        /// IsOpen and IsResizing are independent, and setting one never changes the other.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this._isOpen;
            }
            set
            {
                this.SetValue( ref this._isOpen, value, "IsOpen" );
            }
        }
        #endregion

    }
}
