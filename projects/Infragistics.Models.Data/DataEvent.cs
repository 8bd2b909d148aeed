using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data {
	/// <summary>
	/// Represents the base class for every data event that is used in the compiled data model.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class DataEvent : DataMember {
		private DataEventCommandProperty _commandProperty;

		protected DataEvent(DataType ownerDataType, string name)
			: base(ownerDataType, name) {
		}

		/// <summary>
		/// Represents the data type of the <see cref="T:Infragistics.Models.Data.DataEvent"/> class.
		/// </summary>
		public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataEvent", DataTypeKind.CompositeType, typeof(DataEvent), typeof(DataMember), null, DataObjectImpl.ThrowCreateInstanceNotSupported, null, null);

		/// <summary>
		/// Gets the member type of an instance of <see cref="T:Infragistics.Models.Data.DataEvent"/>.
		/// </summary>
		public override DataMemberType MemberType { get { return DataMemberType.Event; } }

		/// <summary>
		/// Gets the associated event command property of this <see cref="T:Infragistics.Models.Data.DataEvent"/> instance.
		/// </summary>
		public DataEventCommandProperty CommandProperty { get { return _commandProperty ?? (_commandProperty = DataEventCommandProperty.Create(this)); } }

		public static DataEvent Create<TEventArgs>(DataType ownerDataType, string name) where TEventArgs : EventArgs {
			return new DataEventWithArgs<TEventArgs>(ownerDataType, name);
		}

		/// <summary>
		/// Gets the data type of the current <see cref="T:Infragistics.Models.Data.DataEvent"/> instance.
		/// </summary>
		/// <returns>The data type of the current <see cref="T:Infragistics.Models.Data.DataEvent"/> instance.</returns>
		public override DataType GetDataType() {
			return DataTypeInstance;
		}

		/// <summary>
		/// Returns the name of the <see cref="T:Infragistics.Models.Data.DataEvent"/> instance.
		/// </summary>
		/// <returns>The name of the <see cref="T:Infragistics.Models.Data.DataEvent"/> instance.</returns>
		public override string ToString() {
			return this.Name;
		}

		/// <summary>
		/// Gets a boolean indicating whether a given <see cref="T:Infragistics.Models.Data.DataObject"/> instance has handler attached to this event.
		/// </summary>
		/// <param name="obj">The instance of <see cref="T:Infragistics.Models.Data.DataObject"/>.</param>
		/// <returns>True if the instance has handler attached to this event.</returns>
		public bool HasHandler(DataObject obj) {
			return DataEventManager.HasHandler(obj, this);
		}

		/// <summary>
		/// Gets a boolean indicating whether a given <see cref="T:Infragistics.Models.Data.DataObject"/> instance has command attached to this event.
		/// </summary>
		/// <param name="obj">The instance of <see cref="T:Infragistics.Models.Data.DataObject"/>.</param>
		/// <returns>True if the instance has command attached to this event.</returns>
		public bool HasCommand(DataObject obj) {
			return DataEventManager.HasCommand(obj, this);
		}

		/// <summary>
		/// Attaches a specific <see cref="T:Infragistics.Models.Data.IDataEventCommand"/> to a given <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:Infragistics.Models.Data.DataObject"/> instance to which the command will be attached.</param>
		/// <param name="command">The <see cref="T:Infragistics.Models.Data.IDataEventCommand"/> instance that will be attached to the object.</param>
		public void AddCommand(DataObject obj, IDataEventCommand command) {
			DataEventManager.AddCommand(obj, CommandProperty, command);
		}

		/// <summary>
		/// Gets or creates a command collection of a given <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:Infragistics.Models.Data.DataObject"/> instance for which the command collection would be looked up.</param>
		/// <returns>An instance of <see cref="T:Infragistics.Models.Data.DataCollection`1"/> holding the <see cref="T:Infragistics.Models.Data.IDataEventCommand"/> collection.</returns>
		public DataCollection<IDataEventCommand> GetCommands(DataObject obj) {
			return DataEventManager.GetCommands(obj, this);
		}

		/// <summary>
		/// Looks up the collection for commands and enumerates those.
		/// </summary>
		/// <param name="obj">The current <see cref="T:Infragistics.Models.Data.DataObject"/> instance for which to enumerate commands.</param>
		/// <returns>An <see cref="T:System.Collections.Generic.IEnumerable`1"/> instance of <see cref="T:Infragistics.Models.Data.IDataEventCommand"/>, possibly empty.</returns>
		public IEnumerable<IDataEventCommand> EnumerateCommands(DataObject obj) {
			IEnumerable<IDataEventCommand> result = DataEventManager.GetCommands(obj, this, false);
			return result ?? new IDataEventCommand[0];
		}

		/// <summary>
		/// Removes a specific command from a given <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:Infragistics.Models.Data.DataObject"/> instance to which the command will be attached.</param>
		/// <param name="command">The <see cref="T:Infragistics.Models.Data.IDataEventCommand"/> instance that will be attached to the object.</param>
		public bool RemoveCommand(DataObject obj, IDataEventCommand command) {
			if (_commandProperty == null) { return false;  }
			return DataEventManager.RemoveCommand(obj, CommandProperty, command);
		}

		/// <summary>
		/// Clears the command collections of a given <see cref="T:Infragistics.Models.Data.DataObject"/> instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:Infragistics.Models.Data.DataObject"/> instance to which the command will be attached.</param>
		public void ClearCommands(DataObject obj) {
			if (_commandProperty == null) { return; }
			DataEventManager.ClearCommands(obj, CommandProperty);
		}

		/// <summary>
		/// The argument type of the event
		/// </summary>
		public abstract Type ArgumentsType { get; }

		internal virtual void InvokeHandler(object handler, DataObject obj, object args) { throw new NotSupportedException(); }

		internal virtual void Raise(DataObject obj, object args) {
			throw new NotSupportedException();
		}
	}

	internal class DataEventWithArgs<TEventArgs> : DataEvent where TEventArgs : EventArgs {
		public DataEventWithArgs(DataType ownerDataType, string name)
			: base(ownerDataType, name) {
		}

		public override Type ArgumentsType { get { return typeof(TEventArgs);} }

		internal override void Raise(DataObject obj, object args) {
			var eventHandlers = DataEventManager.BeginRaiseEvent(obj);
			try {
				DataEventManager.Raise(eventHandlers, obj, this, (TEventArgs)args);
			} finally {
				DataEventManager.EndRaiseEvent(eventHandlers);
			}
		}

		internal override void InvokeHandler(object handler, DataObject obj, object args) {
			var commands = ((DataCollection<IDataEventCommand>)handler).ToArray();
			for (int i = commands.Length - 1; i >= 0; i--) {
				if (commands[i].Invoke(this, obj, args)) {
					break;
				}
			}
		}
	}
}
