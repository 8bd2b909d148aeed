using System.CodeDom.Compiler;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class CommandRevert : Command
    {
        #region Data type

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandRevert", DataTypeKind.Class, typeof(CommandRevert), typeof(Command), null, t => new CommandRevert(), LoadTypeMembers, null);
        public static readonly DataProperty SceneIdProperty = DataProperty.Create(DataTypeInstance, "SceneId", typeof(string), string.Empty, DataPropertyFlags.None);
        public static readonly DataProperty DurationProperty = DataProperty.Create(DataTypeInstance, "Duration", typeof(int), -1, DataPropertyFlags.None);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(SceneIdProperty);
            collection.Add(DurationProperty);
        }
        #endregion //Data type

        #region Fields
        private string _sceneId;
        private int _duration;
        #endregion //Fields

        #region Constructors
        public CommandRevert(string sceneId, int duration)
        {
            this.SceneId = sceneId;
            this.Duration = duration;
        }

        public CommandRevert()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.SceneId = string.Empty;
            this.Duration = -1;
        }
        #endregion //Constructors

        #region Properties

        public string SceneId
        {
            get { return _sceneId; }
            set
            {
                if (_sceneId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "SceneId");
                    DataObjectImpl.SetValue<string>(this, SceneIdProperty, value, null, ref _sceneId);
                }
            }
        }

        public int Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                {
                    DataObjectImpl.SetValue<int>(this, DurationProperty, value, null, ref _duration);
                }
            }
        }
        #endregion //Properties

        #region Base class overrides

        #region ToString

        public override string ToString()
        {
            return "Revert " + this.SceneId;
        }
        #endregion //ToString

        #region Visit

        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }
        #endregion //Visit

        #region Execute

        /// <summary>
        /// Performs the scene reverting behavior.
        /// </summary>
        /// <returns>Returns true if the command has been succesfully executed.</returns>
        public override bool Execute(CommandExecuteContext context)
        {
            ViewElement sourceElement = (ViewElement)context.Source;
            SceneManager.Revert(this.SceneId, sourceElement, this, this.Duration, null);

            return true;
        }
        #endregion //Execute

        #region IsMatch

        public override bool Matches(Command command)
        {
            CommandRevert innerCommand = command as CommandRevert;
            return innerCommand != null && innerCommand.SceneId == this.SceneId && innerCommand.Duration == this.Duration;
        }
        #endregion //IsMatch	

        #region Data object members

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(SceneIdProperty, _sceneId);
            writer.WriteInt(DurationProperty, _duration);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == SceneIdProperty)
                return this.SceneId;
            if (prop == DurationProperty)
                return this.Duration;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == SceneIdProperty)
            {
                this.SceneId = (string)value;
                return;
            }
            if (prop == DurationProperty)
            {
                this.Duration = (int)value;
                return;
            }
            base.SetValue(prop, value);
        }
        #endregion //Data object members

        #endregion //Base class overrides
    }
}
