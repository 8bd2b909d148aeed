/*
 * Holds the state for a thumbnail comparison notice. Opacity and Scale go through the base class's
 * SetValue with their property names, and both start at 0. RelativeTo, CurrentUri and OracleUri
 * are plain auto-properties that raise no change notification of their own.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.DevTools
{
    public class ThumbComparerNoticeViewModel : ViewModelBase
    {
        #region Opacity

        private double _opacity;

        public double Opacity
        {
            get { return _opacity; }
            set { SetValue(ref _opacity, value, "Opacity"); }
        }

        #endregion // Opacity

        #region Scale

        private double _scale;

        public double Scale
        {
            get { return _scale; }
            set { SetValue(ref _scale, value, "Scale"); }
        }

        #endregion // Scale

        #region RelativeTo

        /// <summary>
        /// A change to this property, like CurrentUri and OracleUri, is not announced, so bindings
        /// keep showing the value they read first.
        /// </summary>
        public UIElement RelativeTo { get; set; }

        #endregion // RelativeTo

        #region CurrentUri

        public Uri CurrentUri { get; set; }

        #endregion // CurrentUri

        #region OracleUri

        public Uri OracleUri { get; set; }

        #endregion // OracleUri
    }
}
