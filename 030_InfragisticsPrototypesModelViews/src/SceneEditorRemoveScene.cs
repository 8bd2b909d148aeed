/*
 * Removes scenes from the editor's view while keeping the scene graph consistent. When child
 * scenes are kept, RemoveScenes first rebases each surviving scene onto the nearest surviving
 * scene on its based-on path, then calls the editor's RemoveScene for each scene. RemoveScene
 * removes transitions into the scenes and, unless children are deleted, moves based-on and
 * dependent scenes onto the removed scene's base. It then removes outgoing transitions and finally
 * removes the scenes from View.Scenes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal static class SceneEditorRemoveScene
	{
		#region Public Methods

		public static void RemoveScenes(SceneEditor editor, IEnumerable<Scene> scenes, bool deleteChildScenes)
		{
			DataContract.NotNull(editor, "editor");
			DataContract.NotNull(scenes, "scenes");
			DataContract.Requires(!scenes.Any(s => s.IsRootScene), "!scenes.Any(s => s.IsRootScene)");

			HashSet<Scene> scenesToRemove = new HashSet<Scene>(scenes);
			if (!deleteChildScenes)
			{
				Dictionary<Scene, SceneInstance> updates = new Dictionary<Scene, SceneInstance>();
				foreach (Scene scene in scenesToRemove)
				{
					IEnumerable<SceneInstance> baseScenes = editor.ScenesGraph.GetBasedOnPathTo(scene, false);
					// Picks the last scene on the based-on path that survives the batch; Last
					// throws if none does.
					SceneInstance baseScene = baseScenes.Last(b => !scenesToRemove.Contains(b.Scene));

					IEnumerable<Scene> basedOnScenes = editor.ScenesGraph.GetBasedOnScenes(scene, false);
					foreach (Scene basedOnScene in basedOnScenes.Where(s => !scenesToRemove.Contains(s)))
					{
						// A scene based on several removed scenes keeps the base from whichever
						// removed scene is enumerated first.
						if (!updates.ContainsKey(basedOnScene))
							updates.Add(basedOnScene, baseScene);
					}
				}

				foreach (var scene in updates)
				{
					editor.ChangeBasedOnScene(scene.Key, scene.Value.Scene, false);
				}
			}

			foreach (Scene scene in scenesToRemove)
			{
				// Skips scenes that are already detached from a view, such as those removed
				// earlier in this loop as children of another scene.
				if (scene.OwnerView != null)
					editor.RemoveScene(scene, deleteChildScenes);
			}
		}

		public static void RemoveScene(SceneEditor editor, Scene scene, bool deleteChildScenes = true)
		{
			DataContract.NotNull(editor, "editor");
			DataContract.NotNull(scene, "scene");
			DataContract.Requires(!scene.IsRootScene, "!scene.IsRootScene");

			List<Scene> scenesToRemove;
			if (deleteChildScenes)
			{
				IEnumerable<Scene> basedOnScenes = editor.ScenesGraph.GetBasedOnScenes(scene, true);
				IEnumerable<Scene> dependentScenes = editor.ScenesGraph.GetDependentScenes(scene, true);
				// Union drops scenes that are both based-on and dependent, and the scene itself is
				// appended last.
				scenesToRemove = basedOnScenes.Union(dependentScenes).Concat(new Scene[] { scene }).ToList();
			}
			else
			{
				scenesToRemove = new List<Scene>() { scene };
			}

			foreach (var s in scenesToRemove)
				foreach (var t in editor.ScenesGraph.GetTransitionsTo(s).ToList())
				{
					if (!t.IsDisconnected)
						editor.RemoveTransition(t);
				}
			if (!deleteChildScenes)
			{
				// The last entry of the path is the removed scene's base; it becomes the new base
				// and parent of its based-on and dependent scenes.
				SceneInstance baseScene = editor.ScenesGraph.GetBasedOnPathTo(scene, false).Last();
				foreach (Scene basedOnScene in editor.ScenesGraph.GetBasedOnScenes(scene, false))
				{
					editor.ChangeBasedOnScene(basedOnScene, baseScene.Scene, suppressErrorsAndWarnings: false);
				}

				foreach (Scene dependentScene in editor.ScenesGraph.GetDependentScenes(scene, false))
				{
					editor.ChangeParentScene(dependentScene, baseScene.Scene);
				}
			}

			foreach (var s in scenesToRemove)
				foreach (var t in editor.ScenesGraph.GetTransitionsFrom(s).ToList())
				{
					if (!t.IsDisconnected)
						editor.RemoveTransition(t);
				}
			// Removes in reverse order, so the scene passed in goes first and its children follow.
			for (int i = scenesToRemove.Count - 1; i >= 0; i--)
				editor.View.Scenes.Remove(scenesToRemove[i]);
		}

		#endregion // Public Methods
	}
}
