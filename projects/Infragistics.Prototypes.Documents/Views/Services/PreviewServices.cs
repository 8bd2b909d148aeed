/*
 * Runs a preview of the designed view by creating a runner from the Views document services for a
 * view and a starting scene id, then calling Run on it. Most methods differ only in which scene id
 * they pass. PreviewFromPreviousState uses the current scene, or the source scene of a transition
 * being edited. PreviewFromHome opens the project's first start screen file detached and runs that
 * page's default scene. It falls back to PreviewFromStart when there is no active project, no
 * start screen, no matching file, or the open fails.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Contains services that allow previewing the view from a specific point
	/// in the present workflow
	/// </summary>
	public class PreviewServices
	{
		private readonly ViewDesignerServices _services;

		public PreviewServices(ViewDesignerServices services)
		{
			_services = services;
		}

		public void PreviewFromPreviousState()
		{
			IDocumentRunner runner;
			IDocumentServices docServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Views);

			// While a transition is being edited, the preview starts from that transition's source
			// scene instead of the current scene.
			if (!_services.SceneEditorServices.IsEditingTransition)
			{
				runner = docServices.CreateRunner(
								  _services.View,
								  _services.SceneEditorServices.CurrentScene.Id);
			}
			else
			{
				runner = docServices.CreateRunner(
								  _services.View,
								  _services.SceneEditorServices.EditedTransition.SourceScene.Id);
			}

			runner.Run();
		}

		public void PreviewFromHome()
		{
			Project activeProject = _services.EnvironmentServices.ActiveProject;
			if (activeProject != null)
			{
				var home = activeProject.StartScreens.FirstOrDefault();
				if (home != null)
				{
					// The start screen is matched to a project file by comparing its FullName with
					// each file's RelativePath.
					File home_file = activeProject.GetAllFiles().FirstOrDefault(file => home.FullName == file.RelativePath);

					if (home_file != null)
					{
						// The result arrives through the callback: on success the loaded data is
						// cast to Page and run from its default scene; on failure it falls back to
						// the current view's default scene.
						_services.EnvironmentServices.Open(home_file, RepositoryOptions.Detached, x =>
																	 {
																		 if (x.Succeeded)
																		 {
																			 var view = (Page)x.Data;

																			 IDocumentServices docServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Views);
																			 IDocumentRunner runner = docServices.CreateRunner(view, view.DefaultScene.Id);

																			 runner.Run();
																		 }
																		 else
																			PreviewFromStart();
																	 });
						
						// Returning here keeps the fallback below from also running, since the
						// callback handles failure on its own.
						return;
					}
				}
			}

			PreviewFromStart();
		}

		public void PreviewFromStart()
		{
			IDocumentServices docServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Views);
			IDocumentRunner runner = docServices.CreateRunner(
							  _services.View,
							  _services.View.DefaultScene.Id);

			runner.Run();
		}

		public void PreviewFromCurrentState()
		{
			// Takes the scene open in the scene editor even while a transition is being edited,
			// unlike PreviewFromPreviousState.
			PreviewFromState(_services.SceneEditorServices.CurrentScene.Id);
		}

		public void PreviewFromState(string stateId)
		{
			IDocumentServices docServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Views);
			IDocumentRunner runner = docServices.CreateRunner(
							  _services.View,
							  stateId);

			runner.Run();
		}

		public void PreviewOnHtml()
		{
			IDocumentServices docServices = _services.DocumentTypeServices.GetDocumentServices(DocumentType.Views);
			// Same as PreviewFromStart except that the state id passed to the runner is the
			// default scene id with "@html" appended.
			IDocumentRunner runner = docServices.CreateRunner(
							  _services.View,
							  _services.View.DefaultScene.Id + "@html");

			runner.Run();
		}
	}
}
