/*
 * Lets the designer change an icon control through an image-file icon picker, opened by a
 * double-click or an Enter press. The control has no navigable cells. The picker is created lazily
 * and then reused, and the chosen icon's catalog id is applied inside the doTx callback under the
 * ChangeIcon label. When the picker closes, focus goes back to the design surface.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class IconCellManager : CellManagerBase<Icon, object>
	{
		private ImageFileIconPicker _imageFileIconPicker;

		public IconCellManager(Icon control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
			: base(control, helper, factory)
		{}

		public override bool HasCurrentCell
		{
			get { return false; }
		}

		public override bool HideCellBorders
		{
			get { return true; }
		}

		public override bool MoveToPosition(Point point, Action<string, Action> doTx)
		{
			return false;
		}

		public override ICell GetCurrentCell()
		{
			return null;
		}

		public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
		{
			return OpenPicker(doTx);
		}

		public override bool PerformEnterDown(Action<string, Action> doTx)
		{
			return OpenPicker(doTx);
		}

		protected override void OnStateRestored(object oldState)
		{ }

		#region Private methods

		private bool OpenPicker(Action<string, Action> doTx)
		{
			// The picker and its PickerClosed subscription are set up only once, so reopening it
			// does not add more handlers.
			if (_imageFileIconPicker == null)
			{
				_imageFileIconPicker = new ImageFileIconPicker();
				_imageFileIconPicker.PickerClosed += IconPickerClosed;
			}
			_imageFileIconPicker.PickImage(Control, icon => doTx(SR.ChangeIcon, () =>
			                                                                   {
			                                                                   	this.Control.CatalogId = icon.CatalogId;
			                                                                    this.Control.Path = String.Empty;
			                                                                   }));
			// Returns true as soon as the picker is asked to pick, before any icon has been
			// chosen.
			return true;
		}

		private void IconPickerClosed(object sender, EventArgs e)
		{
			Helper.FocusDesignSurface();
		}
		#endregion
	}
}
