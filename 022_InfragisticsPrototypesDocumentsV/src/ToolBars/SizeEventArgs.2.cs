/*
 * Event data carrying a single Size value in NewSize.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class SizeEventArgs : EventArgs
    {
        public Size NewSize { get; set; }
    }
}
