/*
 * List box that shows tree items as a flat list using TreeListBoxItem containers. The
 * HighlightedItem property moves visual states between containers. Helpers focus an item or play
 * its drop-feedback animation, but only when the item's container currently exists. Key handling
 * passes only A, Delete and Backspace to the base list box, and marks LeftCtrl handled according
 * to HandlesNavigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using System.Windows.Media.Effects;

namespace Infragistics.Prototypes.Shell.Controls.TreeListBox
{
  public class TreeListBox : ExtendedListBox
  {
    /// <summary>
    /// Identifies the HighlightedItem dependency property.
    /// </summary>
    public static readonly DependencyProperty HighlightedItemProperty = DependencyProperty.Register(
      "HighlightedItem",
      typeof(object),
      typeof(TreeListBox),
      new PropertyMetadata(null, OnHighlightedItemChanged));

    public TreeListBox()
    {
      // Uses the plain list style of ExtendedListBox, not one keyed to this type (WPF's own ListBox template
      // names no ScrollViewer part, which ExtendedListBox reads and the drag-drop target scrolls).
      this.DefaultStyleKey = typeof(ExtendedListBox);
    }

    public object HighlightedItem
    {
      get { return this.GetValue(HighlightedItemProperty); }
      set { this.SetValue(HighlightedItemProperty, value); }
    }

    /// <summary>
    /// Predicate settable from within this assembly; nothing in this class reads it.
    /// </summary>
    internal Func<object, bool> IsSelected { get; set; }

    private static void OnHighlightedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var box = (TreeListBox)d;
      // The new item goes to Highlighted and the previous item, if any, goes back to
      // NotHighlighted.
      if (e.NewValue != null)
      {
        // ContainerFromItem gives null for items without a generated container, so those items are
        // skipped without error.
        var item = (System.Windows.Controls.ListBoxItem)box.ItemContainerGenerator.ContainerFromItem(e.NewValue);
        if (item != null)
          VisualStateManager.GoToState(item, "Highlighted", true);
      }
      if (e.OldValue != null)
      {
        var item = (System.Windows.Controls.ListBoxItem)box.ItemContainerGenerator.ContainerFromItem(e.OldValue);
        if (item != null)
          VisualStateManager.GoToState(item, "NotHighlighted", true);
      }
    }

    /// <summary>
    /// Does nothing when the item has no generated container.
    /// </summary>
    public void SetFocusOnItem(object item)
    {
      System.Windows.Controls.ListBoxItem container = this.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.Controls.ListBoxItem;
      if (container != null)
        container.Focus();
    }

    public void ShowDropFeedbackOnItem(object item)
    {
      TreeListBoxItem container = this.ItemContainerGenerator.ContainerFromItem(item) as TreeListBoxItem;
      if (container != null)
        container.ShowDropFeedback();
    }

    /// <summary>
    /// Each container gets a back-reference to this list box.
    /// </summary>
    protected override DependencyObject GetContainerForItemOverride()
    {
      return new TreeListBoxItem { ListBox = this };
    }

    /// <summary>
    /// Only the keys listed reach the base handler. Every other key, such as the arrows, is neither
    /// forwarded nor marked handled. LeftCtrl is marked handled only when HandlesNavigation is
    /// true.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.A: base.OnKeyDown(e);
          break;
        case Key.Delete: base.OnKeyDown(e);
          break;
        case Key.Back: base.OnKeyDown(e);
          break;
        case Key.LeftCtrl: e.Handled = this.HandlesNavigation;
          break;
      }
    }
  }
}
