using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ConditionalCommand : Command
    {
        #region Data type

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "ConditionalCommand", DataTypeKind.Class, typeof(ConditionalCommand), typeof(Command), null, t => new ConditionalCommand(), LoadTypeMembers, null);
        public static readonly DataProperty CommandProperty = DataProperty.Create(DataTypeInstance, "Command", typeof(Command), null, DataPropertyFlags.None);
        public static readonly DataProperty ConditionProperty = DataProperty.Create(DataTypeInstance, "Condition", typeof(CommandCondition), null, DataPropertyFlags.None);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(CommandProperty);
            collection.Add(ConditionProperty);
        }
        #endregion //Data type

        #region Fields
        private Command _command;
        private CommandCondition _condition;
        #endregion //Fields

        #region Constructors
        public ConditionalCommand()
        {
        }

        public ConditionalCommand(CommandCondition condition, Command command)
        {
            this.Condition = condition;
            this.Command = command;
        }
        #endregion

        #region Properties

        public Command Command
        {
            get { return _command; }
            set
            {
                if (!ReferenceEquals(_command, value))
                {
                    DataObjectImpl.SetDataObjectValue<Command>(this, CommandProperty, value, null, ref _command);
                }
            }
        }

        public CommandCondition Condition
        {
            get { return _condition; }
            set
            {
                if (!ReferenceEquals(_condition, value))
                {
                    DataObjectImpl.SetDataObjectValue<CommandCondition>(this, ConditionProperty, value, null, ref _condition);
                }
            }
        }
        #endregion //Properties

        #region Base class overrides

        #region ToString
        public override string ToString()
        {
            return Condition + ": " + Command;
        }
        #endregion //ToString

        #region Visit
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }
        #endregion //Visit

        #region MatchesCondition
        public bool MatchesCondition(ConditionalCommand command)
        {
            return this.MatchesCondition(command.Condition);
        }

        public override bool MatchesCondition(CommandCondition condition)
        {
            return Condition.Matches(condition);
        }
        #endregion //MatchesCondition

        #region Execute
        public override bool Execute(CommandExecuteContext context)
        {
            return this.Condition.Matches(context) && this.Command.Execute(context);
        }
        #endregion //Execute

        #region Matches
        public override bool Matches(Command command)
        {
            ConditionalCommand innerCommand = command as ConditionalCommand;
            return innerCommand != null && innerCommand.Command.Matches(this.Command) &&
                   innerCommand.Condition.Matches(this.Condition);
        }
        #endregion //Matches

        #region Data object members

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(CommandProperty, _command);
            writer.WriteDataObject(ConditionProperty, _condition);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == CommandProperty)
                return this.Command;
            if (prop == ConditionProperty)
                return this.Condition;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == CommandProperty)
            {
                this.Command = (Command)value;
                return;
            }
            if (prop == ConditionProperty)
            {
                this.Condition = (CommandCondition)value;
                return;
            }
            base.SetValue(prop, value);
        }
        #endregion //Data object members
        #endregion
    }
}
