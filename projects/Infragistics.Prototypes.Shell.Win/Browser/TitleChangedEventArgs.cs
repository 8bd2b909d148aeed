/*
 * Event data holding a title string, which only the constructor sets.
 */
using System;

namespace Infragistics.Prototypes.Shell.Win.Browser
{
    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }
    }
}
