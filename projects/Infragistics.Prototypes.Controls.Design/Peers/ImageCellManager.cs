/*
 * Lets the designer replace an image control's picture through an image selector, opened by a
 * double-click or by a full Enter press on the cell. The control has no navigable cells. Enter
 * down only arms a flag, and the selector opens on the matching Enter up, so an Enter up with no
 * earlier down does nothing. The selector is created once and reused, and when it unloads, focus
 * returns to the design surface.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class ImageCellManager : CellManagerBase<Image, object>
	{
		private readonly IEnvironmentServices _environmentServices;
		private ImageSelector _imageSelector;
		/// <summary>
		/// Set by PerformEnterDown and cleared by every PerformEnterUp, so each key-up is paired
		/// with at most one key-down.
		/// </summary>
		private bool _enterDownPressedOnCell;

		public ImageCellManager(Image control, IDesignManagerHelper helper, IEnvironmentServices environmentServices, IControlDesignPeerFactory factory)
			: base(control, helper, factory)
		{
			_environmentServices = environmentServices;
		}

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
			
		public override bool PerformEnterDown(Action<string, Action> doTx)
		{
			_enterDownPressedOnCell = true;
			return base.PerformEnterDown(doTx);
		}

		public override bool PerformEnterUp(Action<string, Action> doTx)
		{
			bool result = false;
			if (_enterDownPressedOnCell)
			{
				result = OpenDialog(doTx);
			}
			_enterDownPressedOnCell = false;
			return result;
		}

		public override bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
		{
			return OpenDialog(doTx);
		}

		protected override void OnStateRestored(object oldState)
		{
		}

		#region Private methods

		private bool OpenDialog(Action<string, Action> doTx)
		{
			if (_imageSelector == null)
			{
				_imageSelector = new ImageSelector(_environmentServices, true);
				_imageSelector.Unloaded += ImageSelectorUnloaded;
			}

			// Null when the control has no source path; otherwise its full name is handed to
			// SelectImage along with the callback.
			var source = Control.SourcePath != null ? Control.SourcePath.FullName : null;
			_imageSelector.SelectImage(f => doTx(SR.ChangeImage,
			                                     () =>
			                                     {
			                                         // With elevated permissions the image is stored as a
			                                         // project document reference built from the file's
			                                         // name; otherwise the selected file itself is
			                                         // assigned.
			                                         if (Application.Current.HasElevatedPermissions)
			                                             Control.SourcePath = Project.GetImageDocRef(f.Name);
			                                         else 
			                                             Control.SourceFile = f;
			                                     }), source);
			return true;
		}

		private void ImageSelectorUnloaded(object sender, RoutedEventArgs e)
		{
			Helper.FocusDesignSurface();
		}
		#endregion

	}
}
