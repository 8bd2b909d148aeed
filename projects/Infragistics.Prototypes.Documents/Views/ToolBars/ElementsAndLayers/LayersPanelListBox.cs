/*
 * A WPF ListBox that makes its own item containers and passes item-level mouse, load, unload and
 * size events on to its subscribers. Each container is a LayersPanelListBoxItem that holds a
 * reference back to this list box. The internal Raise methods fire the matching events, and each
 * one does nothing when no handler is attached. When a container is prepared, the optional
 * IsSelected predicate can add its item to SelectedItems, and IsConfiguringElement marks that
 * window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public class LayersPanelListBox : ListBox
    {
        #region Eventos

        public event EventHandler<ItemMouseEnterEventArgs> ItemMouseLeftButtonDown;
        public event EventHandler<ItemMouseEnterEventArgs> ItemMouseLeftButtonUp;
        public event EventHandler<ItemMouseEnterEventArgs> ItemMouseRightButtonDown;
        /// <summary>
        /// Raised with the item as sender, not this list box, so handlers should cast sender to
        /// LayersPanelListBoxItem.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ItemDobleClick;
        /// <summary>
        /// Declared with EventArgs, but RaiseMouseEnter passes MouseEventArgs and the caller's own
        /// sender.
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseEnter;
        public event EventHandler<EventArgs> ItemMouseLeave;
        public event EventHandler ItemLoaded;
        public event EventHandler ItemUnLoaded;
        public event EventHandler ItemSizeChanged;
        internal void RaiseItemSizeChanged(EventArgs args)
        {
            if (this.ItemSizeChanged != null)
            {
                ItemSizeChanged(this, args);
            }
        }
        internal void RaiseItemMouseLeftButtonDown(MouseEventArgs e, LayersPanelListBoxItem layersPanelListBoxItem)
        {
            if (this.ItemMouseLeftButtonDown != null)
            {
                // Wraps the original mouse args and the item they came from, so one handler can
                // serve every item.
                this.ItemMouseLeftButtonDown(this, new ItemMouseEnterEventArgs()
                        { InnerArgs = e, LayersPanelListBoxItem = layersPanelListBoxItem }
                    );
            }
        }

        internal void RaiseItemMouseLeftButtonUp(MouseEventArgs e, LayersPanelListBoxItem layersPanelListBoxItem)
        {
            if (this.ItemMouseLeftButtonUp != null)
            {
                this.ItemMouseLeftButtonUp(this, new ItemMouseEnterEventArgs()
                { InnerArgs = e, LayersPanelListBoxItem = layersPanelListBoxItem }
                    );
            }
        }

        internal void RaiseItemMouseRightButtonDown(MouseEventArgs e, LayersPanelListBoxItem layersPanelListBoxItem)
        {
            if (this.ItemMouseRightButtonDown != null)
            {
                this.ItemMouseRightButtonDown(this, new ItemMouseEnterEventArgs()
                { InnerArgs = e, LayersPanelListBoxItem = layersPanelListBoxItem }
                    );
            }
        }

        internal void RaiseItemDobleClick(LayersPanelListBoxItem layersPanelListBoxItem, MouseButtonEventArgs e)
        {
            if (this.ItemDobleClick != null)
                this.ItemDobleClick(layersPanelListBoxItem, e);
        }

        internal void RaiseItemLoaded()
        {
            if (this.ItemLoaded != null)
            {
                // Arguments are null, so ItemLoaded and ItemUnLoaded handlers must not dereference
                // e.
                this.ItemLoaded(this, null);
            }
        }

        internal void RaiseItemUnLoaded()
        {
            if (this.ItemUnLoaded != null)
            {
                this.ItemUnLoaded(this, null);
            }
        }

        internal void RaiseMouseLeave(object sender, MouseEventArgs e)
        {
            if (this.ItemMouseLeave != null) ItemMouseLeave(sender, e);
        }

        internal void RaiseMouseEnter(object sender, MouseEventArgs e)
        {
            if (this.ItemMouseEnter != null) ItemMouseEnter(sender, e);
        }
        #endregion

        #region Constructor
        public LayersPanelListBox()
            : base()
        {
        }
        #endregion

        #region Properties

        public ViewDesignerServices Services { get; set; }
        public bool IsDragging { get; set; }
        public bool IsMouseLeftButtonPressedOnItem { get; set; }
        public object LastSelected { get; set; }

        /// <summary>
        /// Checked for each item as its container is prepared; when it is null, no item is selected
        /// this way.
        /// </summary>
        internal Func<object, bool> IsSelected { get; set; }
        /// <summary>
        /// True only while PrepareContainerForItemOverride adds an item to SelectedItems, so
        /// selection handlers that run during that add can skip it.
        /// </summary>
        internal bool IsConfiguringElement { get; private set; }

        #endregion
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Sets the back-reference on each new container so it has access to this list box.
            return new LayersPanelListBoxItem { ListBox = this };
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // Items.Contains guards against adding an item to SelectedItems when it is no longer
            // in Items.
            if (IsSelected != null && IsSelected(item) && this.Items.Contains(item))
            {
                try
                {
                    IsConfiguringElement = true;
                    this.SelectedItems.Add(item);
                }
                finally
                {
                    // Runs in finally so the flag is cleared even if the add throws.
                    IsConfiguringElement = false;
                }
            }
        }
    }

    /// <summary>
    /// Used by the left-down, left-up and right-down item events; InnerArgs is typed as
    /// MouseEventArgs even though button args are passed in.
    /// </summary>
    public class ItemMouseEnterEventArgs : EventArgs
    {
        public MouseEventArgs InnerArgs { get; set; }
        public LayersPanelListBoxItem LayersPanelListBoxItem { get; set; }
    }

}
