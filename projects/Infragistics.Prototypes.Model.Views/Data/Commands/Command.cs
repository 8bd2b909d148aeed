using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	/// <summary>
	/// Represents a command object that be invoked on a target.  It is up to the subclass to implement behavior when performed.
	/// </summary>
	public abstract class Command : ViewElement, IDataEventCommand
	{
		private DateTime _created;

		/// <summary>
		/// Called to ask this command to visit a its visitor
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="visitor"></param>
		/// <param name="arg"></param>
		public abstract void Visit<T>(ICommandVisitor<T> visitor, T arg);

        /// <summary>
        /// Invoked the command in the current context
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public abstract bool Execute(CommandExecuteContext context);

        /// <summary>
        /// Called to see if this command matches another.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public abstract bool Matches(Command command);

		/// <summary>
		/// Descendant commands will implement the Execute method to perform the custom functionality of the command.
		/// </summary>
		public bool Invoke(DataEvent dataEvent, DataObject source, object args)
		{
			// create a pooled object
            Infragistics.Prototypes.Model.Views.Data.Commands.CommandExecuteContext context = DataPool.Get<CommandExecuteContext>();

			// prepare for execution
			context.Prepare(dataEvent, this, source, args);

			// run the command
			bool result = this.Execute(context);

			// reset the object
			context.Reset();

			// release back to the pool
			DataPool.Release(context);

			// return the result
			return result;
		}

        /// <summary>
        /// Returns true if the command matches the condition.
        /// </summary>
        public virtual bool MatchesCondition(CommandCondition condition)
        {
            // The base command counts as matching only when there is no condition. Subclasses that
            // support conditions override this.
            return condition == null;
        }

        /// <summary>
        /// returns true if the command matches the condition, or, is an unconditional command.
        /// </summary>
        public virtual bool MatchesCondition(Command command)
        {
            // A command that is not a ConditionalCommand has no condition, so it always matches.
            ConditionalCommand conditional = command as ConditionalCommand;
            return conditional == null || this.MatchesCondition(conditional.Condition);
        }

        private void OnInitialized()
        {
            this.Created = DateTime.MinValue;
        }

		/// <summary>
		/// Initializes a new instance of <see cref="Command"/>
		/// </summary>
		public Command()
		{
			this.OnInitialized();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Only Created is listed here. ViewElement's members are presumably supplied through
			// the base type in DataTypeInstance.
			collection.Capacity = 1;
			collection.Add(CreatedProperty);
		}

		/// <inheritdoc/>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <inheritdoc/>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDateTime(CreatedProperty, _created);
			base.WriteValues(writer);
		}

		/// <inheritdoc/>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Switching on the name length is a cheap first filter; the reference comparison is
			// what decides the property. "Created" has 7 characters.
			switch (prop.Name.Length)
			{
				case 7:
					if (prop == CreatedProperty)
						return this.Created;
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
					if (prop == CreatedProperty)
					{
						this.Created = (DateTime)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}

		/// <summary>
		/// Gets or sets the creation time of the command.
		/// </summary>
		public DateTime Created
		{
			get { return _created; }
			set
			{
				// Writing only when the value changes means an unchanged assignment raises no
				// change notification.
				if (_created != value)
				{
					DataObjectImpl.SetValue<DateTime>(this, CreatedProperty, value, null, ref _created);
				}
			}
		}

		/// <summary>
		/// Defines the <see cref="DataType"/> for the class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "Command", DataTypeKind.Class,
			typeof(Command), typeof(ViewElement), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

		/// <summary>
		/// Gets the definition for the <see cref="Created"/> property.
		/// </summary>
		public static readonly DataProperty CreatedProperty = DataProperty.Create(DataTypeInstance, "Created", typeof(DateTime), DateTime.MinValue);
	}
}
