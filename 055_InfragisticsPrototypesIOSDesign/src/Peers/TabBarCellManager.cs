/*
 * Adds tab bar behavior on top of the general tab cell manager. Each current tab gets a cell whose
 * editor writes the Header property and pushes typed text to the tab's visual header.
 * Double-clicking a tab's icon opens an image icon picker, which is created once and reused. A
 * chosen icon is applied in a transaction, and closing the picker returns focus to the design
 * surface. New tabs are TabBarItem objects with the localized new-item header and the Star catalog
 * icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using TabItem = Infragistics.Prototypes.Model.Views.Controls.TabItem;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
	public class TabBarCellManager : TabCellManager
	{
		private ImageFileIconPicker _imageFileIconPicker;

		public TabBarCellManager(Infragistics.Prototypes.Model.Views.Controls.Tabs control, IDesignManagerHelper helper, IControlDesignPeerFactory factory, EmptyContainerInvitationManager invitationManager)
			: base(control, helper, factory, invitationManager)
		{
		}

		public override ICell GetCurrentCell()
		{
		    return CreateCell(Control.Items[CurrentState]);
		}

	    /// <summary>
	    /// Walks the hits in order and stops at the first one that is either the current tab's
	    /// icon, which opens the picker, or the tab bar visual itself. A double click opens the
	    /// picker only if the icon comes before the bar in the hit list.
	    /// </summary>
	    public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
		{
			var thisVisual = Helper.ToVisual(Control);
			var hits = Helper.VisualHitTest(point);

			if (CurrentState < 0)
			{
				return false;
			}

			var icon = FindInVisualTree<CustomIcon>(Helper.ToVisual(Control.Items[CurrentState]));
			foreach (var hit in hits)
			{
				if (ReferenceEquals(hit, icon))
				{
					OpenPicker(doTx);
					return true;
				}

				if (ReferenceEquals(hit, thisVisual))
				{
					break;
				}
			}

			return false;
		}

		protected override TabItem CreateItem()
		{
			var item = new TabBarItem();
			item.Header = SR.NewItem;
			item.Icon = new Icon { CatalogId = "Star" };
			return item;
		}

		private void OpenPicker(Action<string, Action> doTx)
		{
			if (_imageFileIconPicker == null)
			{
				_imageFileIconPicker = new ImageFileIconPicker();
				_imageFileIconPicker.PickerClosed += IconPickerClosed;
			}

			// The cast requires the current tab to be a TabBarItem.
			var item = (TabBarItem)Control.Items[CurrentState];
			var icon = item.Icon;
			// The existing icon object is changed in place: the catalog id is copied and the path
			// is cleared, so a catalog icon replaces any file image.
			_imageFileIconPicker.PickImage(icon, newIcon => doTx("Change icon", () =>
			{
				icon.CatalogId = newIcon.CatalogId;
				icon.Path = string.Empty;
			}));
		}

		private ICell CreateCell(TabItem item)
		{
		    IOS.Design.Controls.TabBarItem visual = null;
            // The tab's visual is found on the first text update and cached; updates are skipped
            // while it is null.
            Action<string> updateVisual = t =>
			{
				if (visual == null)
				{
                    visual = (IOS.Design.Controls.TabBarItem)Helper.ToVisual(Control.Items[CurrentState]);
				}

				if (visual != null)
				{
					visual.Header = t;
				}
			};

			return new Cell(
				() => (FrameworkElement)Helper.ToVisual(Control),
				() => (FrameworkElement)Helper.ToVisual(item),
				() => new TextPropertyEditor(Control.Items[CurrentState], TabItem.HeaderProperty,
					GetCurrentItemTextBlock, Helper.ToVisual(Control), updateVisual),
				new Thickness(0)
			);
		}

		private void IconPickerClosed(object sender, EventArgs e)
		{
			Helper.FocusDesignSurface();
		}
	}
}
