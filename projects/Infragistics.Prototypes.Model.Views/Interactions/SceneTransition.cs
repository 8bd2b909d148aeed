/*
 * Models one edge of a scene graph: a move from a source scene instance to a target, fired by a
 * named trigger element's data event and carrying a command and an optional condition, or a
 * disconnected edge that has neither. Static factories check arguments per kind and call the
 * validating constructor, which resolves the trigger element and the owning key frame from the
 * source graph. Screen-part navigations come from a separate factory that lifts a transition found
 * in a screen part's child graph into the outer graph. Kind flags, display text built from the
 * trigger's data event, and matching by content let callers describe and compare edges.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class SceneTransition
	{
		private readonly SceneInstance _source;
		private readonly KeyFrame _sourceKeyFrame;
		private readonly string _dataEventName;
		private readonly Data.Commands.CommandCondition _condition;
		private readonly SceneInstance _target;
		private readonly TransitionKind _kind;
		private readonly Command _command;
		/// <summary>
		/// Element resolved from _trigger in the source graph; it stays null while no element of
		/// that name can be found, and TriggerObject retries the lookup on demand.
		/// </summary>
		private ViewElement _triggerObject;
		/// <summary>
		/// Not readonly because the internal Trigger setter can rename the trigger after
		/// construction.
		/// </summary>
		private string _trigger;

		/// <summary>
		/// Unchecked constructor used only by CreateScreenPartNavigation, which supplies the key
		/// frame and trigger element itself because the element lives in a screen part's child
		/// graph and cannot be looked up in the source graph.
		/// </summary>
		private SceneTransition(SceneInstance source, KeyFrame sourceKeyFrame, ViewElement triggerObject, string trigger, string dataEventName, Command command, Data.Commands.CommandCondition condition, TransitionKind kind, SceneInstance target)
		{
			_source = source;
			_trigger = trigger;
			_dataEventName = dataEventName;
			_condition = condition;
			_kind = kind;
			_target = target;
			_command = command;
			_triggerObject = triggerObject;
			_sourceKeyFrame = sourceKeyFrame;
		}
		/// <summary>
		/// Every kind except Disconnected needs a command, a trigger and an event name; this holds
		/// even for factories that do not check the command themselves.
		/// </summary>
		private SceneTransition(SceneInstance source, string trigger, string dataEventName, Command command, Data.Commands.CommandCondition condition, TransitionKind kind, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNull(target, "target");
			DataContract.Requires(command != null || kind == TransitionKind.Disconnected, "command != null || kind == TransitionKind.Disconnected");
			DataContract.Requires(!String.IsNullOrEmpty(trigger) || kind == TransitionKind.Disconnected, "!string.IsNullOrEmpty(trigger) || kind == TransitionKind.Disconnected");
			DataContract.Requires(!String.IsNullOrEmpty(dataEventName) || kind == TransitionKind.Disconnected, "!string.IsNullOrEmpty(dataEventName) || kind == TransitionKind.Disconnected");

			_source = source;
			_trigger = trigger;
			_dataEventName = dataEventName;
			_condition = condition;
			_kind = kind;
			_target = target;
			_command = command;

			if (kind != TransitionKind.Disconnected)
			{
				// The lookup does not throw; a missing element leaves _triggerObject null for
				// TriggerObject to retry later.
				_triggerObject = _source.Graph.GetViewElement(_trigger, false);
				// The source key frame is the key frame in the source graph that owns the command.
				_sourceKeyFrame = _source.Graph.GetOwner(_command, true);
			}
			else
			{
				// Disconnected edges have no command to locate, so they are anchored at the target
				// scene's first key frame; that scene must have at least one key frame.
				_sourceKeyFrame = _target.Scene.KeyFrames[0];
			}
		}
		/// <summary>
		/// A new target state is named after the past-tense description of the interaction on its
		/// trigger, or a fixed default for disconnected edges.
		/// </summary>
		public String DefaultTargetStateName
		{
			get 
			{
				if (!this.IsDisconnected)
				{
					return InteractionPastFormOnTrigger;
				}
				else
				{
					return SREditors.DisconnectedStateDefaultName;
				}

			}
		}

		/// <summary>
		/// True when the target instance is a direct child of the source instance.
		/// </summary>
		public Boolean IsOwnerTransition
		{
			get { return Source == Target.Parent; }
		}
		/// <summary>
		/// Apply, SwitchTo and Revert count as scene-to-scene; every other kind returns false.
		/// </summary>
		public Boolean IsToScene
		{
			get { return IsSwitchTo || IsApply || IsRevert; }
		}
		/// <summary>
		/// Like IsToScene but without Revert.
		/// </summary>
		public Boolean IsForward
		{
			get { return IsSwitchTo || IsApply; }
		}
		/// <summary>
		/// A switch into a direct child of the source.
		/// </summary>
		public Boolean IsNext
		{
			get { return IsSwitchTo && IsOwnerTransition; }
		}
		public Boolean IsApply
		{
			get { return _kind == TransitionKind.Apply; }
		}
		public Boolean IsSwitchTo
		{
			get { return _kind == TransitionKind.SwitchTo; }
		}
		public Boolean IsRevert
		{
			get { return _kind == TransitionKind.Revert; }
		}
		public Boolean IsGoTo
		{
			get { return _kind == TransitionKind.GoTo; }
		}
		public Boolean IsDisconnected
		{
			get { return _kind == TransitionKind.Disconnected; }
		}
		public Boolean IsNavigation
		{
			// Both plain and screen-part navigation count, so IsScreenPartNavigation implies
			// IsNavigation.
			get { return _kind == TransitionKind.Navigate || _kind == TransitionKind.ScreenPartNavigate; }
		}
		public Boolean IsScreenPartNavigation
		{
			get { return _kind == TransitionKind.ScreenPartNavigate; }
		}
		public Boolean IsOpenUrl
		{
			get { return _kind == TransitionKind.Url; }
		}
		public Boolean IsBack
		{
			get { return _kind == TransitionKind.Back; }
		}
		public Boolean IsClose
		{
			get { return _kind == TransitionKind.Close; }
		}
		public TransitionKind Kind
		{
			get { return _kind; }
		}

        public SceneInstance Source 
        { 
            get { return _source; } 
        }
		
		public Scene SourceScene
		{
			get { return _source == null ? null : _source.Scene; }
		}

		public KeyFrame SourceKeyFrame
        {
            get { return _sourceKeyFrame; }
        }

		public string Trigger
		{
			get { return _trigger; }
			// Renaming the trigger re-resolves the element at once; disconnected edges have no
			// trigger to rename.
			internal set 
			{ 
				DataContract.Requires(Kind != TransitionKind.Disconnected, "Kind != TransitionKind.Disconnected");
				_trigger = value;
				_triggerObject = _source.Graph.GetViewElement(_trigger, false);
			}
		}

		public ViewElement TriggerObject
		{
			get 
			{
				if (IsDisconnected)
				{
					return null;
				}
				
				// Caches the element once found; while the lookup keeps returning null, each read
				// tries again.
				return _triggerObject ?? (_triggerObject = _source.Graph.GetViewElement(_trigger, false)); 
			}
		}

		/// <summary>
		/// The source root of the transition: the control of the bind scope its trigger is named in (the view, or
		/// the shared control that holds the trigger). Disconnected edges have none; a trigger that cannot be
		/// found yet counts as named in the source graph's view.
		/// </summary>
		public ViewElement Root
		{
			get
			{
				if (IsDisconnected)
				{
					return null;
				}

				var trigger = TriggerObject;
				var scopeRoot = trigger != null ? trigger.BindScopeRoot : null;
				return scopeRoot != null ? scopeRoot.Control : _source.Graph.View;
			}
		}

		public String EventName
		{
			get { return _dataEventName; }
		}

		/// <summary>
		/// Null when there is no command, which is always the case for disconnected edges.
		/// </summary>
		public DataEvent AutoRevertEvent
		{
			get
			{
				if (Command == null)
				{
					return null;
				}

				return Commands.GetAutoRevertEvent(TriggerObject, Command);
			}
		}

		/// <summary>
		/// -1 stands for no command; otherwise the duration comes from the command.
		/// </summary>
		public int AutoRevertDuration
		{
			get
			{
				if (Command == null)
				{
					return -1;
				}
				return Commands.GetAutoRevertDuration(Command);
			}
		}

		/// <summary>
		/// The four interaction texts are empty for disconnected edges or when the trigger's event
		/// cannot be resolved; otherwise they are phrased for the source view's current device with
		/// the source scene's title, and the OnTrigger forms also take the trigger control's label.
		/// </summary>
		public String InteractionPresentForm
		{
			get 
			{ 
				return IsDisconnected || DataEvent == null ? string.Empty : DataEvent.GetPresentForm(CurrentDevice, SourceScene.Title);
			}
		}
		public String InteractionPresentFormOnTrigger
		{
			get { return IsDisconnected || DataEvent == null ? String.Empty : DataEvent.GetPresentFormOnTrigger(CurrentDevice, SourceScene.Title, ViewElementModel.ControlLabel.Get(TriggerObject)); }
		}
		public String InteractionPastForm
		{
			get 
			{ 
				return IsDisconnected || DataEvent == null ? string.Empty : DataEvent.GetPastForm(CurrentDevice, SourceScene.Title) ;
			}
		}
		public String InteractionPastFormOnTrigger
		{
			get 
			{ 
				return IsDisconnected || DataEvent == null ? string.Empty : DataEvent.GetPastFormOnTrigger(CurrentDevice, SourceScene.Title, ViewElementModel.ControlLabel.Get(TriggerObject));
			}
		}

        /// <summary>
        /// Returns the same field as EventName.
        /// </summary>
        public String DataEventName
        {
            get { return _dataEventName; }
        }

		/// <summary>
		/// Looks up the event named EventName on the trigger element's data type; null while the
		/// trigger element cannot be found.
		/// </summary>
		public DataEvent DataEvent
		{
			get 
			{ 
				if (TriggerObject == null)
				{
					return null;
				}
				return TriggerObject.GetDataType().GetEvent(EventName, true, false);
			}
		}
		
		public SceneInstance Target
		{
			get { return _target; }
		}

		public Scene TargetScene
		{
			get { return _target == null ? null : _target.Scene; }
		}

		/// <summary>
		/// Operations of the target scene, independent of the source.
		/// </summary>
		public IEnumerable<Operation> Operations
		{
			get { return _target.Scene.Operations; }
		}

		public Command Command
		{
			get { return _command; }
		}

        public Data.Commands.CommandCondition Condition
        {
            get { return _condition; }
        }
		
        private Device CurrentDevice
        {
            // Device selected on the view that owns the source scene.
            get { return this._source.Scene.OwnerView.CurrentDevice; }
        }

		/// <summary>
		/// Apply targets must be applied scenes based on another scene.
		/// </summary>
		public static SceneTransition CreateApplyTransition(SceneInstance source, String trigger, String dataEventName, Command command, Data.Commands.CommandCondition condition, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(target, "target");
			DataContract.Requires(target.BasedOn != null, "target.BasedOn != null");
			DataContract.Requires(target.IsAppliedScene, "target.IsAppliedScene");
			
			return new SceneTransition(source, trigger, dataEventName, command, condition, TransitionKind.Apply, target);
		}
		public static SceneTransition CreateSwitchToTransition(SceneInstance source, String trigger, String dataEventName, Command command, Data.Commands.CommandCondition condition, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(target, "target");

			// The command is not checked here, but the constructor still rejects a null command
			// for this kind.
			return new SceneTransition(source, trigger, dataEventName, command, condition, TransitionKind.SwitchTo, target);
		}
		public static SceneTransition CreateGoToTransition(SceneInstance source, String trigger, String dataEventName, Command command, Data.Commands.CommandCondition condition, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(command, "command");
			DataContract.NotNull(target, "target");

			return new SceneTransition(source, trigger, dataEventName, command, condition, TransitionKind.GoTo, target);
		}
		public static SceneTransition CreateDisconnectedTransition(SceneInstance source, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNull(target, "target");

			// Empty strings and a null command and condition are accepted by the constructor only
			// because the kind is Disconnected.
			return new SceneTransition(source, String.Empty, String.Empty, null, null, TransitionKind.Disconnected, target);
		}
		public static SceneTransition CreateRevertTransition(SceneInstance source, String trigger, String dataEventName, Command command, Data.Commands.CommandCondition condition, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(command, "command");
			DataContract.NotNull(target, "target");

			return new SceneTransition(source, trigger, dataEventName, command, condition, TransitionKind.Revert, target);
		}

		/// <summary>
		/// Builds a transition of a caller-given kind with the same argument checks as the SwitchTo
		/// factory.
		/// </summary>
		public static SceneTransition CreateTransitionAction(SceneInstance source, String trigger, String dataEventName, Command command, Data.Commands.CommandCondition condition, TransitionKind kind, SceneInstance target)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNullOrEmpty(trigger, "trigger");
			DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
			DataContract.NotNull(target, "target");

			return new SceneTransition(source, trigger, dataEventName, command, condition, kind, target);
		}
		
		/// <summary>
		/// Lifts a navigation transition found in a screen part's child graph into the outer graph:
		/// the trigger is resolved in the child graph, the source key frame is the key frame owning
		/// the instance, and the target becomes a ScreenPartNavigateTarget for the same screen and
		/// scene plus the instance's template reference. Returns null when the child graph or the
		/// trigger element is missing.
		/// </summary>
		public static SceneTransition CreateScreenPartNavigation(SceneGraph graph, ScreenPartInstance instance, SceneInstance source, SceneTransition screenPartTransition)
		{
			DataContract.NotNull(source, "source");
			DataContract.NotNull(screenPartTransition, "screenPartTransition");

			// Blocks until the child graph is available.
			SceneGraph childGraph = graph.GetChildGraph(instance).WaitAndGet();
			
			if (childGraph != null)
            {
                ViewElement element = childGraph.GetViewElement(screenPartTransition.Trigger, throwIfNotFound: false);
                if (element != null)
                {
                    // The child transition's target must be a NavigateTarget, or this cast throws
                    // InvalidCastException.
                    NavigateTarget target = (NavigateTarget)screenPartTransition.Target;
                    KeyFrame owner = graph.GetOwner(instance, true);
                    // The new target is built on the source's graph, not the child graph, and
                    // carries a fresh navigate command to the same screen and scene.
                    var keyFrameResult = new SceneTransition(source, owner, element, screenPartTransition.Trigger, screenPartTransition._dataEventName, screenPartTransition.Command, screenPartTransition.Condition, TransitionKind.ScreenPartNavigate, new ScreenPartNavigateTarget(source.Graph, new Data.Commands.CommandNavigate(target.Screen, target.ScreenScene), instance.TemplateReference));
                    return keyFrameResult;
                }
            }
			return null;
		}
		
		/// <summary>
		/// Two edges match when kind, source key frame, trigger, event name, command and condition
		/// agree; the target is not compared.
		/// </summary>
		public Boolean Matches(SceneTransition transition)
		{
			var allEqual = transition.Kind == Kind && transition.SourceKeyFrame == SourceKeyFrame && transition.Trigger == Trigger && transition.DataEventName == DataEventName && transition.MatchesCommand(Command) && transition.MatchesCondition(Condition);
			return allEqual;
		}
		public Boolean MatchesCondition(Data.Commands.CommandCondition condition)
		{
            // Same reference, including both null, matches; otherwise this condition's own Matches
            // decides, so a null condition matches only null.
            if (Condition == condition) return true;
            return Condition!=null && Condition.Matches( condition);
		}
		public Boolean MatchesCommand(Command command)
		{
            // Same rule as MatchesCondition: identical references match, otherwise this command's
            // Matches decides.
            if (Command == command) return true;
            return Command!=null && Command.Matches(command);
		}
		
		public override String ToString()
		{
			if (IsDisconnected)
			{
				return String.Format(CultureInfo.InvariantCulture, "Disconnected Transition from {0} to {1}", _source.Scene, _target.Scene);
			}

			var result = String.Empty;
			// Example: a SwitchTo edge on trigger Button1, event Click, with a condition reads
			// "SwitchTo Transition: From <source scene> on Button1.Click (when <condition>) To
			// <target scene>".
			result = result + Kind + " Transition: From " + _source.Scene + " on " + _trigger + "." + _dataEventName;

			if (_condition != null)
			{
				result = result + " (when " + _condition + ")";
			}

			result = result + " To " + _target.Scene;

			return result;
		}
	}
}
