using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Provides an interaction command that reverts to the command of the specified scene.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandRevert
        : Command
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandRevert"/> class.
        /// </summary>
        /// <param name="sceneId">The scene to revert from.</param>
        /// <param name="duration">The duration of the revert animation.</param>
        public CommandRevert(string sceneId, int duration)
        {
            this.SceneId = sceneId;
            this.Duration = duration;
        }
        #endregion Constructors
        #region Base class overrides
        #region Public methods
        /// <inheritdoc/>
        public override string ToString()
        {
            return "Revert " + SceneId;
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
            SceneManager.Revert(this.SceneId, control, this, this.Duration, null);
            return true;
        }
        /// <inheritdoc/>
        public override bool Matches(Command command)
        {
            return command is CommandRevert typed
                && typed.SceneId == this.SceneId
                && typed.Duration == this.Duration;
        }
        #endregion Public methods
        #endregion Base class overrides
    }
}
#region Generated Code
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using Infragistics.Models.Data;
    using System.CodeDom.Compiler;
    #region CommandRevert
    /// <summary>
    /// Provides an interaction command that reverts to the command of the specified scene.
    /// </summary>
    public partial class CommandRevert : Command
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandRevert"/> class.
        /// </summary>
        public CommandRevert()
            : base()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(CommandRevert.SceneIdProperty);
            collection.Add(CommandRevert.DurationProperty);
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
            writer.WriteString(CommandRevert.SceneIdProperty, this._sceneId);
            writer.WriteInt(CommandRevert.DurationProperty, this._duration);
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
                case 8:
                    if (prop == DurationProperty)
                        return Duration;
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
                case 8:
                    if (prop == DurationProperty)
                    { Duration = (int)value; return; }
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion Base class overrides

        private void Initialize()
        {
            this.SceneId = string.Empty;
            this.Duration = -1;
        }
        #region Public Properties
        /// <summary>
        /// Returns or sets the <see cref="DataType"/> for the object.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandRevert", DataTypeKind.Entity, typeof(CommandRevert), typeof(Command), null, t => new CommandRevert(), LoadTypeMembers, null);

        /// <summary>
        /// Gets or sets the value for the <see cref="SceneId"/> property.
        /// </summary>
        /// <seealso cref="SceneId"/>
        /// <seealso cref="SceneIdProperty"/>
        public static readonly DataProperty SceneIdProperty = DataProperty.Create(CommandRevert.DataTypeInstance, "SceneId", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the id of the scene.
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
        /// Gets or sets the value for the <see cref="Duration"/> property.
        /// </summary>
        /// <seealso cref="Duration"/>
        /// <seealso cref="DurationProperty"/>
        public static readonly DataProperty DurationProperty = DataProperty.Create(CommandRevert.DataTypeInstance, "Duration", typeof(int), -1, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the duration of the transition.
        /// </summary>
        /// <seealso cref="DurationProperty"/>
        public int Duration
        {
            get { return this._duration; }
            set
            {
                if (this._duration != value)
                    DataObjectImpl.SetValue<int>(this, DurationProperty, value, null, ref this._duration);
            }
        }
        #endregion Public Properties

        #region Member Variables
        private string _sceneId;
        private int _duration;
        #endregion Member Variables
    }

    #endregion CommandRevert

}
#endregion Generated Code
