/*
 * Answers timing and navigation questions about scenes for a view or shared control. The
 * constructor indexes definition scenes by Id, and GetScene resolves the string links between
 * them. GetBasedOnPathTo, GetGoToPath and GetCommonAncestor follow those links along BasedOnScene.
 * Applied scene instances are walked through Parent and Children to sum operation durations, find
 * ancestors and scale revert speed. Subclasses supply the default scene, the bind scope root and
 * the operation context factory, and may extend GetOperations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal abstract class RuntimeStateServices
	{
		private readonly Dictionary<string, Scene> _scenesByName;

		protected RuntimeStateServices(IEnumerable<Scene> scenes)
		{
			_scenesByName = new Dictionary<string, Scene>();

			// Scenes are keyed by Scene.Id, and Dictionary.Add throws on a repeated Id, so every
			// scene passed in needs a distinct Id.
			foreach (Scene scene in scenes)
				_scenesByName.Add(scene.Id, scene);
		}

		public abstract Scene DefaultScene { get; }
		public abstract IBindScopeRoot BindScopeRoot { get; }

		// Virtuals
		public virtual int GetDuration(Scene scene)
		{
			// The End of the last key frame is taken as the scene's length, so a scene with no key
			// frames is not expected here.
			KeyFrame lastFrame = scene.KeyFrames[scene.KeyFrames.Count - 1];
			return lastFrame.End;
		}

		public virtual IEnumerable<Operation> GetOperations(Scene scene)
		{
			DataContract.NotNull(scene, "scene");

			// Operations are flattened in key frame order, then in list order within each frame.
			// The query is lazy, so it reads the key frames only when enumerated.
			return 
				from keyFrame in scene.KeyFrames 
				from operation in keyFrame.Operations
				select operation;
		}

		public abstract OperationContext CreateSceneOperationContext(
			IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects);

		// Api
		public double GetRevertSpeed(ISceneInstance scene, int duration)
		{
			DataContract.NotNull(scene, "scene");

			// A duration of -1 means no target duration, so the scene plays at normal speed.
			if (duration == -1)
				return 1.0d;

			int branchDuration = this.GetBranchDuration(scene);

			// Speed is the given duration over the branch total; for example, 500 over a branch of
			// 1000 gives 0.5. A branch of zero length gives 0 instead of dividing by zero.
			return branchDuration == 0 ? 0.0d : (double)duration / (double)branchDuration;
		}

		public int GetBranchDuration(ISceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			// The scene's own applied durations are added to those of its direct children only,
			// because GetSceneDuration does not recurse. For example, 300 plus children of 200 and
			// 100 gives 600.
			return
				this.GetSceneDuration(scene) +
				scene.Children.Sum(s => this.GetSceneDuration(s));
		}

		public int GetSceneDuration(ISceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			return scene.AppliedOperations.Sum(
				(IAppliedOperation op) => op.Duration);
		}

		public ISceneInstance GetAppliedParent(Scene parentScene, ISceneInstance currentScene, bool throwExceptionIfNotFound = true)
		{
			DataContract.NotNull(parentScene, "parentScene");
			DataContract.NotNull(currentScene, "currentScene");

			// The walk starts at currentScene itself, so a match on the scene's own Id returns it.
			// Matching is by Id, not by instance.
			for (ISceneInstance current = currentScene; current != null; current = current.Parent)
			{
				if (current.Id == parentScene.Id)
					return current;
			}

			if (throwExceptionIfNotFound)
				DataContract.RaiseArgumentException("parentScene", "Scene '{0}' is not an applied parent of scene '{1}'", parentScene, currentScene);

			return null;
		}

		public IEnumerable<ISceneInstance> GetAncestors(ISceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			ISceneInstance previousParent = scene.Parent;

			// The nearest parent is yielded first and the rest come by recursion, so the order
			// runs up to the root and never includes the scene itself. Each level adds one nested
			// iterator.
			if (previousParent != null)
			{
				yield return previousParent;

				foreach (var ancestor in this.GetAncestors(scene.Parent))
					yield return ancestor;
			}
		}

		public bool IsAncestorScene(ISceneInstance ancestor, ISceneInstance child)
		{
			DataContract.NotNull(ancestor, "ancestor");
			DataContract.NotNull(child, "child");

			// Contains uses the default equality of ISceneInstance, rather than comparing Ids as
			// GetAppliedParent does.
			return this.GetAncestors(child).Contains(ancestor);
		}

		/// <summary>
		/// Returns the common ancestor scene between the <paramref name="scene1"/> and the specified <paramref name="scene2"/>.
		/// </summary>
		/// <remarks>
		/// <paramref name="scene1"/> is a scene that hasn't been applied, so it has no parent. <paramref name="scene2"/>
		/// has been applied, so it's a parent.
		/// </remarks>
		/// <param name="scene1">A scene that hasn't been applied.</param>
		/// <param name="scene2">A scene applied.</param>
		/// <param name="immediateScene1Child">If scenes are disjoint, this is the first scene in common with scene1.</param>
		/// <param name="overlapped">Boolean that if true, indicates that there's a partial or total equality between scenes.</param>
		public ISceneInstance GetCommonAncestor(Scene scene1, ISceneInstance scene2, out ISceneInstance immediateScene1Child, out bool overlapped)
		{
			DataContract.NotNull(scene1, "scene1");
			DataContract.NotNull(scene2, "scene2");

			List<Scene> scene1AncestorOrigins = new List<Scene>();
			List<ISceneInstance> scene2Ancestors = new List<ISceneInstance>();

			// scene1's chain follows BasedOnScene links from the definition up to its root, while
			// scene2's chain follows Parent links through applied instances. Both lists run from
			// the scene towards its root.
			for (Scene current = scene1; current != null; current = this.GetScene(current.BasedOnScene))
				scene1AncestorOrigins.Add(current);

			for (ISceneInstance current = scene2; current != null; current = current.Parent)
				scene2Ancestors.Add(current);

			// The chains are compared from their root ends, with level i counted down from each
			// list's last element. For example, origins [B, A, R] and instances [C, A, R] match at
			// R and A but differ at level 2, so the out child is C and A is returned.
			for (int i = 0; i < Math.Min(scene1AncestorOrigins.Count, scene2Ancestors.Count); i++)
			{
				if (scene1AncestorOrigins[scene1AncestorOrigins.Count - i - 1].Id != scene2Ancestors[scene2Ancestors.Count - i - 1].Id)
				{
					overlapped = false;

					// The roots differ, so nothing is shared.
					if (i == 0)
					{
						/* Special case here, the scenes (may or may not be related, but) are disjoint. */
						immediateScene1Child = null;
						return null;
					}
					else
					{
						immediateScene1Child = scene2Ancestors[scene2Ancestors.Count - i - 1];
						return scene2Ancestors[scene2Ancestors.Count - i];
					}
				}
			}

			// Every compared level matched.
			overlapped = true;

			// scene1's chain is shorter, so the common ancestor is the instance at scene1's depth,
			// and the child is the next instance below it on scene2's chain.
			if (scene1AncestorOrigins.Count < scene2Ancestors.Count)
			{
				immediateScene1Child = scene2Ancestors[scene2Ancestors.Count - scene1AncestorOrigins.Count - 1];
				return scene2Ancestors[scene2Ancestors.Count - scene1AncestorOrigins.Count];
			}
			else
			{
				// scene2's whole chain lies on scene1's, so scene2 itself is the common ancestor.
				immediateScene1Child = null;
				return scene2Ancestors[0];
			}
		}

		public bool IsBaseOf(Scene baseScene, Scene scene)
		{
			// The target is included and the source is not, so a scene is not a base of itself. A
			// null baseScene matches the end of any chain and gives true.
			return this.GetBasedOnPathTo(baseScene, scene, true, false).Count > 0;
		}

		public List<Scene> GetBasedOnPathTo(Scene source, Scene target, bool includeTarget, bool includeSource)
		{
			DataContract.NotNull(target, "target");

			var current = target;
			List<Scene> path = new List<Scene>();

			if (!includeTarget)
				current = this.GetScene(current.BasedOnScene);

			HashSet<Scene> previousScenes = new HashSet<Scene>();

			// The walk follows BasedOnScene links from the target towards the root, stopping at
			// source or at a scene whose base does not resolve.
			while (current != source && current != null)
			{
				// A scene seen twice means the links loop, and the walk would otherwise never end.
				if (!previousScenes.Add(current))
					throw new InvalidOperationException("Path cycle detected in state graph.");

				path.Add(current);
				current = this.GetScene(current.BasedOnScene);
			}

			// Reaching the root without meeting source means source is not on the chain. An empty
			// list also results when nothing lies between source and target and neither end is
			// included.
			if (current != source)
				return new List<Scene>();

			if (includeSource && source != null)
				path.Add(source);

			// The list is reversed so the path runs from source down to target. For example, C
			// based on B based on A, with both ends included, gives [A, B, C].
			path.Reverse();

			return path;
		}

		public Scene GetScene(string id, bool throwExceptionIfNotFound = false)
		{
			Scene scene;

			// A null or empty id, such as a root's missing base, resolves to null instead of
			// failing the lookup.
			if (string.IsNullOrEmpty(id) || !_scenesByName.TryGetValue(id, out scene))
			{
				if (throwExceptionIfNotFound)
					DataContract.RaiseArgumentException("id", "Scene '{0}' cannot be found", id);

				return null;
			}

			return scene;
		}

		public List<Scene> GetGoToPath(Scene target, bool includeTarget)
		{
			DataContract.NotNull(target, "target");

			// An applied scene's path is its parent scene's full path followed by its BasedOn
			// scene's full path, each computed recursively with its end included.
			if (target.IsApply)
			{
				var applyParentPath = this.GetGoToPath(this.GetScene(target.ParentScene), true);
				var basedOnPath = this.GetGoToPath(this.GetScene(target.BasedOn), true);

				applyParentPath.AddRange(basedOnPath);

				if (includeTarget)
					applyParentPath.Add(target);

				return applyParentPath;
			}
			
			var current = target;
			List<Scene> path = new List<Scene>();

			if (!includeTarget)
				current = this.GetScene(current.BasedOnScene);

			HashSet<Scene> previousScenes = new HashSet<Scene>();

			// Unlike GetBasedOnPathTo, there is no source here, so the walk runs to the root and
			// returns the whole chain, root first.
			while (current != null)
			{
				if (!previousScenes.Add(current))
					throw new InvalidOperationException("Path cycle detected in state graph.");

				path.Add(current);
				current = this.GetScene(current.BasedOnScene);
			}

			path.Reverse();

			return path;
		}
	}
}
