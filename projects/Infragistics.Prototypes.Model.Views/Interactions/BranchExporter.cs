/*
 * Copies the branch of scenes around a selection out of a view, as a standalone Page or as a
 * ScreenPart. Each export clones the view into a temporary SceneEditor. It keeps the common base
 * of the selected scenes plus the scenes on paths to them, makes that base the start scene and
 * deletes the rest. Transitions that would leave the branch are turned into navigations back to
 * the source screen. ExtractBranch also removes the exported scenes from the source editor and
 * points transitions into them at the new document.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Templates;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal static class BranchExporter
	{
		public static Page ExtractBranch(SceneEditor editor, IEnumerable<Scene> scenes, Func<View, DocRef> createViewDocument)
		{
			var branchView = ExportBranches(editor.View, editor.ViewContext, scenes);
			var docRef = branchView as Page;
			if (docRef == null)
			{
				// When the export is not already a Page, one is built from its content: a
				// transparent background becomes white, layers are deep-cloned and scenes are
				// moved over.
				docRef = new Page
				{
					Content = new Content
					{
						Background = branchView.Content.Background == Colors.Transparent ? Colors.White : branchView.Content.Background,
						Id = branchView.Content.Id,
						Width = branchView.Content.Width,
						Height = branchView.Content.Height,
						AutoWidth = branchView.Content.AutoWidth,
						AutoHeight = branchView.Content.AutoHeight,
						Name = branchView.Content.Name
					}
				};
				docRef.Content.Layers.AddRange(branchView.Content.Layers.Select(l => l.Clone(true)));
				branchView.Scenes.MoveTo(docRef.Scenes, true);
			}
			var exportedBorderedContent = branchView.Content as BorderedContent;
			if (exportedBorderedContent != null)
			{
				// For bordered content, Set and Add operations aimed at the content element are
				// dropped from their key frame when their property is not a member of the Page
				// content's data type.
				var operations = docRef.GetObjects().OfType<Views.Operations.Operation>();
				foreach (var operation in operations.Where(o => o.Target == exportedBorderedContent.Id))
				{
					DataProperty operationProperty = null;
					var setOperation = operation as Views.Operations.Set;
					if (setOperation != null) operationProperty = setOperation.Property;
					var addOperation = operation as Views.Operations.Add;
					if (addOperation != null) operationProperty = addOperation.Property;
					if (operationProperty != null &&
					    !docRef.Content.GetDataType().Members.Contains(operationProperty))
					{
						var parentKeyFrame = operation.ParentElement as KeyFrame;
						if (parentKeyFrame != null)
							parentKeyFrame.Operations.Remove(operation);
					}
				}
			}
			// The new document reference must exist before the source is edited, because
			// ExtractCommonScenes rewrites incoming transitions into navigations to it.
			var newDocRef = createViewDocument(docRef);
			ExtractCommonScenes(newDocRef, docRef, editor);
			return docRef;
		}

		public static View ExportBranches(View view, IViewContext viewContext,
			IEnumerable<Scene> scenes)
		{
			//We copy the view of the source screen and remove all other scenes we don't need
			//We then make the selected scene's base scene the start scene of the new view and reject all other scenes based on the selected scene's base scene
			return ExportBranches(view, viewContext, scenes, true);
		}

		public static View ExportBranch(View view, IViewContext viewContext, Scene scene)
		{
			return ExportBranches(view, viewContext, new[] {scene}, true);
		}

		public static ScreenPart ExportBranchAsScreenPart(View view, IViewContext viewContext, Scene scene, bool excludeNestedScreenParts)
		{
			return ExportBranchesAsScreenPart(view, viewContext, new[] {scene}, true, excludeNestedScreenParts);
		}

		public static ScreenPart ExportBranchesAsScreenPart(View view, IViewContext viewContext,
			IEnumerable<Scene> scenes, bool excludeNestedScreenParts)
		{
			return ExportBranchesAsScreenPart(view, viewContext, scenes, false, excludeNestedScreenParts);
		}

		private static ScreenPart ExportBranchesAsScreenPart(View view, IViewContext viewContext,
			IEnumerable<Scene> scene, bool includeLeafDescendants, bool excludeNestedScreenParts)
		{
			var exportedView = ExportBranches(view, viewContext, scene, includeLeafDescendants);
			if (excludeNestedScreenParts)
			{
				RemoveScreenParts(exportedView, viewContext);
			}

			// Size, name, id and layers come from the source view's content rather than the
			// exported one, with a transparent background and a new Viewbox.
			var screenPart = new ScreenPart
			{
				Content = new BorderedContent
				{
					Background = Colors.Transparent,
					Id = view.Content.Id,
					Width = view.Content.Width,
					Height = view.Content.Height,
					AutoHeight = view.Content.AutoHeight,
					AutoWidth = view.Content.AutoWidth,
					Name = view.Content.Name,
					Viewbox = new Viewbox()
				}
			};
			screenPart.Content.Layers.AddRange(view.Content.Layers.Select(l => l.Clone(true)));
			exportedView.Scenes.MoveTo(screenPart.Scenes, true);
			return screenPart;
		}


		private static View ExportBranches(View view, IViewContext viewContext, IEnumerable<Scene> scenes,
			bool includeLeafDescendants)
		{
			// Taken from the original view before cloning so that trimmed transitions can navigate
			// back to it; when it is null, KeepBranches skips that rewrite.
			var oldDocRef = DocRef.GetDocumentId(view);
			using (var editor = SceneEditor.Create(view.Clone(true), viewContext))
			{
				// Scenes are matched by Id because the editor works on a clone whose Scene objects
				// differ from the ones passed in.
				var ids = new HashSet<string>(scenes.Select(s => s.Id));
				KeepBranches(editor, editor.View.Scenes.Where(s => ids.Contains(s.Id)), oldDocRef, includeLeafDescendants);
				editor.View.DefaultScene.Title = SREditors.BranchExporterStartStateTitle;
				// The view is detached from the editor's transaction manager before the editor is
				// disposed and the view is handed back.
				editor.View.DetachTransactionManager();
				return editor.View;
			}
		}

		private static void ExtractCommonScenes(DocRef newDocRef, View view, SceneEditor editor)
		{
			var exportedScenesIds = view.Scenes.ToLookup(s => s.Id);
			// Only exported scenes are removed from the source, and the source's default scene
			// always stays.
			var scenesToExtract =
				editor.View.Scenes.Where(
					s => exportedScenesIds.Contains(s.Id) && s.Id != editor.View.DefaultScene.Id);
			// Transitions from staying scenes into leaving ones are collected first, so they can
			// become navigations to the new document before their targets are removed.
			var transitionsToExportedScenes =
				editor.ScenesGraph.GetTransitions()
					.Where(
						t =>
							t.Target.Scene != null && scenesToExtract.Contains(t.TargetScene) &&
							!scenesToExtract.Contains(t.SourceScene)).ToList();
			editor.ReloadOnUndoOperation(safeEditor =>
			{
				ChangeTransitionToNavigate(safeEditor, transitionsToExportedScenes, newDocRef);
				safeEditor.Flush();
				safeEditor.RemoveScenes(scenesToExtract, false);
			});
		}

		private static void KeepBranches(SceneEditor editor, IEnumerable<Scene> scenes, DocRef targetScreen, bool includeLeafDescendants)
		{
			var selected = new HashSet<Scene>(scenes);
			var includedScenes = new HashSet<Scene>();
			// The kept branch starts at the common base of every selected scene, which is included
			// even when it is not itself selected.
			var startScene = editor.ScenesGraph.GetCommonBase(selected);
			includedScenes.Add(startScene);
			AddIncludedChildScenes(editor, startScene, includedScenes, selected, includeLeafDescendants);
			if (targetScreen != null)
			{
				// Transitions from kept scenes to scenes about to be removed become navigations to
				// the source screen, committed before any removal.
				var transitionsToRemoveFromPrecedingMasterNodes =
					editor.ScenesGraph.GetTransitions()
						.Where(
							t =>
								t.Target.Scene != null && !includedScenes.Contains(t.TargetScene) &&
								includedScenes.Contains(t.SourceScene))
						.ToList();
				using (var transaction = editor.TransactionManager.BeginTransaction())
				{
					ChangeTransitionToNavigate(editor, transitionsToRemoveFromPrecedingMasterNodes, targetScreen);
					transaction.CommitChanges();
				}
			}
			using (var transaction = editor.TransactionManager.BeginTransaction())
			{
				// The start scene becomes the default, then every scene outside the included set
				// is removed in the same transaction.
				KeepBranch(editor, startScene);
				editor.RemoveScenes(editor.View.Scenes.Except(includedScenes), true);
				transaction.CommitChanges();
			}
		}

		private static void KeepBranch(SceneEditor editor, Scene scene)
		{
			editor.ReloadOnUndoOperation(safeEditor =>
			{
				KeepBranchPrivate(safeEditor, scene);
			});
		}

		private static void ChangeTransitionToNavigate(SceneEditor editor, IEnumerable<SceneTransition> transitions, DocRef targetScreen)
		{
			foreach (var transition in transitions)
			{
				if (!transition.IsDisconnected)
				{
					// The source key frame is opened for editing before its trigger is resolved;
					// disconnected transitions and those without a trigger stay unchanged.
					editor.EditKeyFrame(transition.SourceKeyFrame);
					var trigger = editor.ResolveTrigger(transition);
					if (trigger != null)
					{
						editor.RemoveTransition(transition);
						// The navigation keeps the transition's data event and condition and
						// passes the target scene's Id along with the screen.
						editor.AddNavigateToScreen(trigger, transition.DataEvent, transition.Condition,
							targetScreen, transition.TargetScene.Id);
					}
				}
			}
		}

		private static void RemoveScreenParts(View view, IViewContext viewContext)
		{
			using (var editor = SceneEditor.Create(view, viewContext))
			{
				// Scenes already disconnected are recorded so that only scenes disconnected by the
				// removals below get deleted.
				var alreadyDisconnectedScenes = new HashSet<Scene>(editor.ScenesGraph.GetDisconnectedScenes());
				foreach (var screenPart in editor.View.Scenes.SelectMany(s => s.KeyFrames))
				{
					editor.EditKeyFrame(screenPart);
					// Instances are snapshotted with ToList because they are removed while
					// iterating; template instances are kept.
					foreach (var screenPartInstance in editor.SceneViewDocument.GetObjects<ScreenPartInstance>().ToList())
					{
						using (var transaction = editor.TransactionManager.BeginTransaction())
						{
							if (!Templates.Templates.IsTemplateInstance(screenPartInstance))
								screenPartInstance.ParentContainer.Children.Remove(screenPartInstance);
							transaction.CommitChanges();
						}
					}
				}
				var newlyDisconnected = new HashSet<Scene>(editor.ScenesGraph.GetDisconnectedScenes());
				foreach (var scene in newlyDisconnected.Except(alreadyDisconnectedScenes))
				{
					using (var transaction = editor.TransactionManager.BeginTransaction())
					{
						editor.RemoveScene(scene, true);
						transaction.CommitChanges();
					}
				}
				editor.View.DetachTransactionManager();
			}
		}

		private static void KeepBranchPrivate(SceneEditor editor, Scene scene)
		{
			if (scene != editor.View.DefaultScene)
			{
				// A start scene other than the default is rebased on the main scene and the old
				// default is removed; when it already is the default, nothing changes.
				editor.ChangeBasedOnScene(scene, editor.View.MainScene, false);
				editor.RemoveScene(editor.View.DefaultScene, true);
			}
		}

		/// <summary>
		/// Returns true when the subtree under scene holds a selected scene, adding the scenes
		/// along the way. A selected child is added and descended into. An unselected child is
		/// added only if its subtree reports a selection. If nothing below is selected and leaf
		/// mode is on, a selected scene pulls in everything GetScenesBasedOn returns with true.
		/// Example: A has children B (selected) and C, and B has child D. In leaf mode A's set
		/// gains B and D, but not C; without leaf mode it gains only B.
		/// </summary>
		private static bool AddIncludedChildScenes(SceneEditor editor, Scene scene, HashSet<Scene> include, HashSet<Scene> selected, bool includeLeafDescendants)
		{
			var r = false;
			foreach (var child in editor.ScenesGraph.GetScenesBasedOn(scene, false))
			{
				if (selected.Contains(child))
				{
					include.Add(child);
					r = true;
					AddIncludedChildScenes(editor, child, include, selected, includeLeafDescendants);
				}
				else if (AddIncludedChildScenes(editor, child, include, selected, includeLeafDescendants))
				{
					include.Add(child);
					r = true;
				}
			}
			if (!r)
			{
				if (includeLeafDescendants && selected.Contains(scene))
				{
					include.UnionWith(editor.ScenesGraph.GetScenesBasedOn(scene, true));
					return true;
				}
			}
			return r;
		}
	}
}
