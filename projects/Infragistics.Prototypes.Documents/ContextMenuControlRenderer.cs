/*
 * GetViewFor wraps each designer context menu in a RenderedMenu. That constructor builds a
 * vertical XamMenu once through the recursive AddItems and exposes it as View. Clicking an
 * action's item runs the action and raises Closed from the same RenderedMenu.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Controls.Menus;
using Infragistics.Designers.Features;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Shows a designer context menu as a menu of ContextMenuItems: a group becomes a submenu (or,
    /// when flat, its items in line between separators), an action runs when its item is
    /// clicked, and the menu reports Closed after a click.
    /// </summary>
    public class ContextMenuControlRenderer : IContextMenuRenderer
    {
        public IRenderedContextMenu GetViewFor(ContextMenu contextMenu)
        {
            // Each call builds a fresh menu, so item state is captured when the view is requested.
            return new RenderedMenu(contextMenu);
        }

        private sealed class RenderedMenu : IRenderedContextMenu
        {
            private readonly XamMenu _menu = new XamMenu { Orientation = System.Windows.Controls.Orientation.Vertical };

            public RenderedMenu(ContextMenu contextMenu)
            {
                // The whole tree is built here once. Enabled and Visible are read at this point,
                // and later changes to the actions are not reflected in this instance.
                AddItems(_menu.Items, contextMenu.Items);
            }

            public event EventHandler<EventArgs> Closed;

            public FrameworkElement View { get { return _menu; } }

            private void AddItems(System.Windows.Controls.ItemCollection target, IEnumerable<MenuItem> items)
            {
                foreach (var item in items)
                {
                    var group = item as MenuGroup;
                    if (group != null && group.FlatGroup)
                    {
                        // A separator is added only when something already precedes the flat
                        // group, so a flat group at the top starts the menu without one. For
                        // example, [Cut, flat{A,B}, Paste] gives Cut, separator, A, B, Paste, with
                        // no separator after the group.
                        if (target.Count > 0) target.Add(new XamMenuSeparator());
                        AddItems(target, group.Items);
                        continue;
                    }
                    if (item is MenuSeparator)
                    {
                        target.Add(new XamMenuSeparator());
                        continue;
                    }
                    // DisplayName becomes the visible header, while Name is kept in Tag.
                    var menuItem = new Controls.ContextMenuItem { Header = item.DisplayName, Tag = item.Name };
                    if (group != null)
                    {
                        // A non-flat group becomes a submenu, and its children are built
                        // recursively into the item's own collection.
                        AddItems(menuItem.Items, group.Items);
                    }
                    var action = item as MenuAction;
                    if (action != null)
                    {
                        menuItem.IsEnabled = action.Enabled;
                        menuItem.Visibility = action.Visible ? Visibility.Visible : Visibility.Collapsed;
                        menuItem.Click += (sender, e) =>
                        {
                            action.ExecuteAction(action.Data);
                            // Closed is copied to a local before the null check, so a handler
                            // removed between the test and the call cannot cause a null
                            // invocation.
                            var handler = Closed;
                            if (handler != null) handler(this, EventArgs.Empty);
                        };
                    }
                    target.Add(menuItem);
                }
            }
        }
    }
}
