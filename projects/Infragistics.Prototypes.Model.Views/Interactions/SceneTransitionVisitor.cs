/*
 * Walks a View's data graph to find every navigation or scene-transition command and reports each
 * one through an abstract callback. During the walk it keeps a current context: scene, key frame,
 * trigger id, event name, command and condition. Nested visits set this context and, for key
 * frames, view elements and added items, restore it afterwards. A found command is
 * double-dispatched through SceneCommandVisitor to a private VisitCommandX method, which passes
 * the context to the matching On...Found callback. The public entry points cover a whole view, a
 * single element, a single command and a single operation.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;
using Template = Infragistics.Prototypes.Model.Views.Templates.Templates;
namespace Infragistics.Prototypes.Model.Views.Interactions {
	internal abstract class SceneTransitionVisitor : DataObjectVisitorBase {
		/// <summary>
		/// Objects already visited in the current walk, so shared or cyclic references are
		/// processed once. It is cleared by Visit(View) and VisitElement, but not by VisitCommand
		/// or VisitOperation.
		/// </summary>
		private readonly HashSet<DataObject> _seen;

		/// <summary>
		/// Context of the walk. The callbacks receive these values at the moment a command is
		/// found, so they must be set before dispatch.
		/// </summary>
		private Scene _currentScene;
		private KeyFrame _currentKeyFrame;
		private string _currentTrigger;
		private Command _currentCommand;
		private CommandCondition _currentCondition;
		private string _currentEventName;



		/// <summary>
		/// Double-dispatch target: each overload records the concrete command as current, then
		/// forwards it to the matching private handler. One stateless shared instance is enough,
		/// because all state lives in the SceneTransitionVisitor argument.
		/// </summary>
		private sealed class SceneCommandVisitor : CommandVisitor<SceneTransitionVisitor> {
			public static readonly SceneCommandVisitor Instance = new SceneCommandVisitor();

			public override void Visit(CommandClose command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandClose();
			}

			public override void Visit(CommandBack command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandBack();
			}

			public override void Visit(CommandApply command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandApply(command);
			}

			public override void Visit(CommandOpenUrl command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandOpenUrl(command);
			}

			public override void Visit(CommandNavigate command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandNavigate(command);
			}

			public override void Visit(CommandNext command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandNext(command);
			}

			public override void Visit(CommandSwitchTo command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandSwitchTo(command);
			}

			public override void Visit(CommandGoTo command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandGoTo(command);
			}

			public override void Visit(CommandRevert command, SceneTransitionVisitor arg) {
				arg._currentCommand = command;
				arg.VisitCommandRevert(command);
			}

			/// <summary>
			/// The wrapped command replaces the current command, and the condition stays set while
			/// the inner command dispatches. That way it is reported with whichever callback the
			/// inner command triggers.
			/// </summary>
			public override void Visit(ConditionalCommand command, SceneTransitionVisitor arg) {
				arg._currentCommand = command.Command;
				arg._currentCondition = command.Condition;
				command.Command.Visit(this, arg);
			}
		}



		/// <summary>
		/// Overridden by subclasses to collect results. Each call gets the scene, trigger id, event
		/// name, command and condition that were current when the command was found.
		/// </summary>
		protected abstract void OnOpenUrlFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, string url);
		protected abstract void OnNavigateFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, DocRef screen, string state);
		protected abstract void OnBackFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition);
		protected abstract void OnCloseFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition);
		protected abstract void OnTransitionFound(Scene source, string trigger, string eventName, Command command, CommandCondition condition, TransitionKind kind, string targetSceneId);



		protected SceneTransitionVisitor()
			: base() {
			_seen = new HashSet<DataObject>();
		}



		/// <summary>
		/// Starts from the main key frame and its scene, so commands in the view content are
		/// attributed to them. Each scene is then walked with the view's id as the trigger.
		/// </summary>
		public void Visit(View view) {
			_seen.Clear();

			_currentKeyFrame = view.MainKeyFrame;
			_currentScene = _currentKeyFrame.Scene;

			this.Visit(view.Content);

			foreach (var scene in view.Scenes) {
				_currentTrigger = view.Id;
				this.VisitScene(scene);
			}
		}



		/// <summary>
		/// Walks one element subtree with fresh visited-state, using the given id as the trigger.
		/// </summary>
		public void VisitElement(Scene ownerScene, KeyFrame owner, string id, ViewElement content) {
			_currentScene = ownerScene;
			_currentKeyFrame = owner;
			_currentTrigger = id;

			_seen.Clear();

			this.Visit(content);
		}

		/// <summary>
		/// Reports a single command directly, with no graph walk. The scene, key frame and trigger
		/// are required, but eventName is not checked.
		/// </summary>
		public void VisitCommand(Scene ownerScene, KeyFrame owner, string trigger, string eventName, Command command) {
			DataContract.NotNull(ownerScene, "ownerScene");
			DataContract.NotNull(owner, "owner");
			DataContract.NotNull(trigger, "trigger");

			_currentScene = ownerScene;
			_currentKeyFrame = owner;
			_currentTrigger = trigger;

			this.VisitCommand(eventName, command);
		}

		/// <summary>
		/// For an Add of a Command, the operation's Target becomes the trigger and the added
		/// property's name becomes the event name. An added ViewElement, or one assigned by a Set,
		/// is walked with its own id as the trigger. Operations marked invalid, and any other kind,
		/// are ignored.
		/// </summary>
		public void VisitOperation(Scene ownerScene, KeyFrame owner, Operation operation) {
			if (operation.IsTemplateInvalidOperation || operation.IsInvalid) {
				return;
			}

			switch (operation.OperationType) {
				case OperationType.Add:
					var add = (Add)operation;
					var command = add.Item as Command;

					if (command != null) {
						this.VisitCommand(ownerScene, owner, operation.Target, add.Property.Name, command);
					}
					else {
						var element = add.Item as ViewElement;

						if (element != null) {
							this.VisitElement(ownerScene, owner, element.Id, element);
						}
					}

					break;
				case OperationType.Set:
					var set = (Set)operation;

					var vElem = set.Value as ViewElement;

					if (vElem != null) {
						this.VisitElement(ownerScene, owner, vElem.Id, vElem);
					}

					break;
				default:
					break;
			}
		}



		/// <summary>
		/// Skips null objects, non-persistent properties, the two SharedControl instance and
		/// scene-customization properties, and anything already seen. It then routes by type in
		/// this order: collections, scenes, key frames, event-command properties, operations inside
		/// a key frame, and view elements.
		/// </summary>
		protected override void VisitDataObject(DataProperty property, DataObject obj) {
			if (obj == null ||
				(property != null && !property.IsPersistent) ||
				property == SharedControl.InstanceProperty ||
				property == SharedControl.SceneCustomizationsProperty ||
				!_seen.Add(obj))
				return;

			var collection = obj as IDataCollection;

			if (collection != null) {
				if (property == SharedControl.CustomizationsProperty) {
					base.VisitDataObject(property, obj);
				}
				else {
					base.VisitDataObject(property, obj);
				}

				return;
			}

			var scene = obj as Scene;

			if (scene != null) {
				this.VisitScene(scene);
				return;
			}

			var keyFrame = obj as KeyFrame;

			if (keyFrame != null) {
				this.VisitKeyFrame(keyFrame.Scene, keyFrame);
				return;
			}

			if (property != null && property.IsEventCommand) {
				var command = obj as Command;
				if (command != null) {
					this.VisitCommand(property, command);
				}
				return;
			}

			// Operations are only meaningful inside a key frame, so outside one they fall through
			// to the element check.
			if (_currentKeyFrame != null) {
				var operation = obj as Operation;

				if (operation != null) {
					this.VisitOperation(operation);
					return;
				}
			}

			var element = obj as ViewElement;

			if (element != null) {
				this.VisitViewElement(property, element);
				return;
			}
		}

		private void VisitScene(Scene scene) {
			foreach (var keyFrame in scene.KeyFrames) {
				this.VisitKeyFrame(scene, keyFrame);
			}
		}

		/// <summary>
		/// Saves and restores the outer scene and key frame, so that after a nested key frame the
		/// enclosing context applies again.
		/// </summary>
		private void VisitKeyFrame(Scene keyFrameScene, KeyFrame keyFrame) {
			var prevScene = _currentScene;
			var prevKeyFrame = _currentKeyFrame;

			_currentScene = keyFrameScene;
			_currentKeyFrame = keyFrame;

			foreach (var op in keyFrame.Operations) {
				this.VisitOperation(op);
			}

			_currentScene = prevScene;
			_currentKeyFrame = prevKeyFrame;
		}

		/// <summary>
		/// Commands found beneath this element are attributed to its id; the outer trigger is
		/// restored afterwards.
		/// </summary>
		private void VisitViewElement(DataProperty property, ViewElement viewElement) {
			var prevTrigger = _currentTrigger;
			_currentTrigger = viewElement.Id;

			base.VisitDataObject(property, viewElement);

			_currentTrigger = prevTrigger;
		}

		/// <summary>
		/// Only Add operations are followed here. An added Command is reported with the operation's
		/// Target as trigger, and other added objects are walked as Add.ItemProperty values. The
		/// trigger is restored afterwards, because walking the item may change it.
		/// </summary>
		private void VisitOperation(Operation operation) {
			if (operation.IsTemplateInvalidOperation || operation.IsInvalid) {
				return;
			}

			switch (operation.OperationType) {
				case OperationType.Add:
					var add = (Add)operation;

					var prevTrigger = _currentTrigger;

					var obj = add.Item as DataObject;

					if (obj != null) {
						var command = obj as Command;

						if (command != null) {
							this.VisitCommand(_currentScene, _currentKeyFrame, operation.Target, add.Property.Name, command);
						}
						else {

							this.VisitDataObject(Add.ItemProperty, obj);
						}
					}



					_currentTrigger = prevTrigger;
					break;

				default:
					break;
			}
		}

		private void VisitCommand(DataProperty prop, Command command) {
			// Reached only when IsEventCommand is true; the event name comes from the property's
			// event.
			var eventCommandProp = (DataEventCommandProperty)prop;
			this.VisitCommand(eventCommandProp.Event.Name, command);
		}

		private void VisitCommand(string eventName, Command command) {
			_currentEventName = eventName;
			// Clears any condition left by an earlier conditional command, so it does not carry
			// over to this one.
			_currentCondition = null;

			command.Visit(SceneCommandVisitor.Instance, this);
		}

		private void VisitCommandApply(CommandApply command) {
			this.OnTransitionFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.Apply, command.SceneId);
		}

		private void VisitCommandBack() {
			this.OnBackFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition);
		}

		private void VisitCommandClose() {
			this.OnCloseFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition);
		}

		private void VisitCommandOpenUrl(CommandOpenUrl command) {
			this.OnOpenUrlFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, command.Url);
		}

		private void VisitCommandNavigate(CommandNavigate command) {
			this.OnNavigateFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, command.Screen, command.State);
		}

		/// <summary>
		/// CommandNext is reported with TransitionKind.SwitchTo, the same kind as CommandSwitchTo.
		/// </summary>
		private void VisitCommandNext(CommandNext command) {
			this.OnTransitionFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.SwitchTo, command.SceneId);
		}

		private void VisitCommandSwitchTo(CommandSwitchTo command) {
			this.OnTransitionFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.SwitchTo, command.SceneId);
		}

		private void VisitCommandGoTo(CommandGoTo command) {
			this.OnTransitionFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.GoTo, command.SceneId);
		}

		private void VisitCommandRevert(CommandRevert command) {
			this.OnTransitionFound(_currentScene, _currentTrigger, _currentEventName, _currentCommand, _currentCondition, TransitionKind.Revert, command.SceneId);
		}
	}
}
