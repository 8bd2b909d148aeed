using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Contains UI-related services for dealing with creation and navigation of screen parts.
	/// </summary>
	public class ScreenPartViewDesignerServices
	{
		private readonly ViewDesignerServices _services;
		private readonly ScreenPartServices _screenPartServices;
		private readonly SceneEditorServices _sceneEditorServices;
		private IDesignerNotice _notice;
		private string _folderToOpen;


		/// <summary>
		/// Initializes a new instance of the <see cref="ScreenPartViewDesignerServices"/> class.
		/// </summary>
		public ScreenPartViewDesignerServices(ViewDesignerServices services, ScreenPartServices screenPartServices, SceneEditorServices sceneEditorServices)
		{
			_services = services;
			_screenPartServices = screenPartServices;
			_sceneEditorServices = sceneEditorServices;
		}



		/// <summary>
		/// Returns whether a screen part can be created from the specified control.
		/// </summary>
		public bool CanCreateScreenPart(Control target)
		{
			// Screen parts cannot be created while responsive mode is enabled.
			return ScreenPartEditor.CanCreateScreenPart(target) && _services.ResponsiveServices.IsResponsiveEnabled == false;
		}

		/// <summary>
		/// Returns whether a screen part can be created from the specified controls.
		/// </summary>
		public bool CanCreateScreenPart(IEnumerable<Control> selection)
		{
			return ScreenPartEditor.CanCreateScreenPart(selection) && _services.ResponsiveServices.IsResponsiveEnabled == false;
		}

		/// <summary>
		/// Creates a new empty screen part and opens it for editing.
		/// </summary>
		public void CreateAndEditEmptyScreenPart()
		{
			// Create an empty screen part
			var reference = _screenPartServices.CreateScreenPart(null, false);
			EditSourceScreenPart(reference);
		}

		public ScreenPartInstance CreateScreenPart()
		{
			// The selection is passed as a lazy query. The overload below materializes it before
			// clearing the selection.
			return CreateScreenPart(_services.SelectionServices.Selection.OfType<Control>());
		}

		/// <summary>
		/// Creates a new screen part from the given control and replaces it in the tree with a screen
		/// part instance and returns the instance that replaced it.
		/// </summary>
		/// <param name="items">The controls being used to create the screen part.</param>
		public ScreenPartInstance CreateScreenPart(IEnumerable<Control> items)
		{
			ScreenPartInstance result = null;
			// Extraction, replacement and reselection run in one transaction, so they undo as a
			// single step.
			_services.ExecuteInsideTransaction(SR.TransactionCreateScreenPartFromSelection, () =>
				{
					// Unselect everything so that we don't try to keep a selection of objects that are getting flipped around.
					var list = items.ToList();
					_services.SelectionServices.UnselectAll();

					result = _sceneEditorServices.ScreenPartEditor.ExtractScreenPart(list, content =>
						{
							Design.SetShowGuides(content, false);
							return _screenPartServices.CreateScreenPart(content, true);
						}, null);

					_services.SelectionServices.SelectOnly(result);
				});
			ShowNotice();
			return result;
		}

		/// <summary>
		/// Opens the screen part instance's source screen part document.
		/// </summary>
		public void EditSourceScreenPart(ScreenPartInstance screenPartInstance, string state = null)
		{
			EditSourceScreenPart(screenPartInstance.TemplateReference, state);
		}

		/// <summary>
		/// Opens the screen part instance's source screen part document.
		/// </summary>
		public void EditSourceScreenPart(DocRef reference, string state = null)
		{
			// Open the screen part to edit
			File file = _services.EnvironmentServices.ActiveProject.GetFile(reference);
			// An empty callback is passed because nothing needs to happen after the document
			// opens.
			_services.EnvironmentServices.OpenAndActivate(file, x => { }, state);
		}

		private void ShowNotice()
		{
			var userRoot = _services.EnvironmentServices.UserRoot;

			// The notice appears at most once per user profile, and not for new projects. The
			// profile flag is set after the notice is added.
			if (!userRoot.Profile.HasCreatedAScreenPart && !_services.EnvironmentServices.ActiveProject.IsNew)
			{
				var viewModel = new Notices.ScreenPartsToolboxNoticeViewModel
					{
						Dismiss = new DelegateCommand(OnDismiss),
						OpenFolder = new DelegateCommand(OnOpenFolder),
						Folder = _services.EnvironmentServices.ActiveProject.Name + "\\" + Project.ScreenPartsFolderName
					};

				// The path is saved so the notice's open-folder command can use it after this
				// method returns.
				_folderToOpen = _services.EnvironmentServices.ActiveProject.ScreenPartsFolderPath;

				this._notice = this._services.ViewDesignerShellServices.AddNotice(
					NotificationArea.ScreenPartsToolbox,
					viewModel);

				userRoot.Profile.HasCreatedAScreenPart = true;
			}
		}

		private void OnOpenFolder()
		{
			_folderToOpen.OpenFolder();
		}

		private void OnDismiss()
		{
			_services.ViewDesignerShellServices.RemoveNotice(_notice);
		}
	}
}
