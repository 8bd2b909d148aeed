/*
 * Event data carrying the mouse arguments and the View involved in a toolbox drag or drop.
 */
using System;
using Infragistics.Prototypes.Model.Views;


namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class PositionEventArgs : EventArgs
    {
        public System.Windows.Input.MouseEventArgs MouseEventArgs { get; set; }
        public View CurrentView { get; set; }
    }
}
