/*
 * Drives cell-style editing of a tab control's tabs. Each tab is a cell that CurrentState indexes
 * in Control.Items, and the tab strip placement decides whether arrow navigation runs horizontally
 * or vertically. Moving the active cell inside a transaction also selects that tab. Header text is
 * edited inline through a TextPropertyEditor whose callback writes the new header onto the live
 * tab visual, which it looks up lazily.
 */
using System;

using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Design;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;
using TabItem = Infragistics.Prototypes.Model.Views.Controls.TabItem;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// Behavior for editing <see cref="Model.Views.Controls.TabItem"/>s.
	/// </summary>
	public class TabCellManager : ItemsControlCellManager<TabItem, TabItemEventArgs>
	{
		/// <summary>
		/// Initializes an instance of <see cref="TabCellManager"/>.
		/// </summary>
		public TabCellManager(Tabs control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
			: base(control, helper, true, factory)
		{
			// Starts at -1, before any tab index, so no tab is current until navigation sets one.
			CurrentState = -1;
		}

        protected override Orientation Orientation
        {
            get
            {
                Tabs tabs = (Tabs)Control;
                // Tabs docked Left or Right stack vertically, so up/down moves between them; Top
                // or Bottom placement gives horizontal movement.
                if (tabs.TabStripPlacement == Dock.Left || tabs.TabStripPlacement == Dock.Right)
                {
                    return Orientation.Vertical;
                }

                return Orientation.Horizontal;
            }
        }

        public override ICell GetCurrentCell()
        {
			return CreateCell((TabItem)Control.Items[CurrentState]);
        }

        public override bool CanDeleteCurrent()
        {
            // The last remaining tab can never be deleted, so a tab control always keeps at least
            // one tab; with no current tab there is nothing to delete.
            return Control.Items.Count > 1 && IsValidPosition();
        }

        protected override void ActiveCellHasChanged()
        {
            TabItem item = Control.Items[CurrentState];

            if (!item.IsSelected && InTransaction)
            {
                Control.SelectItem(item);
            }
        }

        protected override TabItem CreateItem()
        {
            return new TabItem { Header = "New Item" };
        }

        protected override void OnStateRestored(int oldState)
        {
            // A restored state may not point at a tab, and ActiveCellHasChanged indexes Items
            // directly, so it runs only for a valid position.
            if (IsValidPosition())
            {
                ActiveCellHasChanged();
            }
        }

		protected ITextElement GetCurrentItemTextBlock()
		{
			return new TextBlockElement(FindInVisualTree<System.Windows.Controls.TextBlock>(Helper.ToVisual(Control.Items[CurrentState])));
		}

		private ICell CreateCell(TabItem item)
		{
			System.Windows.Controls.TabItem visual = null;
		    // The tab visual is resolved on the first header update and cached in the closure; if
		    // the lookup returns null, it is retried on the next update.
		    Action<string> updateVisual = t =>
		    {
		        if (visual == null)
		        {
		            visual = (System.Windows.Controls.TabItem)Helper.ToVisual(Control.Items[CurrentState]);
		        }

		        if (visual != null)
		        {
		            visual.Header = t;
		        }
		    };

		    return new Cell(
				() => (FrameworkElement)Helper.ToVisual(Control),
				() => (FrameworkElement)Helper.ToVisual(item),
				() => new TextPropertyEditor(Control.Items[CurrentState], TabItem.HeaderProperty, GetCurrentItemTextBlock, Helper.ToVisual(Control), updateVisual, GetTranslation()), new Thickness(0));
		}

		private Point GetTranslation()
		{
			Tabs tabs = (Tabs)Control;
            // Any placement other than Top passes a (2, 2) translation to the editor; Top passes
            // none.
            return tabs.TabStripPlacement != Dock.Top ? new Point(2, 2) : new Point();
        }
	}
}
