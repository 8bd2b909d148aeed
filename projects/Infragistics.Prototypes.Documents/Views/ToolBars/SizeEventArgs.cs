/*
 * Event payload carrying a single settable WPF Size, NewSize.
 */
#region Using directives

using System;
using System.Windows;
#endregion

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class SizeEventArgs : EventArgs
    {
        public Size NewSize { get; set; }
    }
}
