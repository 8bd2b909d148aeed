/*
 * Event data carrying one double scale value, which is set once by the constructor and read-only
 * afterwards because its setter is private.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Reports
{
    #region ScaleEventArgs

    internal class ScaleEventArgs : EventArgs
    {
        #region Constructor

        public ScaleEventArgs(double scale)
        {
            // The value is stored as given, with no range check, so zero, negative or NaN scales
            // pass through unchanged.
            this.Scale = scale;
        }

        #endregion //Constructor

        #region Properties

        #region Scale

        public double Scale { get; private set; }

        #endregion //Scale

        #endregion //Properties
    }

    #endregion //ScaleEventArgs
}
