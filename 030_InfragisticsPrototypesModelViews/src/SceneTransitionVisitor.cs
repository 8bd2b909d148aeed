/*
 * Walks a view's object graph, its scenes, key frames and operations to find commands that move
 * between scenes or leave them, and reports each one through abstract callbacks. The walk keeps
 * its context in fields: scene, key frame, bind scope root, scope, trigger, event name, command
 * and condition. Nested steps save and restore these, so each callback receives the values in
 * effect where the command was found. Commands are dispatched through the nested
 * SceneCommandVisitor, which records the command and calls back into the private VisitCommand
 * helpers. OnOwnerFound pairs reached objects with the current key frame, and the _seen set,
 * cleared by most entry points, stops an object from being visited twice.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal abstract class SceneTransitionVisitor : DataObjectVisitorBase
	{
		/// <summary>
		/// Objects already visited; VisitDataObject returns early whenever Add reports the object
		/// was already present.
		/// </summary>
		private readonly HashSet<DataObject> _seen;

		private IBindScopeRoot _currentRoot;
		private Scene _currentScene;
		private KeyFrame _currentKeyFrame;
		/// <summary>
		/// Scope prefix combined with element ids to build triggers; it starts as an empty string
		/// and is replaced from operation targets or new element ids.
		/// </summary>
		private string _currentScope;
		/// <summary>
		/// Id reported as the trigger of a found command: the view id, a scope-combined element id,
		/// or an operation target.
		/// </summary>
		private string _currentTrigger;
		/// <summary>
		/// Set by SceneCommandVisitor immediately before the matching callback is raised.
		/// </summary>
		private Command _currentCommand;
		/// <summary>
		/// Reset to null by VisitCommand, so a condition from an earlier command does not carry
		/// over to the next one.
		/// </summary>
		private CommandCondition _currentCondition;
		private string _currentEventName;

		protected SceneTransitionVisitor()
		{
			_seen = new HashSet<DataObject>();
			_currentScope = string.Empty;
		}

		protected abstract Scene GetScene(string id);
		protected abstract void OnOpenUrlFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, string url);
		protected abstract void OnNavigateFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, DocRef screen, string state);
		protected abstract void OnBackFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition);
		protected abstract void OnCloseFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition);
		protected abstract void OnTransitionFound(Scene source, ViewElement root, string trigger, string eventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId);
		protected abstract void OnOwnerFound(KeyFrame owner, DataObject dataObject);

		/// <summary>
		/// Starts at the main key frame so content outside any scene is attributed to it, then
		/// walks every scene with the view id as trigger, reset before each scene.
		/// </summary>
		public void Visit(View view)
		{
			_seen.Clear();
			_currentKeyFrame    = view.MainKeyFrame;
			_currentScene       = _currentKeyFrame.Scene;
			_currentRoot        = view.BindScopeRoot;
			OnOwnerFound(_currentKeyFrame, view);
			Visit(view.Content);

			foreach (Scene scene in view.Scenes)
			{
				_currentTrigger = view.Id;
				VisitScene(scene, null);
			}
		}

		/// <summary>
		/// Walks only one scene's key frames, passing the view as explicit root so Add operations
		/// without their own bind scope root fall back to the view's.
		/// </summary>
		public void Visit(View view, Scene owner)
		{
			_seen.Clear();
			_currentRoot = view.BindScopeRoot;
			VisitScene(owner, view);
		}

		public void Visit(View view, Scene ownerScene, KeyFrame ownerKeyFrame)
		{
			_seen.Clear();
			_currentRoot = view.BindScopeRoot;
			VisitKeyFrame(ownerScene, ownerKeyFrame, view);
		}

		/// <summary>
		/// Entry point for an element newly placed in a key frame: its id sets the scope and
		/// becomes the trigger, then its subtree is walked with a fresh seen set.
		/// </summary>
		public void VisitNewElement(Scene ownerScene, KeyFrame owner, IBindScopeRoot root, string id, ViewElement content)
		{
			_currentScene = ownerScene;
			_currentKeyFrame = owner;
			_currentRoot = root;
			_currentScope = ObjectReference.GetScope(id);
			_currentTrigger = id;

			_seen.Clear();
			Visit(content);
		}

		/// <summary>
		/// Reports one command attached to an event without clearing the seen set; OnOwnerFound
		/// fires for the command before its kind is dispatched.
		/// </summary>
		public void Visit(Scene ownerScene, KeyFrame owner, IBindScopeRoot root, string trigger, string eventName, Command command)
		{
			DataContract.NotNull(ownerScene, "ownerScene");
			DataContract.NotNull(owner, "owner");
			DataContract.NotNull(root, "root");
			DataContract.NotNull(trigger, "trigger");

			_currentScene = ownerScene;
			_currentKeyFrame = owner;
			_currentRoot = root;
			_currentTrigger = trigger;

			OnOwnerFound(owner, command);
			VisitCommand(eventName, command);
		}

		/// <summary>
		/// Handles a single operation: Add of a Command takes the command path with the target as
		/// trigger and the property name as event. Add or Set of a ViewElement goes to
		/// VisitNewElement with the target's scope combined with the element id. Other operation
		/// types are ignored, and the scope is restored afterwards.
		/// </summary>
		public void Visit(Scene ownerScene, KeyFrame owner, IBindScopeRoot root, Operation operation)
		{
			var prevScope = _currentScope;
			switch (operation.OperationType)
			{
				case OperationType.Add:
					var add = (Add)operation;
					_currentScope = ObjectReference.GetScope(operation.Target);

					Command cmd = add.Item as Command;
					if (cmd != null)
						Visit(ownerScene, owner, root, operation.Target, add.Property.Name, cmd);
					else
					{
						var elem = add.Item as ViewElement;
						if (elem != null)
							VisitNewElement(ownerScene, owner, root, ObjectReference.Combine(_currentScope, elem.Id), elem);
					}

					break;

				case OperationType.Set:
					var set = (Set)operation;
					_currentScope = ObjectReference.GetScope(operation.Target);

					var newElement = set.Value as ViewElement;
					if (newElement != null)
						VisitNewElement(ownerScene, owner, root, ObjectReference.Combine(_currentScope, newElement.Id), newElement);
					break;
			}
			_currentScope = prevScope;
		}

		protected override void VisitDataObject(DataProperty property, DataObject obj)
		{
			// Skips null objects, non-persistent properties, a shared control's instance and scene
			// customizations, and objects already seen.
			if (obj == null || (property != null && !property.IsPersistent) 
				|| property == SharedControl.InstanceProperty 
				|| property == SharedControl.SceneCustomizationsProperty
				|| !_seen.Add(obj)) 
				return;

			var list = obj as IDataCollection;
			if (list != null)
			{
				if (property == SharedControl.CustomizationsProperty)
				{
					// the ownerobject of these cusotmizations is a shared control and that is
					// going to be the root for the compare operations in the collection
					var prevRoot = _currentRoot;
					_currentRoot = (SharedControl)list.OwnerObject;
					base.VisitDataObject(property, obj);
					_currentRoot = prevRoot;
					return;
				}
				base.VisitDataObject(property, obj);
				return;
			}

			// Scenes and key frames met inside content take their own paths, which switch the
			// current scene and key frame while they run.
			var scene = obj as Scene;
			if (scene != null)
			{
				VisitScene(scene, null);
				return;
			}

			var keyFrame = obj as KeyFrame;
			if (keyFrame != null)
			{
				VisitKeyFrame(keyFrame.Scene, keyFrame, null);
				return;
			}

			// Every remaining object is attributed to the current key frame before it is
			// classified further.
			OnOwnerFound(_currentKeyFrame, obj);

			// Objects under an event-command property are only reported as commands; their
			// children are not walked.
			if (property != null && property.IsEventCommand)
			{
				var cmd = obj as Command;
				if (cmd != null)
					VisitCommand(property, cmd);
				return;
			}

			// Operations count as key-frame content only while a key frame is current; otherwise
			// they fall through to the view element check.
			if (_currentKeyFrame != null)
			{
				var operation = obj as Operation;
				if (operation != null)
				{
					VisitOperation(operation, null);
					return;
				}
			}

			var element = obj as ViewElement;
			if (element != null)
			{
				VisitViewElement(property, element);
			}
		}
		private void VisitScene(Scene scene, ViewElement root)
		{
			foreach (KeyFrame keyFrame in scene.KeyFrames)
			{
				VisitKeyFrame(scene, keyFrame, root);
			}
		}

		/// <summary>
		/// Saves and restores scene and key frame so that key frames reached deeper in the walk
		/// leave the caller's context intact.
		/// </summary>
		private void VisitKeyFrame(Scene keyFrameScene, KeyFrame keyFrame, ViewElement root)
		{
			var prevScene = _currentScene;
			var prevKeyFrame = _currentKeyFrame;
			_currentScene = keyFrameScene;
			_currentKeyFrame = keyFrame;

			foreach (Operation operation in keyFrame.Operations)
			{
				VisitOperation(operation, root);
			}
			_currentScene = prevScene;
			_currentKeyFrame = prevKeyFrame;
		}

		/// <summary>
		/// The element's scope-combined id becomes the trigger for commands found in its subtree
		/// and is restored afterwards.
		/// </summary>
		private void VisitViewElement(DataProperty property, ViewElement viewElement)
		{
			var prevTrigger = _currentTrigger;
			_currentTrigger = ObjectReference.Combine(_currentScope, viewElement.Id);

			base.VisitDataObject(property, viewElement);

			_currentTrigger = prevTrigger;
		}

		/// <summary>
		/// Invalid operations are skipped, and only Add operations are walked here.
		/// </summary>
		private void VisitOperation(Operation operation, ViewElement explicitRoot)
		{
			if (operation.IsInvalid)
				return;

			if (operation.OperationType == OperationType.Add)
			{
				var add = (Add)operation;

				var prevTrigger = _currentTrigger;
				var prevScope = _currentScope;
				_currentScope = ObjectReference.GetScope(add.Target);

				// Root precedence: the operation's own bind scope root, then the explicit root's,
				// then the current one.
				var root = operation.BindScopeRoot ?? (explicitRoot != null ? explicitRoot.BindScopeRoot : _currentRoot);

				var itemAsObject = add.Item as DataObject;
				if (itemAsObject != null)
				{
					var command = itemAsObject as Command;
					if (command != null)
					{
						Visit(_currentScene, _currentKeyFrame, root, add.Target, add.Property.Name, command);

					}
					else
					{
						// Non-command items go through the general dispatch under
						// Add.ItemProperty, with the target's scope in effect.
						VisitDataObject(Add.ItemProperty, itemAsObject);
					}
				}

				_currentTrigger = prevTrigger;
				_currentScope = prevScope;
			}
		}

		private void VisitCommand(DataProperty prop, Command command)
		{
			// An event-command property names the event that fires the command.
			VisitCommand(((DataEventCommandProperty)prop).Event.Name, command);
		}

		private void VisitCommand(string eventName, Command command)
		{
			_currentEventName = eventName;
			_currentCondition = null;
			// Double dispatch: the shared SceneCommandVisitor picks the overload for the command's
			// concrete type and calls back into this instance.
			command.Visit(SceneCommandVisitor.Instance, this);
		}

		private void VisitCommandApply(CommandApply command)
		{
			// Every helper reports the control of the current bind scope root, so _currentRoot
			// must be set before any command is visited.
			OnTransitionFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.Apply, command.SceneId);
		}

		private void VisitCommandBack()
		{
			OnBackFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition);
		}

		private void VisitCommandClose()
		{
			OnCloseFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition);
		}

		private void VisitCommandOpenUrl(CommandOpenUrl command)
		{
			OnOpenUrlFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, command.Url);
		}

		private void VisitCommandNavigate(CommandNavigate command)
		{
			OnNavigateFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, command.Screen, command.State);
		}

		private void VisitCommandNext(CommandNext command)
		{
			OnTransitionFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.Next, command.SceneId);
		}

		private void VisitCommandSwitchTo(CommandSwitchTo command)
		{
			OnTransitionFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.SwitchTo, command.SceneId);
		}

		private void VisitCommandGoTo(CommandGoTo command)
		{
			OnTransitionFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.GoTo, command.SceneId);
		}

		private void VisitCommandRevert(CommandRevert command)
		{
			OnTransitionFound(_currentScene, _currentRoot.Control, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.Revert, command.SceneId);
		}

		/// <summary>
		/// Holds no state, since all walk state lives in the SceneTransitionVisitor passed as arg,
		/// so one shared instance serves every walk.
		/// </summary>
		private class SceneCommandVisitor : CommandVisitor<SceneTransitionVisitor>
		{
			public static readonly SceneCommandVisitor Instance = new SceneCommandVisitor();

			public override void Visit(CommandClose command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandClose();
			}

			public override void Visit(CommandBack command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandBack();
			}

			public override void Visit(CommandApply command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandApply(command);
			}

			public override void Visit(CommandOpenUrl command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandOpenUrl(command);
			}

			public override void Visit(CommandNavigate command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandNavigate(command);
			}

			public override void Visit(CommandNext command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandNext(command);
			}

			public override void Visit(CommandSwitchTo command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandSwitchTo(command);
			}

			public override void Visit(CommandGoTo command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command;
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg.VisitCommandGoTo(command);
			}

			public override void Visit(CommandRevert command, SceneTransitionVisitor arg)
			{
				arg.OnOwnerFound(arg._currentKeyFrame, command);
				arg._currentCommand = command;
				arg.VisitCommandRevert(command);
			}

			/// <summary>
			/// Records the condition and reports it as owned, then dispatches the wrapped command,
			/// so the callback receives the inner command together with this condition.
			/// </summary>
			public override void Visit(ConditionalCommand command, SceneTransitionVisitor arg)
			{
				arg._currentCommand = command.Command;
				arg._currentCondition = command.Condition;
				arg.OnOwnerFound(arg._currentKeyFrame, command.Condition);
				command.Command.Visit(this, arg);
			}
		}
	}
}
