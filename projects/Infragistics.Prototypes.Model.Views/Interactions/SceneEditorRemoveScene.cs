/*
 * Deletes scenes from the editor's view. It first removes transitions into the affected scenes,
 * then re-bases or re-parents surviving children, then removes transitions out of them, and
 * finally removes the scenes themselves. The editor is flushed after each individual change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions {

    internal static class SceneEditorRemoveScene {
        public static void RemoveScenes(SceneEditor editor, IEnumerable<Scene> scenes, Boolean deleteChildScenes) {
            DataContract.NotNull(editor, "editor");
            DataContract.NotNull(scenes, "scenes");
            DataContract.Requires(!scenes.Any(s => s.IsRootScene), "!scenes.Any(s => s.IsRootScene)");

            // The snapshot, together with the OwnerView check, skips scenes that an earlier call
            // in the loop already removed as children.
            foreach (Scene scene in scenes.ToList()) {
                if (scene.OwnerView != null) {
                    editor.RemoveScene(scene, deleteChildScenes);
                    editor.Flush();
                }
            }
        }

        public static void RemoveScene(SceneEditor editor, Scene scene, Boolean deleteChildScenes = true) {
            DataContract.NotNull(editor, "editor");
            DataContract.NotNull(scene, "scene");
            // A root scene may be removed only when the view holds another root scene.
            DataContract.Requires(!scene.IsRootScene || scene.OwnerView.Scenes.Any(s => s.IsRootScene && s != scene), "!scene.IsRootScene || scene.OwnerView.Scenes.Any(s => s.IsRootScene && s != scene)");


            List<Scene> toRemove;

            if (!deleteChildScenes) {

                toRemove = new List<Scene>() { scene };

            } else {
                // Union drops duplicates between the based-on and dependent sets, and the scene
                // itself is appended last.
                toRemove = editor.ScenesGraph.GetScenesBasedOn(scene, true)
                    .Union(editor.ScenesGraph.GetScenesDependentOn(scene, true))
                    .Concat(new Scene[] { scene })
                    .ToList();
            }


            foreach (Scene s in toRemove) {
                // Incoming transitions are snapshotted because RemoveTransition changes the graph
                // being enumerated. Disconnected transitions are left alone.
                foreach (SceneTransition transition in editor.ScenesGraph.GetTransitionsTo(s).ToList()) {
                    if (!transition.IsDisconnected) {
                        editor.RemoveTransition(transition);
                        editor.Flush();
                    }

                }
            }

            
            {
                SceneInstance lastActiveScene;


                if (!deleteChildScenes) {
                    //change the parent scene of child scenes to
                    //the scene that the parent scene was based on.
                        lastActiveScene = editor.ScenesGraph.GetBasedOnPathTo(scene, false).Last();

                    foreach (Scene child in editor.ScenesGraph.GetScenesBasedOn(scene, false)) {
                        editor.ChangeBasedOnScene(child, lastActiveScene.Scene, false);
                        editor.Flush();
                    }

                    foreach (Scene child in editor.ScenesGraph.GetScenesDependentOn(scene, false)) {
                        editor.ChangeParentScene(child, lastActiveScene.Scene);
                        editor.Flush();
                    }
                }



                foreach (Scene s in toRemove) {
                    foreach (SceneTransition transition in editor.ScenesGraph.GetTransitionsFrom(s, false).ToList()) {
                        if (!transition.IsDisconnected) {
                            editor.RemoveTransition(transition);
                            editor.Flush();
                        }

                    }
                    editor.Flush();
                }

                // Removing in reverse order takes the scene itself out first, followed by its
                // collected based-on and dependent scenes.
                for (int i = toRemove.Count - 1; i >= 0; i--) {
                    editor.View.Scenes.Remove(toRemove[i]);
                }
            }


        }
    }

}
