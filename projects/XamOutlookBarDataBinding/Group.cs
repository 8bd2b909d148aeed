/*
 * A plain data object for one top-level group: a title, a large and a small image path, and an
 * observable list of MenuItem trees that ViewModel fills.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;

namespace XamOutlookBarDataBinding
{
    public class Group
    {
        public string Title { get; set; }
        public string LargeImagePath { get; set; }
        public string SmallImagePath { get; set; }

        public ObservableCollection<MenuItem> Items { get; set; }

        public Group()
        {
            // Items is created up front so it is never null, and callers can Add to it at once.
            Items = new ObservableCollection<MenuItem>();
        }
    }
}
