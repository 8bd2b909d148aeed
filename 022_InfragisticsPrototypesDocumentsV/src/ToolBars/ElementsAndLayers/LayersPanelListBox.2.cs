using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows.Input;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    public class LayersPanelListBox : ListBox
    {
        #region Public properties

        public ViewDesignerServices Services { get; set; }
        public bool IsDragging { get; set; }

        #endregion

        /// <summary>
        /// This property is used to find out
        /// if a specific item is selected.
        /// </summary>
        internal Func<object, bool> IsSelected
        {
            get;
            set;
        }

        #region Events

        /// <summary>
        /// Represents the method that will handle the <see cref="E:ListBox.ItemMouseLeftButtonDown"/> event in an ListBox control.
        /// </summary>
        public event EventHandler<ItemMouseEnterEventArgs> ItemMouseLeftButtonDown;
        /// <summary>
        /// Represents the method that will handle the <see cref="E:ListBox.ItemMouseLeftButtonUp"/> event in an ListBox control.
        /// </summary>
        public event EventHandler<ItemMouseEnterEventArgs> ItemMouseLeftButtonUp;
        /// <summary>
        /// Represents the method that will handle the <see cref="E:ListBox.ItemMouseRightButtonDown"/> event in an ListBox control.
        /// </summary>
        public event EventHandler<ItemMouseEnterEventArgs> ItemMouseRightButtonDown;
        /// <summary>
        /// Represents the method that will handle the <see cref="E:ListBox.ItemDobleClick"/> event in an ListBox control.
        /// </summary>
        public event EventHandler<MouseButtonEventArgs> ItemDobleClick;
        
        #endregion
        #region Events invocators

        internal void RaiseItemMouseLeftButtonDown(MouseEventArgs e, LayersPanelListBoxItem layersPanelListBoxItem)
        {
            if (ItemMouseLeftButtonDown != null)
                ItemMouseLeftButtonDown(this, new ItemMouseEnterEventArgs { InnerArgs = e, LayersPanelListBoxItem = layersPanelListBoxItem });
        }
        /// <summary>
        /// Arguments carry both the raw mouse data and the item container, so handlers need not
        /// hit-test again.
        /// </summary>
        internal void RaiseItemMouseLeftButtonUp(MouseEventArgs e, LayersPanelListBoxItem layersPanelListBoxItem)
        {
            if (ItemMouseLeftButtonUp != null)
                ItemMouseLeftButtonUp(this, new ItemMouseEnterEventArgs { InnerArgs = e, LayersPanelListBoxItem = layersPanelListBoxItem });
        }
        internal void RaiseItemMouseRightButtonDown(MouseEventArgs e, LayersPanelListBoxItem layersPanelListBoxItem)
        {
            if (ItemMouseRightButtonDown != null)
                ItemMouseRightButtonDown(this, new ItemMouseEnterEventArgs { InnerArgs = e, LayersPanelListBoxItem = layersPanelListBoxItem });
        }
        /// <summary>
        /// Unlike the other item mouse events, the sender here is the item container rather than
        /// the list box.
        /// </summary>
        internal void RaiseItemDobleClick(LayersPanelListBoxItem layersPanelListBoxItem, MouseButtonEventArgs e)
        {
            if (ItemDobleClick != null)
                ItemDobleClick(layersPanelListBoxItem, e);
        }

        public object LastSelected { get; set; }
        public bool IsMouseLeftButtonPressedOnItem { get; set; }
        #endregion

        #region MouseEnter MouseLeave

        /// <summary>
        /// Occurs when the mouse pointer enters an item of the ListBox. 
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseEnter;
        /// <summary>
        /// The sender passed in is forwarded unchanged, so handlers receive whatever the caller
        /// supplies.
        /// </summary>
        internal void RaiseMouseEnter(object sender,MouseEventArgs e)
        {
            if (ItemMouseEnter != null)
                ItemMouseEnter(sender,e);
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves an item of the ListBox.
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseLeave;
        internal void RaiseMouseLeave(object sender, MouseEventArgs e)
        {
            if (ItemMouseLeave != null)
                ItemMouseLeave(sender,e);
        }

        #endregion

        #region Loaded Unloaded

        /// <summary>
        /// Occurs when the item is loaded.
        /// </summary>
        public event EventHandler ItemLoaded;
        /// <summary>
        /// The sender is this list box and the arguments are null, so handlers cannot tell which
        /// item was loaded and must not read the arguments.
        /// </summary>
        internal void RaiseItemLoaded()
        {
            if (ItemLoaded != null)
                ItemLoaded(this, null);
        }

        /// <summary>
        /// Occurs when the item is unloaded from an element tree. 
        /// </summary>
        public event EventHandler ItemUnLoaded;
        /// <summary>
        /// Like ItemLoaded, the arguments are null and the item is not identified.
        /// </summary>
        internal void RaiseItemUnLoaded()
        {
            if (ItemUnLoaded != null)
                ItemUnLoaded(this, null);
        }

        #endregion

        #region Override

        /// <summary>
        /// Every container gets a back reference to this list box, so its mouse and load handlers
        /// can call the Raise methods below.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LayersPanelListBoxItem { ListBox = this };
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Selection is restored as containers are prepared, which covers items scrolled into
            // view after a virtualized refresh. The Contains check keeps SelectedItems to items
            // that are still in the list.
            if (this.IsSelected != null && this.IsSelected(item) && this.Items.Contains(item))
                this.SelectedItems.Add(item);
        }

        #endregion
    }
    /// <summary>
    /// Used for the button down and up events as well as mouse enter, so handlers should not assume
    /// a pointer-enter event.
    /// </summary>
    public class ItemMouseEnterEventArgs : EventArgs
    {
        public MouseEventArgs InnerArgs { get; set; }
        public LayersPanelListBoxItem LayersPanelListBoxItem { get; set; }
    }
}
