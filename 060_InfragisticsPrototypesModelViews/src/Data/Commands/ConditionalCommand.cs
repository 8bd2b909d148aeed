using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ConditionalCommand : Command
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "ConditionalCommand", DataTypeKind.Class, typeof(ConditionalCommand), typeof(Command), null, t => new ConditionalCommand(), LoadTypeMembers, null);
        public static readonly DataProperty CommandProperty = DataProperty.Create(DataTypeInstance, "Command", typeof(Command), null, DataPropertyFlags.None);
        public static readonly DataProperty ConditionProperty = DataProperty.Create(DataTypeInstance, "Condition", typeof(CommandCondition), null, DataPropertyFlags.None);

        private Command _command;
        private CommandCondition _condition;

        public ConditionalCommand()
        {
        }

        public ConditionalCommand(CommandCondition condition, Command command)
        {
            Condition = condition;
            Command = command;
        }

        public Command Command
        {
            get { return _command; }
            set
            {
                if (_command != value)
                    DataObjectImpl.SetDataObjectValue<Command>(this, CommandProperty, value, null, ref _command);
            }
        }

        public CommandCondition Condition
        {
            get { return _condition; }
            set
            {
                if (_condition != value)
                    DataObjectImpl.SetDataObjectValue<CommandCondition>(this, ConditionProperty, value, null, ref _condition);
            }
        }

        public override string ToString()
        {
            return Condition + ": " + Command;
        }

        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        public bool MatchesCondition(ConditionalCommand command)
        {
            return MatchesCondition(command.Condition);
        }

        public override bool MatchesCondition(CommandCondition condition)
        {
            return Condition.Matches(condition);
        }

        public override bool Execute(CommandExecuteContext context)
        {
            return Condition.Matches(context) && Command.Execute(context);
        }

        public override bool Matches(Command command)
        {
            ConditionalCommand typedCommand = command as ConditionalCommand;
            return typedCommand != null && typedCommand.Command.Matches(Command) && typedCommand.Condition.Matches(Condition);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(CommandProperty);
            collection.Add(ConditionProperty);
        }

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
            switch (prop.Name.Length)
            {
                case 7:
                    if ((object)prop == CommandProperty)
                        return Command;
                    break;
                case 9:
                    if ((object)prop == ConditionProperty)
                        return Condition;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if ((object)prop == CommandProperty)
                    {
                        Command = (Command)value;
                        return;
                    }
                    break;
                case 9:
                    if ((object)prop == ConditionProperty)
                    {
                        Condition = (CommandCondition)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
    }
}
