using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	// Abstracts away Scene access to work with pages/templates and controls and templates
	internal abstract class RuntimeStateServices
	{
		#region Ctor

		protected RuntimeStateServices(IEnumerable<Scene> scenes)
		{
			// Scene ids must be unique across the given scenes; Dictionary.Add throws on a
			// duplicate id, so a repeated id fails construction rather than shadowing an earlier
			// scene.
			_scenesByName = new Dictionary<string, Scene>();
			foreach (var scene in scenes)
				_scenesByName.Add(scene.Id, scene);
		}

		#endregion

		#region Properties

		public abstract Scene DefaultScene { get; }

		public abstract IBindScopeRoot BindScopeRoot { get; }

		#endregion // Properties

		#region Factory

		/// <summary>
		/// Pages use their own scene list and default scene; shared controls go through the
		/// overload that takes template scenes and customizations.
		/// </summary>
		public static RuntimeStateServices Create(View ownerView)
		{
			DataContract.NotNull(ownerView, "ownerView");

			return new ViewSceneServices( ownerView );
		}

		public static RuntimeStateServices Create(SharedControl control, Scene defaultScene, IEnumerable<Scene> templateScenes)
		{
			DataContract.NotNull(control, "control");
			DataContract.NotNull(templateScenes, "templateScenes");
			DataContract.NotNull(defaultScene, "defaultScene");

			return new SharedControlSceneServices(control, defaultScene, templateScenes);
		}

		#endregion // Factory

		#region ViewSceneServices
		/// <summary>
		/// Scene lookup, default scene and bind scope all come straight from the view, so no
		/// customizations are merged in.
		/// </summary>
		private class ViewSceneServices : RuntimeStateServices
		{
			private readonly View _view;

			public ViewSceneServices(View view)
				: base(view.Scenes)
			{
				_view = view;
			}

			public override Scene DefaultScene
			{
				get { return _view.DefaultScene; }
			}

			public override IBindScopeRoot BindScopeRoot
			{
				get { return _view; }
			}
		}
		#endregion // ViewSceneServices

		#region SharedControlSceneServices
		// SharedControls need special logic to find the correct scene to override operations on
		// Example: Control "C" has components "A" and "B"
		// Both A and B have a TV ON scene
		// C is designed to place these components in its Left and Center columns
		// C overrides the TV ON scene by adding a new operation to move things in the Left Column back to the StartPosition
		// Expected behavior:
		// A's TV ON scene moves to the center
		// C's TV ON scene moves back to StartPosition
		// B's TV ON scene begins in its actual startPosition

		// Note, the conversion from ViewObject to ViewElement handles the reverse case where
		// an application overrides a child control's scene (which was not the intention of C)

		private class SharedControlSceneServices : RuntimeStateServices
		{
			private readonly SharedControl _sharedControl;
			private readonly Scene _defaultScene;
			private readonly Dictionary<string, SceneCustomization> _sceneCustomizations;
			
			public SharedControlSceneServices(SharedControl sharedControl, Scene defaultScene, IEnumerable<Scene> templateScenes)
				: base(templateScenes)
			{
				_sharedControl = sharedControl;
				_defaultScene = defaultScene;

				// If the control sits in a bind scope, the customizations are read from the bound
				// copy of the control, falling back to the control itself when there is no scope
				// or no bound copy.
				var bindScope = DataBindingResolver.GetBindScope(sharedControl, false);
				var bindScopeSharedControl = bindScope == null ? _sharedControl : bindScope.ToViewObject<SharedControl>(_sharedControl) ?? _sharedControl;
				var customizations = bindScopeSharedControl.SceneCustomizations;
				// The dictionary stays null when there are no customizations; GetOperations checks
				// for that before looking up.
				if (customizations.Count > 0)
				{
					_sceneCustomizations = new Dictionary<string, SceneCustomization>();
					for (int i = 0; i < customizations.Count; i++)
					{
						var operations = customizations[i];
						// Add throws if two customizations target the same scene id, so each scene
						// can have at most one customization.
						_sceneCustomizations.Add( operations.Customizes, operations );
					}
				}
			}

			public override Scene DefaultScene
			{
				get { return _defaultScene; }
			}

			public override IBindScopeRoot BindScopeRoot
			{
				get { return _sharedControl; }
			}

			public override IEnumerable<Operation> GetOperations(Scene scene)
			{
				SceneCustomization sceneCustomization;
				// Union drops customization operations equal to ones already in the base scene,
				// and the base operations come first.
				if (_sceneCustomizations != null && _sceneCustomizations.TryGetValue(scene.Id, out sceneCustomization))
				{
					// assumption is that there will be relatively few customizations for a given scene
					// if somehow this wasn't true, we could do an initial pass in the constructor to count
					// the total customizations and then use a HashSet<Operation> to ignore duplicate operations
					return base.GetOperations(scene).Union(sceneCustomization.Operations);
				}

				return base.GetOperations(scene);
			}
		}
		#endregion // SharedControlSceneServices

		#region GetDuration

		/// <summary>
		/// The key frames are assumed to be ordered, so the last End is the duration. An empty
		/// KeyFrames list throws ArgumentOutOfRangeException here.
		/// </summary>
		public virtual int GetDuration(Scene scene)
		{
			// last Key Frame End, which is it's duration
			return scene.KeyFrames[scene.KeyFrames.Count - 1].End;
		}

		public virtual IEnumerable<Operation> GetOperations( Scene scene )
		{
			DataContract.NotNull(scene, "scene");
			
			return scene.KeyFrames.SelectMany(keyFrame => keyFrame.Operations);
		}

		/// <summary>
		/// The speed when we revert backwards to go to the given revert duration.
		/// </summary>
		/// <param name="scene"></param>
		/// <param name="duration"></param>
		/// <returns></returns>
		public double GetRevertSpeed(ISceneInstance scene, int duration)
		{
			DataContract.NotNull(scene, "scene");

			// If the given revert duration is left to the default, then it should run at the
			// same speed at which it runs forwards. The reason is that when the scene is
			// applied for the second time we don't want the forward animation to start
			// too late to be reasonable.
			if (duration == -1)
				return 1;

			// Speed is the requested duration over the branch duration; for example, 500 ms over a
			// 1000 ms branch gives 0.5.
			int branchDuration = GetBranchDuration(scene);

			// A branch with no duration returns speed 0 so there is no divide by zero.
			if (branchDuration == 0)
				return 0;

			return ((double)duration / (double)branchDuration);
		}

		#endregion

		#region GetBranchDuration
		/// <summary>
		/// Gets the total duration of this scene and all of its children, in milliseconds.
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		public int GetBranchDuration(ISceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");
			// Only direct children are counted, not grandchildren; each scene's duration is the
			// sum of its applied operation durations.
			return this.GetSceneDuration(scene) + scene.Children.Sum(s => this.GetSceneDuration(s));
		}

		/// <summary>
		/// Gets the total duration of this scene, in milliseconds.
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		public int GetSceneDuration(ISceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");
			return scene.AppliedOperations.Sum(op => op.Duration);
		}
		#endregion

		#region GetAppliedParent
		/// <summary>
		/// Given a parent scene and a current scene that resulted from applying that (potentially indirect) parent scene, 
		/// this method finds the actual ISceneInstance of the parent scene. If throwExceptionIfNotFound is false and the
		/// ISceneInstance is not found, null is returned.
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public ISceneInstance GetAppliedParent(Scene parentScene, ISceneInstance currentScene, bool throwExceptionIfNotFound = true)
		{
			// 1. validate
			DataContract.NotNull(parentScene, "parentScene");
			DataContract.NotNull(currentScene, "currentScene");

			// 2. search for a parent scene that was generated by parentScene
			for (ISceneInstance parent = currentScene; parent != null; parent = parent.Parent)
			{
				// Instances are matched by Id, so the first instance generated from parentScene
				// walking up from currentScene wins, and currentScene itself counts.
				if (parent.Id == parentScene.Id)
					return parent;
			}

			// RaiseArgumentException throws, so the null return is reached only when
			// throwExceptionIfNotFound is false.
			if (throwExceptionIfNotFound)
				DataContract.RaiseArgumentException("parentScene", "Scene '{0}' is not an applied parent of scene '{1}'", parentScene, currentScene);

			return null;
		}
		#endregion

		#region GetAncestors
		/// <summary>
		/// Given a scene instance, gets all its ancestor scene instances which can be iterated using a breadth-first approach.
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		/// <remarks>
		/// This method returns all the ancestors for the given scene whether the scene is a direct
		/// parent, an indirect parent (parent parent, parent parent parent, etc.), or not a parent
		/// at all but comes from a common point in the state graph.
		/// </remarks>
		public IEnumerable<ISceneInstance> GetAncestors(ISceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			// This yields the parent chain nearest first, and the recursion depth equals the chain
			// length.
			if (scene.Parent != null)
			{
				yield return scene.Parent;

				foreach (var parent in this.GetAncestors(scene.Parent))
					yield return parent;
			}
		}

		/// <summary>
		/// Given two scene instances, determines if one is the ancestor of another.
		/// </summary>
		/// <param name="scene"></param>
		/// <returns></returns>
		public bool IsAncestorScene(ISceneInstance ancestor, ISceneInstance child)
		{
			DataContract.NotNull(ancestor, "ancestor");
			DataContract.NotNull(child, "child");

			// A scene is not its own ancestor, because GetAncestors never yields the start scene.
			return this.GetAncestors(child).Contains(ancestor);
		}
		#endregion

		#region GetCommonAncestor

		/// <summary>
		/// Scenes 1 and 2 that are passed in must both be originals (not applied scenes)
		/// outputs: immediateScene1Child is the branch closest to scene 1, useful to know how much to revert scene 1
		/// Can probably be simplified say return based on part of a scene instance that includes parent instead of returning an overlapped bool
		/// </summary>
		public ISceneInstance GetCommonAncestor( Scene scene1, ISceneInstance scene2, out ISceneInstance immediateScene1Child, out bool overlapped )
		{
			DataContract.NotNull(scene1, "scene1");
			DataContract.NotNull(scene2, "scene2");

			// Both paths are built leaf to root, so index Count-1 is the root; they are then
			// compared from the root downward.
			var branch1path = new List<Scene>();
			var branch2path = new List<ISceneInstance>();
			// The BasedOn chain here has no cycle check, so a BasedOn cycle would loop forever.
			for (var s = scene1; s != null; s = GetScene(s.BasedOnScene, false))	// Note: could be obsolete because you now walk down both branches
				branch1path.Add(s);
			for (var s = scene2; s != null; s = s.Parent)
				branch2path.Add(s);

			var minScene = Math.Min(branch1path.Count, branch2path.Count);

			for (var i = 0; i < minScene; i++)
			{
				// At step i, the i-th element from the root of each path is compared; the first
				// mismatch means the branches diverge below index i-1.
				if (branch1path[branch1path.Count - i - 1].Id != branch2path[branch2path.Count - i - 1].Id)
				{
					overlapped = false;
					// The roots differ, so there is no common ancestor and overlapped stays false.
					if (i == 0)
					{
						immediateScene1Child = null;
						return null;
					}
						
					// Example: path 2 has 4 entries and they diverge at i=2; the child is path2[1]
					// and the common ancestor is path2[2].
					immediateScene1Child = branch2path[branch2path.Count - i - 1];
					return branch2path[branch2path.Count - i];
				}
			}

			overlapped = true;
			// Path 1 is a full prefix of path 2, so scene1 itself is the common ancestor and the
			// child is the next instance toward scene2.
			if (branch1path.Count < branch2path.Count)
			{
				immediateScene1Child = branch2path[branch2path.Count - branch1path.Count - 1];
				return branch2path[branch2path.Count - branch1path.Count];
			}

			// Path 2 is no longer than path 1, so scene2 itself is the common point and no child
			// instance is reported.
			immediateScene1Child = null;
			return branch2path[0];
		}

		#endregion

		#region GetBasedOnPathTo
		public bool IsBaseOf(Scene baseScene, Scene scene)
		{
			return GetBasedOnPathTo(baseScene, scene, true, false).Count > 0;
		}

		/// <summary>
		/// Returns a path from 'source' to 'target' using BasedOn relations. 
		/// Returning an empty list means that there is no connection between source and target.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		/// <returns></returns>
		public List<Scene> GetBasedOnPathTo(Scene source, Scene target, bool includeTarget, bool includeSource)
		{
			// A null source means the path runs up to the root of the BasedOn chain.
			DataContract.NotNull(target, "target");

			var scene = target;

			var path = new List<Scene>();

			if (!includeTarget)
				scene = GetScene(scene.BasedOnScene);

			var visited = new HashSet<Scene>();

			// Scenes are compared by reference, so source must be the same instance that the
			// lookup returns.
			while (scene != source && scene != null)
			{
				if (!visited.Add(scene))
				{
					// A cycle in the BasedOn chain throws here instead of looping forever.
					throw new InvalidOperationException("Path cycle detected in state graph.");
				}
				path.Add(scene);
				scene = GetScene(scene.BasedOnScene);
			}

			// The walk reached the root without meeting source, so they are not connected and an
			// empty list is returned.
			if (scene != source)
			{
				// path not found
				return new List<Scene>();
			}

			if (includeSource && (source != null))
				path.Add(source);

			// The path is built target first and reversed so it runs from source to target.
			path.Reverse();

			return path;
		}

		public Scene GetScene(string id, bool throwExceptionIfNotFound = false)
		{
			Scene scene;
			// An empty or null id is treated as not found, so a root scene's empty BasedOn ends
			// the walk.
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

			// Algorithm can be run if scene is not applied, or this is a generated "Apply_*" scene
			// Either way, where that scene came from is what we're trying to find, so we need to look at its ParentScene and its BasedOn
			if (target.IsApply)
			{
				var parentSceneGotoPath = GetGoToPath(GetScene(target.ParentScene), true);
				var basedOnGotoPath = GetGoToPath(GetScene(target.BasedOn), true);

				// This "target" flag is used when adding an "Apply_*" scene to the scene list so that "Apply_*was included in the goto"
				// Here we are trying to stretch it to mean "include where we came from"
				parentSceneGotoPath.AddRange(basedOnGotoPath);
				if ( includeTarget )
					parentSceneGotoPath.Add( target );

				return parentSceneGotoPath;
			}

			var scene = target;

			var path = new List<Scene>();

			var visited = new HashSet<Scene>();

			if (!includeTarget)
				scene = GetScene(scene.BasedOnScene);

			// Unlike GetBasedOnPathTo, this walks all the way to the root with no source to stop
			// at.
			while (scene != null)
			{
				if (!visited.Add(scene))
				{
					throw new InvalidOperationException("Path cycle detected in state graph.");
				}

				path.Add(scene);
				scene = GetScene(scene.BasedOnScene);
			}

			path.Reverse();

			return path;
		}

		private readonly Dictionary<string, Scene> _scenesByName;
		#endregion
	}
}
