/*
 * A tab item that stores an icon path string, fills for the icon in its selected and unselected
 * states, and a selected foreground, all as dependency properties so styles and bindings can set
 * them. TabBar casts every one of its items to this type and sets each item's Width and Padding
 * according to its sizing mode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    /// <summary>
    /// This is a tab with an icon path and separate icon fills for the selected and unselected
    /// states.
    /// </summary>
    public class TabBarItem : TabItem
    {
        /// <summary>
        /// Registered with no metadata, so the default is null and there is no change callback.
        /// </summary>
        public static readonly DependencyProperty PathDataProperty = DependencyProperty.Register("PathData", typeof(string), typeof(TabBarItem), null);

        /// <summary>
        /// Like the other brush properties here, this defaults to null and nothing in this class
        /// reacts when it changes.
        /// </summary>
        public static readonly DependencyProperty SelectedIconFillProperty = DependencyProperty.Register("SelectedIconFill", typeof(Brush), typeof(TabBarItem), null);

        public static readonly DependencyProperty UnselectedIconFillProperty = DependencyProperty.Register("UnselectedIconFill", typeof(Brush), typeof(TabBarItem), null);

        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(Brush), typeof(TabBarItem), null);

        /// <summary>
        /// TabBar reuses this property key, so registering it here sets the default of Small for
        /// both classes.
        /// </summary>
        public static readonly DependencyProperty StripHeightProperty =
            DependencyProperty.Register("StripHeight", typeof (StripHeight), typeof (TabBarItem),
                                        new PropertyMetadata(StripHeight.Small));


        public StripHeight StripHeight
        {
            // Because a default is registered, this returns Small even when nothing has set it.
            get { return (StripHeight) GetValue(StripHeightProperty); }
            set { SetValue(StripHeightProperty, value); }
        }

        public string PathData
        {
            // This returns null until a path is set.
            get { return (string)GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }

        public Brush SelectedIconFill
        {
            get { return (Brush)GetValue(SelectedIconFillProperty); }
            set { SetValue(SelectedIconFillProperty, value); }
        }

        public Brush UnselectedIconFill
        {
            get { return (Brush)GetValue(UnselectedIconFillProperty); }
            set { SetValue(UnselectedIconFillProperty, value); }
        }

        public Brush SelectedForeground
        {
            get { return (Brush)GetValue(SelectedForegroundProperty); }
            set { SetValue(SelectedForegroundProperty, value); }
        }
    }
}
