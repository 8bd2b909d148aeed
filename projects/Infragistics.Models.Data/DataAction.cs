namespace Infragistics.Models.Data
{
    #region Using directives

    using System;

    #endregion

    /// <summary>
    /// Describes an invokable member of a data type: its parameter types, the delegate that runs
    /// it, and an optional associated event.
    /// </summary>
    public class DataAction : DataMember
    {
        private readonly Action<DataObject, object[]> _invoke;
        private readonly DataEvent _associatedEvent;
        private readonly Type[] _parameters;

        public DataAction(DataType ownerDataType, string name, Type[] parameters, Action<DataObject, object[]> invoke)
            : this(ownerDataType, name, parameters, invoke, null)
        {
        }

        /// <summary>
        /// The shorter constructor passes null here, so AssociatedEvent may be null.
        /// </summary>
        public DataAction(DataType ownerDataType, string name, Type[] parameters, Action<DataObject, object[]> invoke, DataEvent associatedEvent)
            : base(ownerDataType, name)
        {
            _invoke = invoke;
            _associatedEvent = associatedEvent;
            // A null parameter list becomes an empty array, so Parameters is never null.
            _parameters = parameters ?? DataPool.Empty<Type>();
        }

        /// <summary>
        /// Gets the type of the member.
        /// </summary>
        /// <value><see cref="DataMemberType.Action"/></value>
        public override DataMemberType MemberType
        {
            get { return DataMemberType.Action; }
        }

        /// <summary>
        /// Gets the DataEvent object associated with this action.
        /// </summary>
        /// <value>Associated event.</value>
        public DataEvent AssociatedEvent
        {
            get { return _associatedEvent; }
        }

        /// <summary>
        /// Gets the parameters of the action.
        /// </summary>
        /// <value>Action parameters.</value>
        public Type[] Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Invokes actions on the specified object.
        /// </summary>
        /// <param name="obj">Target object.</param>
        /// <param name="args">Action arguments.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="obj"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">Current action is not defined for the specified object.</exception>
        /// <exception cref="System.InvalidOperationException">The action does not have its implementation associated with it.</exception>
        public void Invoke(DataObject obj, params object[] args)
        {
            // With no arguments, params passes an empty array; a null array can still be passed
            // explicitly.
            DataObjectImpl.InvokeWithArgumentArray(obj, this, _invoke, args);
        }
    }
}
