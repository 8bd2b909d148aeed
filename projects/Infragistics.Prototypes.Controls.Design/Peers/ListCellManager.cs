/*
 * Drives designer editing of a list control, using CurrentState as the index of the current item.
 * It maps the list direction to an orientation and to resize edges. When the cell is requested, it
 * scrolls the current item into view, and a double-click opens the template editor. New items are
 * created as shared parts, and a sample label is seeded when the template is empty. A placeholder
 * item shows an invitation only while the list is empty and not fully auto-sized.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using WindowsList = System.Windows.Controls.ListBox;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class ListCellManager : ItemsControlCellManager<ListItem, ListItemEventArgs>, IItemManager
	{
		private readonly ITemplateEditorServices _templateEditorServices;

		public ListCellManager(List control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
			: base(control, helper, false, factory)
		{
			// -1 lies outside the item indices, so no item starts as current.
			CurrentState = -1;
			_templateEditorServices = helper.GetService<ITemplateEditorServices>();
		}

		public override bool DisplayVisualDelete
		{
			get
			{
				return this.CanDeleteCurrent();
			}
		}

		protected override Orientation Orientation
		{
			get { return List.Direction == ListDirection.Horizontal ? Orientation.Horizontal : Orientation.Vertical; }
		}

		private List List
		{
			get { return (List)Control; }
		}

		private WindowsList ControlVisual
		{
			// Null whenever the visual is not a ListBox; Activate then skips scrollbar setup, and
			// GetItemPanelBounds falls back to the model bounds.
			get { return Helper.ToVisual(this.Control) as WindowsList; }
		}

		#region Base class overrides

		/// <summary>
		/// Horizontal lists resize only to the right and vertical lists only downward; any other
		/// direction allows no resizing.
		/// </summary>
		public override ResizeDirections GetResizeDirections()
		{
			if (List.Direction == Model.Views.Controls.ListDirection.Horizontal)
				return ResizeDirections.Right;
			if (List.Direction == Model.Views.Controls.ListDirection.Vertical)
				return ResizeDirections.Bottom;

			return ResizeDirections.None;
		}

		public override void Activate()
		{
			base.Activate();

			// We need to handle scrolling notification only if there is a visual tree for the List.
			// The System.Windows.Controls.ListBox control is used in the Preview Mode.
			if (ControlVisual != null)
			{
				Helper.ActivateScrollbars(this.Control, x => System.Windows.Controls.ItemsControlExtensions.GetScrollHost((WindowsList)x));
			}
		}

		public System.Windows.Rect GetItemPanelBounds()
		{
			WindowsList windowsControl = ControlVisual;
			if (null != windowsControl)
			{
				// If the ItemsPanel element or the ListBox visual is missing, the bounds come from
				// Helper.GetBounds on the control instead.
				var windowsPanel = windowsControl.FindVisualChildByType<FrameworkElement>(element => element.Name == "ItemsPanel", false);
				if (null != windowsPanel)
					return windowsPanel.GetBounds();
			}
			return Helper.GetBounds(Control);
		}

		public override ICell GetCurrentCell()
		{
			// Scroll the current item into view.
			ScrollIntoView();
			return new ListCell(() => ControlVisual, GetCurrentItemVisual, () => null);
		}

		public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
		{
			_templateEditorServices.EditTemplate(this.List);
			return true;
		}

		public override bool CanInsertCell(CellDirections direction)
		{
			// Insertion is also allowed in an empty list when the direction follows the
			// orientation. For example, an empty vertical list returns true for Down even when the
			// base class refuses.
			if (!base.CanInsertCell(direction) &&
				(Orientation != Orientation.Vertical || direction != CellDirections.Down || Control.Items.Count != 0) &&
				(Orientation != Orientation.Horizontal || direction != CellDirections.Right || Control.Items.Count != 0))
				return false;

			return true;
		}

		public IItem CopyItem(int index)
		{
			return this.List.CopyItem(index);
		}

		#region Private methods

		protected override bool ScrollIntoView(ListItem item)
		{
			// Called by the base class.
			var windowsControl = ControlVisual;
			if (null != windowsControl)
			{
				// Call the ScrollIntoView method on the WindowsList.
				var itemVisual = Helper.ToVisual(item) as System.Windows.Controls.ListBoxItem;
				if (null != itemVisual)
				{
					// Scrolling is queued on the dispatcher, so true means only that the request
					// was queued, not that the item is already in view.
					System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() => windowsControl.ScrollIntoView(itemVisual));
					return true;
				}
			}
			return false;
		}

		protected override void UpdateFakeItem()
		{
			FrameworkElement fake = GetFakeItem();
			if(fake != null)
			{
				if (this.Control.Items.Count == 0)
				{
					// An empty list that has both auto width and auto height hides the
					// placeholder, since it has no fixed area to show it in.
					var hasAutoBounds = this.Control.GetBounds().AutoWidth && this.Control.GetBounds().AutoHeight;
					if (hasAutoBounds)
						fake.Visibility = Visibility.Collapsed;
					else
					{
						fake.Visibility = Visibility.Visible;
						// Try to find the invitation.
						var textBlock = fake as System.Windows.Controls.TextBlock ?? fake.FindName("EditInvite") as System.Windows.Controls.TextBlock;
						if (textBlock != null)
						{
							var template = ((List)this.Control).Template;
							// A template with content invites the user to add an item; an empty
							// template invites the user to edit the template first.
							if (template.HasContent())
								textBlock.Text = SR.ListCellManagerAddItemInvite;
							else
								textBlock.Text = SR.ListCellManagerEditTemplateInvite;
						}
					}
				}
				else
					fake.Visibility = Visibility.Collapsed;
			}
		}

		protected override void ActiveCellHasChanged()
		{
		}

		protected override ListItem CreateItem()
		{
			// create a shared part, and add a label with sample content
			var item = new SharedPart();

			var template = List.Template;
			if (!template.HasContent())
			{
				var label = new Label { Text = SR.ListCellManagerSampleTemplateContent };
				var container = template.Content as IContainer;
				// The sample label is recorded as an Add operation in the new item's
				// customizations, aimed at the template container's children, and the template
				// itself is not changed here.
				item.Customizations.Add(OperationFactory.Add(item, container.Children, label, null));
			}

			return new ListItem { Content = item };
		}

		protected override void OnStateRestored(int oldState)
		{
		}
		#endregion

		#endregion

		private class ListCell: Cell
		{
			public ListCell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder) : base(getOwnerControl, getCell, editorBuilder) { }

			public override EditorType EditorType
			{
				// List cells report no editor type, which matches the null editor builder passed
				// in GetCurrentCell.
				get { return EditorType.None; }
			}
		}

		private void ScrollIntoView()
		{
			// CurrentState is used to index Items only when IsValidPosition passes.
			if (this.IsValidPosition())
			{
				ScrollIntoView(Control.Items[CurrentState]);
			}
		}
	}
}
