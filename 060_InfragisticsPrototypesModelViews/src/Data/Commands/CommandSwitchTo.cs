using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Provides an interaction command that switches to another scene.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandSwitchTo
        : Command
        , IWithAutoRevertCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandSwitchTo"/> class.
        /// </summary>
        /// <param name="sceneId">The identifier of the scene to switch to.</param>
        public CommandSwitchTo(string sceneId)
            : this()
        {
            this.SceneId = sceneId;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandSwitchTo"/> class.
        /// </summary>
        /// <param name="sceneId">The identifier of the scene to switch to.</param>
        /// <param name="autoRevertEvent">The event used to automatically revert to the previous scene.</param>
        /// <param name="autoRevertDuration">The duration of the revert animation.</param>
        public CommandSwitchTo(string sceneId, DataEvent autoRevertEvent, int autoRevertDuration)
            : this(sceneId)
        {
            this.AutoRevertEvent = autoRevertEvent?.CommandProperty;
            this.AutoRevertDuration = autoRevertDuration;
        }
        #endregion Constructors
        #region Base class overrides
        #region Public methods
        /// <inheritdoc/>
        public override string ToString()
        {
            return "Switch to " + this.SceneId + "(" + this.Id + ")";
        }
        /// <inheritdoc/>
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }
        /// <inheritdoc/>
        public override bool Execute(CommandExecuteContext context)
        {
            ViewElement control = (ViewElement)context.Source;
            ISceneInstance sceneInstanceForControl = ControlMap.GetOwnerScene(this, false);
            ISceneInstance scene = SceneManager.SwitchTo(this.SceneId, control.OwnerView, this);
            if (sceneInstanceForControl != null
                && this.AutoRevertEvent != null
                && control.OwnerView != null)
            {
                if (scene.Parent != null && sceneInstanceForControl.Id == scene.Parent.Id)
                {
                    if (this.ParentElement != null)
                    {
                        AppliedAddRevertHandler.Apply(scene, context, this.AutoRevertEvent.Event, new RevertNextCommand(scene.Id, this.AutoRevertDuration));
                    }
                }
                else if (sceneInstanceForControl.Id != this.SceneId)
                {
                    AppliedAddRevertHandler.Apply(scene, context, this.AutoRevertEvent.Event, new RevertSwitchToCommand(sceneInstanceForControl, scene, this.AutoRevertDuration));
                }
            }
            return true;
        }
        /// <inheritdoc/>
        public override bool Matches(Command command)
        {
            return command is CommandSwitchTo typed
                && typed.SceneId == this.SceneId
                && typed.AutoRevertEvent == this.AutoRevertEvent
                && typed.AutoRevertDuration == this.AutoRevertDuration;
        }
        #endregion Public methods
        #endregion Base class overrides
        #region Private/internal types
        /// <summary>
        /// Provides a command that reverts the scene that was switched to.
        /// </summary>
        private class RevertNextCommand
            : CommandRevert
            , IAutoRevertCommand
        {
            public RevertNextCommand(string id, int autoRevertDuration)
                : base(id, autoRevertDuration)
            {
            }
        }
        /// <summary>
        /// Provides a command that reverts to the previous scene and switches back to the target scene.
        /// </summary>
        private class RevertSwitchToCommand
            : CommandRevert
            , IAutoRevertCommand
        {
            readonly ISceneInstance _parentScene;
            readonly ISceneInstance _targetScene;
            readonly int _autoRevertDuration;
            public RevertSwitchToCommand(ISceneInstance parentScene, ISceneInstance targetScene, int autoRevertDuration)
            {
                this._parentScene = parentScene;
                this._targetScene = targetScene;
                this._autoRevertDuration = autoRevertDuration;
            }
            public override bool Execute(CommandExecuteContext context)
            {
                ViewElement control = (ViewElement)context.Source;
                Command controlCommand = context.Command;
                SceneManager.Revert(
                    this._targetScene.Id,
                    control,
                    controlCommand,
                    this._autoRevertDuration,
                    result =>
                    {
                        if (result.Succeeded)
                        {
                            SceneManager.SwitchTo(this._parentScene.Id, control, controlCommand);
                        }
                    });
                return true;
            }
        }
        #endregion Private/internal types
    }
}
#region Generated Code
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using Infragistics.Models.Data;
    using System.CodeDom.Compiler;
    #region CommandSwitchTo
    /// <summary>
    /// Provides an interaction command that switches to another scene.
    /// </summary>
    public partial class CommandSwitchTo : Command, IWithAutoRevertCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandSwitchTo"/> class.
        /// </summary>
        public CommandSwitchTo()
            : base()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(CommandSwitchTo.SceneIdProperty);
            collection.Add(CommandSwitchTo.AutoRevertEventProperty);
            collection.Add(CommandSwitchTo.AutoRevertDurationProperty);
        }
        #endregion Constructors

        #region Base class overrides
        /// <inheritdoc/>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <inheritdoc/>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteString(CommandSwitchTo.SceneIdProperty, this._sceneId);
            writer.WriteDataObject(CommandSwitchTo.AutoRevertEventProperty, this._autoRevertEvent);
            writer.WriteInt(CommandSwitchTo.AutoRevertDurationProperty, this._autoRevertDuration);
            base.WriteValues(writer);
        }

        /// <inheritdoc/>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == SceneIdProperty)
                        return SceneId;
                break;
                case 15:
                    if (prop == AutoRevertEventProperty)
                        return AutoRevertEvent;
                break;
                case 18:
                    if (prop == AutoRevertDurationProperty)
                        return AutoRevertDuration;
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc/>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == SceneIdProperty)
                    { SceneId = (string)value; return; }
                break;
                case 15:
                    if (prop == AutoRevertEventProperty)
                    { AutoRevertEvent = (DataEventCommandProperty)value; return; }
                break;
                case 18:
                    if (prop == AutoRevertDurationProperty)
                    { AutoRevertDuration = (int)value; return; }
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion Base class overrides

        private void Initialize()
        {
            this.SceneId = string.Empty;
            this.AutoRevertDuration = -1;
        }
        #region Public Properties
        /// <summary>
        /// Returns or sets the <see cref="DataType"/> for the object.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandSwitchTo", DataTypeKind.Entity, typeof(CommandSwitchTo), typeof(Command), null, t => new CommandSwitchTo(), LoadTypeMembers, null);

        /// <summary>
        /// Gets or sets the value for the <see cref="SceneId"/> property.
        /// </summary>
        /// <seealso cref="SceneId"/>
        /// <seealso cref="SceneIdProperty"/>
        public static readonly DataProperty SceneIdProperty = DataProperty.Create(CommandSwitchTo.DataTypeInstance, "SceneId", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the identifier of the scene that is switched to.
        /// </summary>
        /// <seealso cref="SceneIdProperty"/>
        public string SceneId
        {
            get { return this._sceneId; }
            set
            {
                if (this._sceneId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "SceneId");
                    DataObjectImpl.SetValue<string>(this, SceneIdProperty, value, null, ref this._sceneId);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the <see cref="AutoRevertEvent"/> property.
        /// </summary>
        /// <seealso cref="AutoRevertEvent"/>
        /// <seealso cref="AutoRevertEventProperty"/>
        public static readonly DataProperty AutoRevertEventProperty = DataProperty.Create(CommandSwitchTo.DataTypeInstance, "AutoRevertEvent", typeof(DataEventCommandProperty), null, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the event to revert.
        /// </summary>
        /// <seealso cref="AutoRevertEventProperty"/>
        public DataEventCommandProperty AutoRevertEvent
        {
            get { return this._autoRevertEvent; }
            set
            {
                if (this._autoRevertEvent != value)
                    DataObjectImpl.SetDataObjectValue<DataEventCommandProperty>(this, AutoRevertEventProperty, value, null, ref this._autoRevertEvent);
            }
        }

        /// <summary>
        /// Gets or sets the value for the <see cref="AutoRevertDuration"/> property.
        /// </summary>
        /// <seealso cref="AutoRevertDuration"/>
        /// <seealso cref="AutoRevertDurationProperty"/>
        public static readonly DataProperty AutoRevertDurationProperty = DataProperty.Create(CommandSwitchTo.DataTypeInstance, "AutoRevertDuration", typeof(int), -1, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the duration of the auto revert trigger.
        /// </summary>
        /// <seealso cref="AutoRevertDurationProperty"/>
        public int AutoRevertDuration
        {
            get { return this._autoRevertDuration; }
            set
            {
                if (this._autoRevertDuration != value)
                    DataObjectImpl.SetValue<int>(this, AutoRevertDurationProperty, value, null, ref this._autoRevertDuration);
            }
        }
        #endregion Public Properties

        #region Member Variables
        private string _sceneId;
        private DataEventCommandProperty _autoRevertEvent;
        private int _autoRevertDuration;
        #endregion Member Variables
    }

    #endregion CommandSwitchTo

}
#endregion Generated Code
