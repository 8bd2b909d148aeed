using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Builder;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Data.States;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.UX;
using Infragistics.UX.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Represents a transition from one scene to another
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public class SceneTransition
    {
        #region Constructors
        /// <summary>
        /// Every kind except Disconnected needs a root, a command, a trigger path and an event
        /// name; a disconnected transition may carry none of these, and only the source and target
        /// are required of it.
        /// </summary>
        private SceneTransition(SceneInstance source, ViewElement root, string trigger, string dataEventName,
            Command command, CommandCondition condition, TransitionKind kind, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");
            DataContract.Requires(root != null || kind == TransitionKind.Disconnected, "root != null || kind == TransitionKind.Disconnected");
            DataContract.Requires(command != null || kind == TransitionKind.Disconnected, "command != null || kind == TransitionKind.Disconnected");
            DataContract.Requires(!string.IsNullOrEmpty(trigger) || kind == TransitionKind.Disconnected, "!string.IsNullOrEmpty(trigger) || kind == TransitionKind.Disconnected");
            DataContract.Requires(!string.IsNullOrEmpty(dataEventName) || kind == TransitionKind.Disconnected, "!string.IsNullOrEmpty(dataEventName) || kind == TransitionKind.Disconnected");

            this._source = source;
            this._root = root;
            this._trigger = trigger;
            this._dataEventName = dataEventName;
            this._condition = condition;
            this._kind = kind;
            this._target = target;
            this._command = command;

            // A disconnected transition has no trigger to look up and no command to find a
            // keyframe owner for, so both lookups are skipped and the fields stay null.
            if (kind != TransitionKind.Disconnected)
            {
                // The lookup passes false, so it can come back null; TriggerObject retries it
                // later instead of caching the null.
                this._triggerObject = this._source.Graph.GetViewElement(this._trigger, false);
                // The keyframe owner is resolved once here and never refreshed, even when Trigger
                // is reassigned later.
                this._sourceKeyFrame = source.Graph.GetOwner(this._command, true);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the default name of any target disconnected state
        /// </summary>
        public string DefaultTargetStateName
        {
            // A disconnected target takes the fixed resource name, and every other kind takes the
            // past-tense phrase built from the trigger's label, for example a phrase naming the
            // button that was clicked.
            get
            {
                return this.IsDisconnected ? SR.DisconnectedStateDefaultName : this.InteractionPastFormOnTrigger;
            }
        }

        /// <summary>
        /// Gets whether this is an owner transition ie. from a child state to its parent scene. This may happen when the child state 
        /// contains a nested scene that transitions back to the parent via a "data transition" operation.
        /// </summary>
        public bool IsOwnerTransition { get { return Object.ReferenceEquals(this.Source, this.Target.Parent); } }

        /// <summary>
        /// Get whether this executes a transition to a scene
        /// </summary>
        public bool IsToScene { get { return this.IsNext || this.IsApply || this.IsSwitchTo || this.IsRevert; } }

        /// <summary>
        /// Get whether this executes a transition in a forward direction
        /// </summary>
        public bool IsForward { get { return this.IsNext || this.IsApply || this.IsSwitchTo; } }

        /// <summary>
        /// Gets whether this is a 'go to next state' transition
        /// </summary>
        public bool IsNext { get { return this._kind == TransitionKind.Next; } }

        /// <summary>
        /// Gets whether this is an 'apply' transition
        /// </summary>
        public bool IsApply { get { return this._kind == TransitionKind.Apply; } }

        /// <summary>
        /// Gets whether this is a 'switch to' transition
        /// </summary>
        public bool IsSwitchTo { get { return this._kind == TransitionKind.SwitchTo; } }

        /// <summary>
        /// Gets whether this is a 'revert' transition
        /// </summary>
        public bool IsRevert { get { return this._kind == TransitionKind.Revert; } }

        /// <summary>
        /// Gets whether this is an explicit 'go to' transition
        /// </summary>
        public bool IsGoTo { get { return this._kind == TransitionKind.GoTo; } }

        /// <summary>
        /// Gets whether this is a disconnected transition
        /// </summary>
        public bool IsDisconnected { get { return this._kind == TransitionKind.Disconnected; } }

        /// <summary>
        /// Gets whether this is a navigation transition
        /// </summary>
        public bool IsNavigation { get { return this._kind == TransitionKind.Navigate; } }

        /// <summary>
        /// Gets whether this is a navigate to URL transition
        /// </summary>
        public bool IsOpenUrl { get { return this._kind == TransitionKind.Url; } }

        /// <summary>
        /// Gets whether this is a navigate back transition
        /// </summary>
        public bool IsBack { get { return this._kind == TransitionKind.Back; } }

        /// <summary>
        /// Gets whether this is a close navigation transition
        /// </summary>
        public bool IsClose { get { return this._kind == TransitionKind.Close; } }

        /// <summary>
        /// Gets the type of action this transition is for
        /// </summary>
        public TransitionKind Kind { get { return this._kind; } }

        /// <summary>
        /// Gets the source scene instance for this transition
        /// </summary>
        public SceneInstance Source { get { return this._source; } }

        /// <summary>
        /// Gets the source scene for this transition
        /// </summary>
        public Scene SourceScene { get { return this._source.Scene; } }
        
        /// <summary>
        /// Gets the source keyframe for this transition.
        /// </summary>
        public KeyFrame SourceKeyFrame { get { return this._sourceKeyFrame; } }

        /// <summary>
        /// Gets the source root for this transition. For a typical transition this will be the mutating scene object 
        /// that the owner scene contains. For a local source transition this will be the triggering scene object.
        /// </summary>
        public ViewElement Root { get { return this._root; } }

        /// <summary>
        /// Gets the trigger view element for the transition (ie. the view element that if manipulated triggers this transition)
        /// </summary>
        public string Trigger
        {
            get { return this._trigger; }
            // Changing the trigger path makes the cached trigger element stale, so it is looked up
            // again here; disconnected transitions keep null.
            internal set
            {
                this._trigger = value;
                this._triggerObject = this.Kind != TransitionKind.Disconnected ? this._source.Graph.GetViewElement(this._trigger, false) : null;
            }
        }

        /// <summary>
        /// Gets the object that triggers this transition (if any)
        /// </summary>
        public ViewElement TriggerObject
        {
            // Lazily resolves and caches the trigger element; a failed lookup is not cached, so a
            // later call tries again.
            get
            {
                if (this.IsDisconnected)
                    return null;

                if (this._triggerObject != null)
                    return this._triggerObject;

                return this._triggerObject = this._source.Graph.GetViewElement(this._trigger, false);
            }
        }

        /// <summary>
        /// Gets the name of the event on the triggering object that triggers this transition
        /// </summary>
        public string EventName { get { return this._dataEventName; } }
        
        /// <summary>
        /// Gets any auto revert event (may be NULL)
        /// </summary>
        public DataEvent AutoRevertEvent 
        { 
            get 
            { 
                // Without a command there is nothing to read an auto revert from, so this gives
                // null; note that TriggerObject may itself be null here.
                return this.Command != null ? Commands.GetAutoRevertEvent(this.TriggerObject, this.Command) : null; 
            } 
        }
        
        /// <summary>
        /// Gets any auto revert duration (will be -1 if no duration is set)
        /// </summary>
        public int AutoRevertDuration 
        { 
            get 
            { 
                // Gives -1 when there is no command, matching the "no duration" value described
                // above.
                return this.Command != null ? Commands.GetAutoRevertDuration(this.Command) : -1; 
            } 
        }

        /// <summary>
        /// Gets a reader-friendly string for the trigger/event action of this transition
        /// </summary>
        public string InteractionPresentForm { get { return this.IsDisconnected || this.DataEvent == null ? string.Empty : this.DataEvent.GetPresentForm(this.CurrentDevice, this.SourceScene.Title); } }

        /// <summary>
        /// Gets a reader friendly string for the trigger/event action (including trigger object name) of this transition
        /// </summary>
        public string InteractionPresentFormOnTrigger { get { return this.IsDisconnected || this.DataEvent == null ? string.Empty : this.DataEvent.GetPresentFormOnTrigger(this.CurrentDevice, this.SourceScene.Title, ViewElementModel.ControlLabel.Get(this.TriggerObject)); } }

        /// <summary>
        /// Gets a past tense verb representing the trigger/event action of this transition.
        /// </summary>
        public string InteractionPastForm { get { return this.IsDisconnected || this.DataEvent == null ? string.Empty : this.DataEvent.GetPastForm(this.CurrentDevice, this.SourceScene.Title); } }

        /// <summary>
        /// Gets a past-tense verb representing the trigger/event action including trigger object name) of this transition
        /// </summary>
        public string InteractionPastFormOnTrigger { get { return this.IsDisconnected || this.DataEvent == null ? string.Empty : this.DataEvent.GetPastFormOnTrigger(this.CurrentDevice, this.SourceScene.Title, ViewElementModel.ControlLabel.Get(this.TriggerObject)); } }

        /// <summary>
        /// Gets the event that we are transitioning on
        /// </summary>
        public Infragistics.Models.Data.DataEvent DataEvent
        {
            get
            {
                // The event is looked up on the trigger element's data type by name, so it is null
                // whenever the trigger element cannot be resolved.
                return this.TriggerObject != null ? this.TriggerObject.GetDataType().GetEvent(this.EventName, true, false) : null;
            }
        }

        /// <summary>
        /// Gets the scene instance for the destination scene
        /// </summary>  
        public SceneInstance Target { get { return this._target; } }

        /// <summary>
        /// Gets the new scene for this transition
        /// </summary>
        public Scene TargetScene { get { return this._target.Scene; } }
       
        /// <summary>
        /// Gets the opertions to apply to the destination scene
        /// </summary>
        public IEnumerable<Operation> Operations 
        { 
            get 
            { 
                return this._target.Scene.Operations; 
            } 
        }

        /// <summary>
        /// Gets the command that's contained by this transition
        /// </summary>
        public Command Command { get { return this._command; } }

        /// <summary>
        /// Gets the condition applied to this transition
        /// </summary>
        public CommandCondition Condition { get { return this._condition; } }

        private Device CurrentDevice
        {
            // Device used to phrase the interaction text; it comes from the source scene's owner
            // view, not from the target.
            get { return this._source.Scene.OwnerView.CurrentDevice; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a normal scene transition
        /// </summary>
        public static SceneTransition CreateNextTransition(SceneInstance source, ViewElement root, string trigger, string dataEventName,
        Command command, CommandCondition condition, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(root, "root");
            DataContract.NotNullOrEmpty(trigger, "trigger");
            DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
            DataContract.NotNull(target, "target");

            // The command is not checked here, although the constructor still requires it for this
            // kind.
            return new SceneTransition(source, root, trigger, dataEventName, command, condition, TransitionKind.Next, target);
        }

        /// <summary>
        /// Creates a re-apply scene transition
        /// </summary>
        /// <param name="source">The source scene</param>
        /// <param name="root">The root object for the transition (ie. the object that was manipulated)</param>
        /// <param name="trigger">The trigger (expressed as a ReadRoot based relative path)</param>
        /// <param name="dataEventName">The name of the data event on the trigger that initiate this transition</param>
        /// <param name="command">The command contained by the action</param>
        /// <param name="target">The target scene</param>
        /// <returns>The scene transition</returns>
        public static SceneTransition CreateApplyTransition(SceneInstance source, ViewElement root, string trigger, string dataEventName,
        Command command, CommandCondition condition, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(root, "root");
            DataContract.NotNullOrEmpty(trigger, "trigger");
            DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
            DataContract.NotNull(target, "target");
            // An apply transition must target an applied scene that is based on another scene.
            DataContract.Requires(target.BasedOn != null, "target.BasedOn != null");
            DataContract.Requires(target.IsAppliedScene, "target.IsAppliedScene");

            return new SceneTransition(source, root, trigger, dataEventName, command, condition, TransitionKind.Apply, target);
        }

        /// <summary>
        /// Creates a "switch-to" transition to a scene
        /// </summary>
        /// <param name="source">The source scene</param>
        /// <param name="root">The root object for the transition (ie. the object that was manipulated)</param>
        /// <param name="trigger">The trigger (expressed as a ReadRoot based relative path)</param>
        /// <param name="dataEventName">The name of the data event on the trigger that initiate this transition</param>
        /// <param name="command">The command contained by the action</param>
        /// <param name="target">The target scene</param>
        /// <returns>The scene transition</returns>
        public static SceneTransition CreateSwitchToTransition(SceneInstance source, ViewElement root, string trigger, string dataEventName,
        Command command, CommandCondition condition, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(root, "root");
            DataContract.NotNullOrEmpty(trigger, "trigger");
            DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
            DataContract.NotNull(target, "target");

            return new SceneTransition(source, root, trigger, dataEventName, command, condition, TransitionKind.SwitchTo, target);
        }

        /// <summary>
        /// Creates a "go to" transition to a scene
        /// </summary>
        /// <param name="source">The source scene</param>
        /// <param name="root">The root object for the transition (ie. the object that was manipulated)</param>
        /// <param name="trigger">The trigger (expressed as a ReadRoot based relative path)</param>
        /// <param name="dataEventName">The name of the data event on the trigger that initiate this transition</param>
        /// <param name="command">The command contained by the action</param>
        /// <param name="target">The target scene</param>
        /// <returns>The scene transition</returns>
        public static SceneTransition CreateGoToTransition(SceneInstance source, ViewElement root, string trigger, string dataEventName,
        Command command, CommandCondition condition, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(root, "root");
            DataContract.NotNullOrEmpty(trigger, "trigger");
            DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
            DataContract.NotNull(command, "command");
            DataContract.NotNull(target, "target");

            return new SceneTransition(source, root, trigger, dataEventName, command, condition, TransitionKind.GoTo, target);
        }

        /// <summary>
        /// Creates a "disconnected" transition to a scene to denote that there's no trigger and the scene is not reachable.
        /// </summary>
        /// <param name="source">The source scene.</param>
        /// <param name="target">The target scene.</param>
        /// <returns>The scene transition</returns>
        public static SceneTransition CreateDisconnectedTransition(SceneInstance source, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(target, "target");

            // Empty strings and nulls stand in for the trigger data, which the constructor allows
            // only for this kind.
            return new SceneTransition(source, null, string.Empty, string.Empty, null, null, TransitionKind.Disconnected, target);
        }

        /// <summary>
        /// Creates a "revert" transition on a scene
        /// </summary>
        /// <param name="source">The source scene</param>
        /// <param name="root">The root object for the transition (ie. the object that was manipulated)</param>
        /// <param name="trigger">The trigger (expressed as a ReadRoot based relative path)</param>
        /// <param name="dataEventName">The name of the data event on the trigger that initiate this transition</param>
        /// <param name="command">The command contained by the action</param>
        /// <param name="target">The target scene</param>
        /// <returns>The scene transition</returns>
        public static SceneTransition CreateRevertTransition(SceneInstance source, ViewElement root, string trigger, string dataEventName,
        Command command, CommandCondition condition, SceneInstance target)
        {
            DataContract.NotNull(source, "source");
            DataContract.NotNull(root, "root");
            DataContract.NotNullOrEmpty(trigger, "trigger");
            DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
            DataContract.NotNull(command, "command");
            DataContract.NotNull(target, "target");

            return new SceneTransition(source, root, trigger, dataEventName, command, condition, TransitionKind.Revert, target);
        }

        /// <summary>
        /// Creates a scene transition for an application level action
        /// </summary>
        /// <param name="source">The source scene.</param>
        /// <param name="root">The root object for the transition (ie. the object that was manipulated).</param>
        /// <param name="trigger">The trigger (expressed as a ReadRoot based relative path)</param>
        /// <param name="dataEventName">The name of the data event on the trigger that initiate this transition</param>
        /// <param name="command">The command contained by the action</param>
        /// <param name="kind">The kind of action</param>
        /// <param name="target">The target scene</param>
        /// <returns>The scene transition</returns>
        public static SceneTransition CreateTransitionAction(SceneInstance source, ViewElement root, string trigger, string dataEventName,
        Command command, CommandCondition condition, TransitionKind kind, SceneInstance target)
        {
            // The caller chooses the kind; passing Disconnected still requires a root, trigger and
            // event name here.
            DataContract.NotNull(source, "source");
            DataContract.NotNull(root, "root");
            DataContract.NotNullOrEmpty(trigger, "trigger");
            DataContract.NotNullOrEmpty(dataEventName, "dataEventName");
            DataContract.NotNull(target, "target");

            return new SceneTransition(source, root, trigger, dataEventName, command, condition, kind, target);
        }

        /// <summary>
        /// Resolves the trigger view element given a supplied bind scope (ie. a readoot)
        /// </summary>
        /// <param name="bindScope">The bind scope</param>
        /// <param name="throwIfNotFound">If true, raises an exception if the source for the trigger could not be found.</param>
        /// <returns>The trigger view element (may be <see langword="null"/>)</returns>
        public ViewElement ResolveTrigger(Data.IBindScope bindScope, bool throwIfNotFound = true)
        {
            // The root is mapped into the given bind scope first, because the trigger path is
            // relative to the scope that owns that root.
            var obj = bindScope.ToSceneObject<ViewElement>(this.Root, (ISceneInstance)null, throwIfNotFound);
            if (obj == null)
                return null;

            Data.IBindScope resolveScope;
            // An element that is itself a scope root resolves the path against its own scope; any
            // other element uses the scope of its enclosing root.
            var scopeRoot = obj as IBindScopeRoot;
            if (scopeRoot != null)
                resolveScope = scopeRoot.BindScope;
            else
                resolveScope = obj.BindScopeRoot.BindScope;

            return (ViewElement)resolveScope.Resolve(this.Trigger, true, throwIfNotFound);
        }

        /// <summary>
        /// Gets whether this transition matches the specified condition
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns>Whether this transition matches the specified condition.</returns>
        public bool MatchesCondition(CommandCondition condition)
        {
            // Two null conditions match through the reference check; a null condition on this
            // transition never matches a non-null one.
            return Object.ReferenceEquals(condition, this._condition) || (this._condition != null && this._condition.Matches(condition));
        }

        /// <summary>
        /// Gests whether this transition matches a specific command.
        /// </summary>
        /// <param name="command">The command to check.</param>
        /// <returns>Whether this transition matches a specific command.</returns>
        public bool MatchesCommand(Command command)
        {
            // Same rule as MatchesCondition: both null counts as a match, and only a non-null
            // command of this transition can match by value.
            return Object.ReferenceEquals(command, this._command) || (this._command != null && this._command.Matches(command));
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets the string representation of this scene transition.
        /// </summary>
        /// <returns>The string representation of this scene transition</returns>
        public override string ToString()
        {
            if (this.IsDisconnected)
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Disconnected Transtition from {0} to {1}", this._source.Scene, this._target.Scene);

            string returnVal = string.Empty;
            // Format is "Kind Transition: From scene on trigger.event", optionally "(when
            // condition)", then "To target".
            returnVal += this.Kind + " Transition: From " + this._source.Scene + " on " + this._trigger + "." + this._dataEventName;

            if (this._condition != null)
            {
                returnVal += " (when " + this._condition + ")";
            }

            returnVal += " To " + this._target.Scene;

            return returnVal;
        }
        #endregion
        
        #region Private/Internal Fields

        private readonly SceneInstance _source;
        private readonly KeyFrame _sourceKeyFrame;
        private readonly ViewElement _root;
        private readonly string _dataEventName;
        private readonly CommandCondition _condition;
        private readonly SceneInstance _target;
        private readonly TransitionKind _kind;
        private readonly Command _command;

        private ViewElement _triggerObject;
        private string _trigger;
        #endregion
    }
}
