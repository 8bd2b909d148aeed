using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX;


// ReSharper disable CheckNamespace
namespace Infragistics.Prototypes.Model.Views.Interactions
// ReSharper restore CheckNamespace
{

	/// <summary>
	/// Represents a running scene.
	/// </summary>
	public class SceneInstance : ISceneInstance
	{

		/// <summary>
		/// The scene graph from which this instance was created.
		/// </summary>
		private readonly SceneGraph _graph;

		/// <summary>
		/// The scene that defines this instance.
		/// </summary>
		private readonly Scene _scene;

		/// <summary>
		/// Represents the transitions to other scenes.
		/// </summary>
		private readonly List<SceneTransition> _childScenes;

		/// <summary>
		/// Represents the transitions from other scenes.
		/// </summary>
		private readonly List<SceneInstance> _basedOnScenes;

		/// <summary>
		/// A mapping from view data objects to corresponding view data objects in the scene.
		/// </summary>
		private Dictionary<DataObject, DataObject> _mappings;

		/// <summary>
		/// Constructs a <see cref="SceneInstance"/> from the specified values.
		/// </summary>
		/// <param name="graph">The holder of the scene graph.</param>
		/// <param name="scene">The scene this instance is based on.</param>
		public SceneInstance(SceneGraph graph, Scene scene)
		{
			DataContract.NotNull(graph, "graph");
			DataContract.NotNull(scene, "scene");

			_graph = graph;
			_scene = scene;
			_basedOnScenes = new List<SceneInstance>();
			_childScenes = new List<SceneTransition>();
		}



		/// <summary>
		/// Constructs a <see cref="SceneInstance"/> from the specified values.
		/// </summary>
		/// <param name="graph">The holder of the scene graph.</param>
		public SceneInstance(SceneGraph graph)
		{
			DataContract.NotNull(graph, "graph");

			_graph = graph;
			// This constructor leaves the scene null, so Id, Owner, IsAppliedScene, ToString and
			// RemoveChildScene's target lookup would throw a NullReferenceException on such an
			// instance.
			_basedOnScenes = new List<SceneInstance>();
			_childScenes = new List<SceneTransition>();
		}



		string ISceneInstance.Id
		{
			// Throws NullReferenceException when the instance was built without a scene.
			get { return _scene.Id; }
		}



		ViewElement ISceneInstance.Owner
		{
			get { return _scene.ParentElement; }
		}



		ISceneInstance ISceneInstance.Parent
		{
			// The interface parent prefers the explicit base over the transition parent, matching
			// BasedOnScene.
			get { return this.BasedOnScene; }
		}



		/// <summary>
		/// Returns the scene graph that created this instance.
		/// </summary>
		public SceneGraph Graph
		{
			get { return _graph; }
		}



		/// <summary>
		/// Returns the <see cref="SceneInstance"/> this instance is explicitly based on; otherwise null.
		/// </summary>
		public SceneInstance BasedOn { get; private set; }



		/// <summary>
		/// Returns the parent <see cref="SceneInstance"/>  this instance was transitioned to from; otherwise it's explicit based instance.
		/// </summary>
		public SceneInstance Parent { get; private set; }



		/// <summary>
		/// Returns the <see cref="BasedOn"/> scene if not null; otherwise the <see cref="Parent"/>.
		/// </summary>
		public SceneInstance BasedOnScene
		{
			// An explicit base always wins; Parent is only the fallback when BasedOn is null.
			get { return this.BasedOn ?? this.Parent; }
		}



		/// <summary>
		/// Returns the <see cref="ViewModel.Scene"/> this instance is based on.
		/// </summary>
		public Scene Scene
		{
			get { return _scene; }
		}



		IEnumerable<IAppliedOperation> ISceneInstance.AppliedOperations
		{
			get { throw new NotSupportedException(); }
		}



		IEnumerable<ISceneInstance> ISceneInstance.Children
		{
			get { throw new NotSupportedException(); }
		}



		IBindScope ISceneInstance.BindScope
		{
			get { throw new NotSupportedException(); }
		}



		ViewElement ISceneInstance.Trigger
		{
			get { throw new NotSupportedException(); }
		}



		/// <summary>
		/// Returns true if this instance has a parent scene; otherwise false.
		/// </summary>
		public bool HasParent
		{
			get { return this.Parent != null; }
		}



		/// <summary>
		/// Returns true if this instance is an applied scene; otherwise false.
		/// </summary>
		public bool IsAppliedScene
		{
			get { return _scene.IsApply; }
		}



		/// <summary>
		/// Returns the outbound scene transitions from this scene.
		/// </summary>
		public IList<SceneTransition> Transitions
		{
			get { return _childScenes; }
		}



		/// <summary>
		/// Returns a sequence of triggers that can start a scene transition if <see cref="HasParent"/> is true.
		/// </summary>
		/// <param name="lookupBindScope">A function that resolves a root view into its associated bind scope.</param>
		/// <returns>A sequence of triggers that can start a scene transition if <see cref="HasParent"/> is true; otherwise empty.</returns>
		public IEnumerable<ViewElement> GetSceneTriggers(Func<ViewElement, IBindScope> lookupBindScope)
		{
			if (this.HasParent)
			{
				// Disconnected transitions have no trigger, so they are skipped before any lookup.
				foreach (SceneTransition transition in this.Parent.GetTransitionsTo(this).Where(t => !t.IsDisconnected))
				{
					IBindScope viewScope = lookupBindScope(transition.Root);
					// A root with no bind scope yields nothing rather than failing the whole
					// sequence.
					if (viewScope == null)
						continue;

					// Triggers that cannot be resolved in the scope are dropped silently.
					ViewElement trigger = (ViewElement)viewScope.Resolve(transition.Trigger, true, false);
					if (trigger != null)
						yield return trigger;
				}
			}
		}



		/// <summary>
		/// Returns true if <see cref="HasParent"/> is true and <see cref="GetTransitionsTo"/> returns a 1 or more transitions with <see cref="TransitionKind.Next"/> or <see cref="TransitionKind.GoTo"/> kinds; otherwise false.
		/// </summary>
		/// <returns>True if <see cref="HasParent"/> is true and <see cref="GetTransitionsTo"/> returns a 1 or more transitions with <see cref="TransitionKind.Next"/> or <see cref="TransitionKind.GoTo"/> kinds; otherwise false.</returns>
		public bool HasTriggers()
		{
			// Only next-style forward or go-to transitions count; apply, switch, revert and
			// disconnected edges do not.
			return this.HasParent && this.Parent.GetTransitionsTo(this).Any(t => t.IsForward || t.IsGoTo);
		}



		/// <summary>
		/// Returns true if the scene has a 'trigger' relationship and the trigger matches <paramref name="trigger"/>; otherwise false.
		/// </summary>
		/// <param name="trigger">The trigger id to check for.</param>
		/// <returns>True if the scene has a 'trigger' relationship and the trigger matches <paramref name="trigger"/>; otherwise false.</returns>
		public bool HasTrigger(string trigger)
		{
			if (this.HasParent)
			{
				foreach (SceneTransition transition in this.Parent.GetTransitionsTo(this).Where(t => !t.IsDisconnected))
				{
					if (trigger == transition.Trigger)
						return true;
				}
			}
			return false;
		}



		/// <summary>
		/// Returns a <see cref="String"/> that represents the Current <see cref="SceneInstance"/>.
		/// </summary>
		public override string ToString()
		{
			return _scene.Title;
		}



		void ISceneInstance.CompleteApply()
		{
		}



		void ISceneInstance.AddChildScene(ISceneInstance scene)
		{
		}



		bool ISceneInstance.RemoveChildScene(ISceneInstance scene)
		{
			return false;
		}



		void ISceneInstance.Rollback(bool applyTransitions, double speedUp, RollbackOption rollbackOption, Callback callback)
		{
			throw new NotSupportedException();
		}



		void ISceneInstance.AddAppliedOperation(IAppliedOperation appliedOperation)
		{
			throw new NotSupportedException();
		}



		DataObject ISceneInstance.GetSceneMapping(DataObject source)
		{
			// The dictionary is created lazily, so a null map simply means no mappings yet.
			DataObject target;
			if (_mappings != null && _mappings.TryGetValue(source, out target))
				return target;

			return null;
		}



		/// <summary>
		/// Adds the specified scene to this instance.
		/// </summary>
		/// <param name="sceneInstance">The <see cref="SceneInstance"/> to set as being based on this instance.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
			Justification = "Called contract method DataContract.NotNull().")]
		public void AddBasedOnScene(SceneInstance sceneInstance)
		{
			// Rejects self-basing and re-basing onto a different base, which would leave two
			// owners pointing at one scene.
			DataContract.Requires(sceneInstance != this, "sceneInstance != this");
			DataContract.Requires(sceneInstance.BasedOn == null || sceneInstance.BasedOn == this, "sceneInstance.BasedOn == null || sceneInstance.BasedOn == this");
			DataContract.Requires(!_basedOnScenes.Contains(sceneInstance), "!_basedOnScenes.Contains(sceneInstance)");

			_basedOnScenes.Add(sceneInstance);
			// Both sides are linked here; RemoveBasedOnScene unlinks only this side and leaves
			// BasedOn set, which ClearBasedOn resets.
			sceneInstance.BasedOn = this;
		}



		/// <summary>
		/// Removes the specified scene from this instance.
		/// </summary>
		/// <param name="sceneInstance">The scene to remove.</param>
		public void RemoveBasedOnScene(SceneInstance sceneInstance)
		{
			bool removed = _basedOnScenes.Remove(sceneInstance);
			// Removing a scene that was never added trips the assertion.
			DataContract.Assert(removed);
		}



		/// <summary>
		/// Sets up a mapping from a <see cref="DataObject"/> to a <see cref="DataObject"/> in the scene.
		/// </summary>
		/// <param name="source">A <see cref="DataObject"/> defined in the <see cref="ViewElement"/> tree.</param>
		/// <param name="obj">A <see cref="DataObject"/> in the scene tree.</param>
		public void SetSceneMapping(DataObject source, DataObject obj)
		{
			// Source and target must share a data type; a later call for the same source
			// overwrites the mapping.
			DataContract.Assert(source.GetDataType() == obj.GetDataType());

			// Created lazily; null means no mappings yet.
			if (_mappings == null)
				_mappings = new Dictionary<DataObject, DataObject>();

			_mappings[source] = obj;
		}



		/// <summary>
		/// Removes the transition to the specified scene.
		/// </summary>
		/// <param name="scene">The scene to remove the transition for.</param>
		public void RemoveChildScene(IScene scene)
		{
			// Iterates backwards so RemoveAt does not shift indexes still to be visited.
			for (int i = _childScenes.Count - 1; i >= 0; i--)
			{
				SceneTransition existing = _childScenes[i];
				if (existing.Target.Scene == scene)
				{
					// Only next and disconnected edges are removed; go-to, apply, switch and
					// revert transitions to the same scene stay.
					if (existing.IsNext || existing.IsDisconnected)
					    _childScenes.RemoveAt(i);
				}
			}
		}



		/// <summary>
		/// Removes a child transition with the specified information
		/// </summary>
		/// <param name="root">The root <see cref="ViewElement"/></param>
		/// <param name="trigger">The scene transition trigger</param>
		/// <param name="dataEventName">The name of the <see cref="DataEvent"/> that starts the scene.</param>
		/// <param name="condition">The optional condition determining when the transition occurs.</param>
		/// <param name="kind">The kind of transition.</param>
		/// <param name="targetId">The target scene of the transition</param>
		/// <param name="acceptDisconnected">Indicates whether to match on disconnect transitions</param>
		/// <returns>The <see cref="SceneTransition"/> that was removed.</returns>
		public SceneTransition RemoveChildTransition(ViewElement root, string trigger, string dataEventName, CommandCondition condition, TransitionKind kind, string targetId, bool acceptDisconnected)
		{
			DataContract.NotNull(trigger, "trigger");
			DataContract.NotNull(dataEventName, "dataEventName");

			// Remembers only the first matching disconnected edge, which is removed only if no
			// exact match is found.
			int removeDisconnectedTransition = -1;

			for (int i = 0; i < _childScenes.Count; i++)
			{
				SceneTransition existing = _childScenes[i];

				// A null targetId disables target filtering; revert transitions compare against
				// the command's scene id since their target is the parent.
				if (targetId != null)
				{
					if (existing.IsRevert && ((CommandRevert)existing.Command).SceneId != targetId)
						continue;

					if (!existing.IsRevert && existing.TargetScene != null && targetId != existing.TargetScene.Id)
						continue;
				}
				// With acceptDisconnected, any disconnected edge matches regardless of root,
				// trigger, event or kind.
				if ((ReferenceEquals(existing.Root, root) && existing.Trigger == trigger && existing.EventName == dataEventName && existing.Kind == kind && existing.MatchesCondition(condition)) || (acceptDisconnected && existing.Kind == TransitionKind.Disconnected))
				{
					if (existing.Kind == TransitionKind.Disconnected)
					{
						if (removeDisconnectedTransition == -1)
						{
							removeDisconnectedTransition = i;
						}
					}
					else
					{
						// Remove may swap in a disconnected edge instead of deleting, keeping the
						// target reachable.
						this.Remove(i);
						return existing;
					}
				}
			}

			if (acceptDisconnected && removeDisconnectedTransition != -1)
				_childScenes.RemoveAt(removeDisconnectedTransition);

			return null;
		}



		/// <summary>
		/// Returns true from the source to this instance or false if there is no such path.
		/// </summary>
		/// <param name="source">The <see cref="SceneInstance"/> to check</param>
		/// <param name="path">A list of <see cref="SceneTransition"/> objects that are in this instance's <see cref="ParentScene"/> that form a path from <paramref name="source"/>.</param>
		/// <param name="includeDisconnectedStates"/>
		/// <returns>True from the source to this instance or false if there is no such path.</returns>
		public bool GetForwardPathFrom(SceneInstance source, List<SceneTransition> path, bool includeDisconnectedStates)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNull(path, "path");

			// A scene is trivially reachable from itself with an empty path.
			if (source == this)
				return true;

			if (this.HasParent == false)
				return false;

			// Recursion walks up the Parent chain first, so transitions are appended root-first;
			// for A to B to C the path ends as [A to B, B to C].
			if (this.Parent.GetForwardPathFrom(source, path, includeDisconnectedStates))
			{
				// Only the first qualifying edge per hop is used; a hop with none fails the whole
				// path even though earlier hops were already appended.
				SceneTransition transition = this.Parent.GetTransitionsTo(this).FirstOrDefault(t => t.IsForward || (includeDisconnectedStates && t.IsDisconnected));
				if (transition != null)
				{
					path.Add(transition);
					return true;
				}
			}

			return false;
		}



		/// <summary>
		/// Returns the sequence of scenes reachable through <see cref="Transitions"/>.
		/// </summary>
		/// <param name="recurse">True to recurse through every dependent scene; otherwise false</param>
		/// <returns>The sequence of scenes reachable through <see cref="Transitions"/></returns>
		public IEnumerable<SceneInstance> GetDependentScenes(bool recurse = true)
		{
			for (int i = 0; i < _childScenes.Count; i++)
			{
				SceneTransition transition = _childScenes[i];
				
                // Only transitions owned by this scene contribute, so shared targets are not
                // reported through other owners.
                if (transition.IsOwnerTransition)
				{
					if (transition.IsToScene || transition.IsDisconnected)
					{
						yield return transition.Target;

						if (recurse)
						{
							foreach (SceneInstance dependentScene in transition.Target.GetDependentScenes(true))
								yield return dependentScene;
						}
					}
				}
			}
		}



		/// <summary>
		/// Gets a list of <see cref="SceneInstance"/>s that are based upon this instance.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// There is no guarantee about the order of the scenes returned.
		/// </para>
		/// </remarks>
		/// <param name="recurse">True to recurse for dependent scenes e.g. scenes based on scenes based on this scene.</param>
		/// <returns>A list of <see cref="SceneInstance"/>s that are based upon this instance.</returns>
		public IEnumerable<SceneInstance> GetBasedOnScenes(bool recurse)
		{
			// Shared across the whole recursion so a scene reached twice signals a cycle.
			HashSet<SceneInstance> pathVerifier = new HashSet<SceneInstance>();
			List<SceneInstance> basedOnScenes = new List<SceneInstance>();

			this.GetBasedOnScenes(pathVerifier, basedOnScenes, recurse);

			return basedOnScenes;
		}


		/// <summary>
		/// Returns the scene that should result from the specified join.
		/// </summary>
		/// <param name="trigger">The id of the trigger.</param>
		/// <param name="dataEvent">The event that starts the transition</param>
		/// <param name="condition">The optional condition determining when the transition occurs.</param>
		/// <returns>The scene that should result from the specified join or <c>null</c> if there is no such next scene.</returns>
		public SceneInstance GetNextScene(string trigger, DataEvent dataEvent, CommandCondition condition)
		{
			DataContract.NotNull(trigger, "trigger");
			DataContract.NotNull(dataEvent, "dataEvent");

			return this.GetNextScene(trigger, dataEvent.Name, condition);
		}



		/// <summary>
		/// Returns the scene that should result from the specified join.
		/// </summary>
		/// <param name="trigger">The id of the trigger.</param>
		/// <param name="dataEventName">The name of the event that starts the transition</param>
		/// <param name="condition">The optional condition determining when the transition occurs.</param>
		/// <returns>The scene that should result from the specified join or <c>null</c> if there is no such next scene.</returns>
		public SceneInstance GetNextScene(string trigger, string dataEventName, CommandCondition condition)
		{
			DataContract.NotNull(trigger, "trigger");
			DataContract.NotNull(dataEventName, "dataEventName");

			SceneTransition transition = this.GetTransition(trigger, dataEventName, condition);

			if (transition == null || !transition.IsForward)
				return null;

			return transition.Target;
		}



		/// <summary>
		/// Returns the transition that should result from the specified join.
		/// </summary>
		/// <param name="trigger">The id of the trigger.</param>
		/// <param name="dataEventName">The name of the event that starts the transition.</param>
		/// <param name="condition">The optional condition determining when the transition occurs.</param>
		/// <returns>The <see cref="SceneTransition"/> that should result from the specified join or <c>null</c> if there is no such transition.</returns>
		public SceneTransition GetTransition(string trigger, string dataEventName, CommandCondition condition)
		{
			DataContract.NotNull(trigger, "trigger");
			DataContract.NotNull(dataEventName, "dataEventName");

			for (int i = 0; i < _childScenes.Count; i++)
			{
				SceneTransition transition = _childScenes[i];

				if (transition.Trigger == trigger && transition.EventName == dataEventName && transition.MatchesCondition(condition))
					return transition;
			}

			return null;
		}



		/// <summary>
		/// Returns the <see cref="SceneTransition"/>s from <see cref="ParentScene"/> to this scene that represents the conditional triggers to this scene.
		/// </summary>
		/// <returns>The <see cref="SceneTransition"/>s from <see cref="ParentScene"/> to this scene that represents the conditional triggers to this scene.</returns>
		public IEnumerable<SceneTransition> GetSourceTransitions()
		{
			if (this.HasParent)
				return this.Parent.GetTransitionsTo(this);

			return DataPool.Empty<SceneTransition>();
		}



		/// <summary>
		/// Returns a sequence of <see cref="SceneTransition"/>s in the <see cref="Transitions"/> collection targeting the specified scene.
		/// </summary>
		/// <param name="scene">The targeted scene.</param>
		/// <returns>A sequence of <see cref="SceneTransition"/>s in the <see cref="Transitions"/> collection targeting the specified scene.</returns>
		public IEnumerable<SceneTransition> GetTransitionsTo(SceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			if (_childScenes != null)
			{
				for (int i = 0; i < _childScenes.Count; i++)
				{
					SceneTransition transition = _childScenes[i];
					if (transition.Target == scene)
						yield return transition;
				}
			}
		}

		/// <summary>
		/// Returns true if this scene is an ancestor of the specified scene.
		/// </summary>
		/// <param name="scene">The scene to check if this scene is an ancestor of.</param>
		/// <returns>True if this scene is an ancestor of the specified scene</returns>
		public bool IsAncestorOf(SceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			for (var node = scene.Parent; node != null; node = node.Parent)
			{
				if (node == this)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true if this scene is a base of the specified scene.
		/// </summary>
		/// <param name="scene">The scene to check if this scene is a base of.</param>
		/// <returns>True if this scene is a base of the specified scene</returns>
		public bool IsBaseOf(SceneInstance scene)
		{
			DataContract.NotNull(scene, "scene");

			for (var node = scene.BasedOnScene; node != null; node = node.BasedOnScene)
			{
				if (node == this)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Allows a scene to add a disconnected edge to a target scene
		/// </summary>
		/// <param name="targetNode">The target node</param>
		/// <returns>The transition or null if an existing transition exists or this node or an ancestor of this node is the target.</returns>
		public SceneTransition AddDisconnectedChildScene(SceneInstance targetNode)
		{
			DataContract.NotNull(targetNode, "targetNode");
			DataContract.Requires(targetNode != this, "targetNode != this");

			// no point in a self referential transition
			if (targetNode.Scene == this.Scene)
				return null;

			// if there is already a transition to the target node from this node, skip it.
			// also skip it when the target node is an ancestor of this node.
			if (targetNode.Parent == this && this.GetTransitionsTo(targetNode).Any(t => t.IsNext || t.IsDisconnected) || targetNode.IsAncestorOf(this))
				return null;

			SceneTransition transition = SceneTransition.CreateDisconnectedTransition(this, targetNode);

			this.Add(transition);

			targetNode.Parent = this;

			return transition;
		}

		/// <summary>
		/// Associates the specified target scene with this scene
		/// </summary>
		/// <param name="root">The root <see cref="ViewElement"/></param>
		/// <param name="trigger">The scene transition trigger</param>
		/// <param name="dataEventName">The name of the <see cref="DataEvent"/> that starts the scene.</param>
		/// <param name="command">The <see cref="Command"/> to perform - this may be an aggregate command but it may not include any SetDataSceneCommands.</param>
		/// <param name="condition">The optional condition determining when the transition occurs.</param>
		/// <param name="kind">The kind of transition.</param>
		/// <param name="targetNode">The target scene.</param>
		/// <returns>A <see cref="SceneTransition"/> describing the transition.</returns>
		public SceneTransition AddToSceneTransition(ViewElement root, string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, SceneInstance targetNode)
		{
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(targetNode, "targetNode");
			DataContract.Requires(targetNode != this || kind == TransitionKind.Revert || kind == TransitionKind.SwitchTo, "targetNode != this || kind == TransitionKind.Revert || kind == TransitionKind.SwitchTo");
			DataContract.Requires(kind != TransitionKind.Disconnected, "kind != TransitionKind.Disconnected");
			DataContract.Requires(kind != TransitionKind.Navigate, "kind != TransitionKind.Navigate");

			// An unparented target may still carry a disconnected edge from this scene, which a
			// real transition supersedes.
			if (targetNode.Parent == null)
			{
				// If we already have a disconnected transition from this node to the targetnode remove it
				// since this is not a disconnected transition.
				//
				this.TryRemoveDisconnectedTransition(targetNode);
			}
			// check whether we should be replacing the transition
			else if (targetNode.Parent == this)
            {
			    // Turning a disconnected edge into a next edge only removes the old edge, then
			    // still adds the new one below.
			    if (TransitionKind.Next == kind && this.TryRemoveDisconnectedTransition(targetNode))
			        { /* do nothing */}
			    else 
                    if ((kind == TransitionKind.Next ||
                         kind == TransitionKind.Apply ||
                         kind == TransitionKind.SwitchTo) &&
                        this.GetNextScene(trigger, dataEventName, condition) == targetNode)
					return null; // if we already have such a transition, don't add it
				else if (kind == TransitionKind.GoTo)
				{
					SceneTransition existingTransition = this.GetTransition(trigger, dataEventName, condition);
					if (existingTransition != null && existingTransition.IsGoTo && existingTransition.Target == targetNode)
						return null;
				}
			}

			SceneTransition transition;
			switch (kind)
			{
				case TransitionKind.Next:
					transition = SceneTransition.CreateNextTransition(this, root, trigger, dataEventName, command, condition, targetNode);
					// Next transitions alone of the dedupe kinds are checked with GetNextScene,
					// which requires IsForward.
					break;
				case TransitionKind.SwitchTo:
					transition = SceneTransition.CreateSwitchToTransition(this, root, trigger, dataEventName, command, condition, targetNode);
					break;
				case TransitionKind.Apply:
					transition = SceneTransition.CreateApplyTransition(this, root, trigger, dataEventName, command, condition, targetNode);
					break;
				case TransitionKind.GoTo:
					transition = SceneTransition.CreateGoToTransition(this, root, trigger, dataEventName, command, condition, targetNode);
					break;
				case TransitionKind.Revert:
					// A revert targets the target's parent, so targetNode must already have one
					// for a meaningful revert.
					transition = SceneTransition.CreateRevertTransition(this, root, trigger, dataEventName, command, condition, targetNode.Parent);
					break;
				default:
					throw new ArgumentException(EX.InvalidTransitionType(kind));
			}


			this.Add(transition);

			if (targetNode.Parent == null)
			{
				if (transition.IsForward || transition.IsGoTo)
				{
					// if the transition to the target scene is a built-in navigation
					// then establish the parent relationship.
					//
					if (transition.TargetScene.ParentScene == this.Scene.Id)
					{
						targetNode.Parent = this;
					}
				}
			}
			return transition;
		}



		/// <summary>
		/// Associates the specified target scene with this scene
		/// </summary>
		/// <param name="root">The root <see cref="ViewElement"/></param>
		/// <param name="trigger">The scene transition trigger</param>
		/// <param name="dataEventName">The name of the <see cref="DataEvent"/> that starts the scene.</param>
		/// <param name="command">The <see cref="Command"/> to perform.</param>
		/// <param name="condition">The optional condition determining when the transition occurs.</param>
		/// <param name="kind">The kind of transition.</param>
		/// <param name="targetNode">The target scene.</param>
		/// <returns>A <see cref="SceneTransition"/> describing the transition.</returns>
		public SceneTransition AddActionTransition(ViewElement root, string trigger, string dataEventName, Command command, CommandCondition condition, TransitionKind kind, SceneInstance targetNode)
		{
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(targetNode, "targetNode");
			DataContract.Requires(targetNode != this, "targetNode != this");

			// A target may have only one parent, so reattaching an already parented scene is
			// refused.
			if (targetNode.HasParent)
				throw new ArgumentException(EX.SceneInstanceAlreadyHasAParent);

			SceneTransition transition = SceneTransition.CreateTransitionAction(this, root, trigger, dataEventName, command, condition, kind, targetNode);

			this.Add(transition);

			targetNode.Parent = this;

			return transition;
		}



		/// <summary>
		/// Updates the state of the instance when a scene is rolled back.
		/// </summary>
		internal void ClearBasedOn()
		{
			this.BasedOn = null;
		}



		/// <summary>
		/// Updates the state of the instance when a scene is rolled back.
		/// </summary>
		internal void ClearParent()
		{
			this.Parent = null;
		}



		private void GetBasedOnScenes(HashSet<SceneInstance> scenes, List<SceneInstance> basedOnScenes, bool recurse)
		{
			for (int i = 0; i < _basedOnScenes.Count; i++)
			{
				SceneInstance scene = _basedOnScenes[i];
				// Reaching the same scene twice across the recursion is treated as a cycle and
				// throws.
				if (!scenes.Add(scene))
					throw new InvalidOperationException("Based on path cycle detected");

				if (recurse)
					scene.GetBasedOnScenes(scenes, basedOnScenes, true);

				basedOnScenes.Add(scene);
			}

			HashSet<SceneInstance> verifier = new HashSet<SceneInstance>();
			for (int i = 0; i < _childScenes.Count; i++)
			{
				SceneTransition transition = _childScenes[i];
				SceneInstance target = transition.Target;

				// Targets with an explicit base are reached through their base instead, not
				// through transitions.
				if (target.BasedOn != null)
					continue;

				if (!transition.IsForward && !transition.IsDisconnected)
					continue;
				
				if (!transition.IsOwnerTransition)
					continue;

				// Several transitions to one target are collapsed before the cycle check, so they
				// do not look like a cycle.
				if (!verifier.Add(target))
					continue;

				if (!scenes.Add(target))
					throw new InvalidOperationException("Based on path cycle detected");

				if (recurse)
					target.GetBasedOnScenes(scenes, basedOnScenes, true);

				basedOnScenes.Add(transition.Target);
			}
		}

		private bool TryRemoveDisconnectedTransition(SceneInstance target)
		{
			for (int i = 0; i < _childScenes.Count; i++)
			{
				SceneTransition transition = _childScenes[i];

				if (transition.IsDisconnected && transition.Target == target)
				{
					// Removes only the first disconnected edge to the target.
					_childScenes.RemoveAt(i);
					return true;
				}
			}

			return false;
		}

		private void Add(SceneTransition transition)
		{
			_childScenes.Add(transition);
		}



		private void Remove(int transitionIndex)
		{
			SceneTransition replacedWithDisconnected = null;
			SceneTransition removedTransition = _childScenes[transitionIndex];
			// Disconnected edges are never removed through this path.
			DataContract.Requires(!removedTransition.IsDisconnected, "!transition.IsDisconnected");
			
			// if we're removing a transition that defines the transition to the scene and there are no other transitions
			// to the scene the add one in so there is always a transition and we don't fall back on the base scene.
			if(removedTransition.IsNext)
			{
				SceneInstance target = removedTransition.Target;				
				// Root scenes have no parent to preserve, so their last next edge is just removed.
				if(!target.Scene.IsRootScene && target.Parent != null)
				{
					// see if the transition creating the parent relationship is the last one
					if (target.Parent.GetTransitionsTo(target).All(t => object.ReferenceEquals(t, removedTransition)))
					{
						// see if there is a disconnected transition in the source already
						if (!_childScenes.Any(t => t.IsDisconnected && t.Target == removedTransition.Target && t.Source == removedTransition.Source))
						{
						    // replace this one
						    replacedWithDisconnected = SceneTransition.CreateDisconnectedTransition(removedTransition.Source, removedTransition.Target);
						}
					}
				}
			}

			if (replacedWithDisconnected != null)
				_childScenes[transitionIndex] = replacedWithDisconnected;
			else
				_childScenes.RemoveAt(transitionIndex);
		}
	}
}
