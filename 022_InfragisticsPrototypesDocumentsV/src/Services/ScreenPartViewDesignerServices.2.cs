/*
 * Turns the current designer selection into a reusable screen part. The selected elements are
 * cloned and shifted so that the selection's top-left corner becomes the part's origin. The screen
 * part service then creates the part document, sized to the selection. One transaction then
 * deletes the selection and inserts an instance of the new part at the old top-left. After that, a
 * notice may appear once in the screen parts toolbox; its handlers use the notice handle and
 * folder path stored in fields. The other public members pass straight through to
 * ScreenPartServices.
 */
using System.Collections.Generic;
using System.Windows;

using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	public class ScreenPartViewDesignerServices
	{
		private readonly ViewDesignerServices _services;
		private readonly ScreenPartServices _screenPartServices;
		private IDesignerNotice _notice;
		private string _folderToOpen;

		public ScreenPartViewDesignerServices(ViewDesignerServices services, ScreenPartServices screenPartServices)
		{
			_services = services;
			_screenPartServices = screenPartServices;
		}

		public bool CanCreateScreenPart(DataObject target)
		{
			return _screenPartServices.CanCreateScreenPart(target);
		}

		public bool CanCreateScreenPart(HashSet<DataObject> set)
		{
			return _screenPartServices.CanCreateScreenPart(set);
		}

		public void RefreshTemplates(View currentView)
		{
			_screenPartServices.RefreshTemplates(currentView);
		}

		public void CreateScreenPart()
		{
			// The selection's bounding rectangle serves both as the size of the new part and as
			// the point where its instance is inserted.
			Rect extent = _services.SelectionServices.Bounds;

			var elements = new List<DataObject>();
			foreach (DataObject element in _services.SelectionServices.Selection)
			{
				// Cloning keeps the originals untouched while their bounds are rewritten; the
				// originals are deleted in the transaction below.
				var clone = element.Clone();
				
				Bounds bounds = BoundsHelper.GetBounds(clone);
				// For example, with the selection at X=120, Y=40, an element at (150, 60) ends up
				// at (30, 20) inside the part; the int casts drop any fractional offset.
				Bounds newBounds = bounds.Move(-(int)extent.X, -(int)extent.Y);
				BoundsHelper.SetBounds(clone, newBounds);

				elements.Add(clone);
			}

			DocRef partDocRef = _screenPartServices.CreateScreenPart(
				elements,
				new OptionalDimensions { Value = new Dimensions((int)extent.Width, (int)extent.Height) });
			ScreenPartInstance instance = new ScreenPartInstance { TemplateReference = partDocRef };
			
			// Deleting the selection and inserting the instance are grouped in one transaction
			// named "CreatePart".
			_services.ExecuteInsideTransaction(
				"CreatePart",
				() =>
				{
					_services.DeleteSelectedElements();
					_services.Surface.InsertControl(instance, true, new Point(extent.Left, extent.Top));
				});

			this.ShowNotice();
		}

		private void ShowNotice()
		{
			// The notice appears only when the profile has not yet created a screen part and the
			// project is not new. The flag is then set, so it shows once per profile.
			if (!_services.EnvironmentServices.UserRoot.Profile.HasCreatedAScreenPart &&
				!_services.EnvironmentServices.ActiveProject.IsNew)
			{
				var viewModel = new ScreenPartsToolboxNoticeViewModel();

				viewModel.Dismiss = new DelegateCommand(OnDismiss);
				viewModel.OpenFolder = new DelegateCommand(OnOpenFolder);

				// The text shown is the project name plus the folder name, while the button opens
				// the full ScreenPartsFolderPath stored below.
				viewModel.Folder = _services.EnvironmentServices.ActiveProject.Name + "\\" + Project.ScreenPartsFolderName;

				_folderToOpen = _services.EnvironmentServices.ActiveProject.ScreenPartsFolderPath;

				_notice = _services.ViewDesignerShellServices.AddNotice(NotificationArea.ScreenPartsToolbox, viewModel);
				_services.EnvironmentServices.UserRoot.Profile.HasCreatedAScreenPart = true;
			}
		}

		private void OnOpenFolder()
		{
			_folderToOpen.OpenFolder();
		}

		private void OnDismiss()
		{
			// Removes the notice handle that ShowNotice stored.
			_services.ViewDesignerShellServices.RemoveNotice(_notice);
		}
	}
}
