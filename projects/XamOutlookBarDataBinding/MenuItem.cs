/*
 * A tree node with a title, an image path and an expanded flag. Children holds nested nodes, so
 * items can nest to any depth.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace XamOutlookBarDataBinding
{
    public class MenuItem
    {
        public bool IsExpanded { get; set; }
        public string Title { get; set; }
        public ObservableCollection<MenuItem> Children { get; set; }
        public string ImagePath { get; set; }

        public MenuItem()
        {
            // Children starts empty, not null, so Add works right away.
            Children = new ObservableCollection<MenuItem>();
        }
    }
}
