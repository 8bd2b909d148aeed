using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Provides a base implementation of a visitor that walks the <see cref="DataObject"/> properties of an object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class declares and implements the required behavior for handling writes using 
    /// <see cref="IDataPropertyWriter"/>. 
    /// </para>
    /// <para>
    /// Values that are not a <see cref="DataObject"/> are completely skipped.
    /// </para>
    /// </remarks>
    internal abstract class DataObjectPropertiesVisitor<TArgument> : IDataPropertyWriter
    {
        private TArgument _argument;
        private DataObject _parent;
        private VisitorAction _action;

        /// <summary>
        /// Called when visiting an individual <see cref="DataObject"/>.
        /// </summary>
        /// <param name="parent">Parent <see cref="DataObject"/>.</param>
        /// <param name="property">Property the current <see cref="DataObject"/> belongs to.</param>
        /// <param name="obj">Visited <see cref="DataObject"/>.</param>
        /// <param name="argument">An argument that a dervied class could use in its implementation.</param>
        /// <returns>A <see cref="VisitorAction"/> indicating whether the visitor should continue,
        /// skip or return a result.</returns>
        protected abstract VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TArgument argument);

        /// <summary>
        /// Calls the derived visitor instance.
        /// </summary>
        /// <param name="obj">Object to visit.</param>
        /// <param name="argument">An argument that a dervied class could use in its implementation.</param>
        /// <returns>The last <see cref="VisitorAction"/> returned by the derived visitor.</returns>
        public VisitorAction Visit(DataObject obj, TArgument argument)
        {
            // Saves the current parent and argument, so an OnVisit that starts a nested Visit on
            // this instance gets them back afterwards.
            TArgument oldArgument = _argument;
            DataObject oldParent = _parent;

            try
            {
                _argument = argument;
                _parent = obj;
                // obj writes each of its properties back into this writer; only DataObject values
                // reach OnVisit.
                obj.Write(this);
            }
            finally
            {
                _parent = oldParent;
                _argument = oldArgument;
            }

            // The action from the last OnVisit, or from an earlier one if no DataObject property
            // was written.
            return _action;
        }

        #region IDataPropertyWriter Members
        void IDataPropertyWriter.WriteBool(DataProperty property, bool value)
        {
        }

        void IDataPropertyWriter.WriteByte(DataProperty property, byte value)
        {
        }

        void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer)
        {
        }

        void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
        {
        }

        void IDataPropertyWriter.WriteChar(DataProperty property, char value)
        {
        }

        void IDataPropertyWriter.WriteDateTime(DataProperty property, DateTime value)
        {
        }

        void IDataPropertyWriter.WriteDecimal(DataProperty property, decimal value)
        {
        }

        void IDataPropertyWriter.WriteDouble(DataProperty property, double value)
        {
        }

        void IDataPropertyWriter.WriteFloat(DataProperty property, float value)
        {
        }

        void IDataPropertyWriter.WriteGuid(DataProperty property, Guid value)
        {
        }

        void IDataPropertyWriter.WriteInt(DataProperty property, int value)
        {
        }

        void IDataPropertyWriter.WriteLong(DataProperty property, long value)
        {
        }

        void IDataPropertyWriter.WriteShort(DataProperty property, short value)
        {
        }

        void IDataPropertyWriter.WriteString(DataProperty property, string value)
        {
        }

        void IDataPropertyWriter.WriteEnum(DataProperty property, Enum value, bool flags)
        {
        }

        void IDataPropertyWriter.WriteCollection(DataProperty property, IDataCollection value)
        {
            // A collection goes through the same path as a DataObject property.
            DataObject obj = value as DataObject;
            if (value != null)
            {
                this.WriteDataObject(property, obj);
            }
        }

        void IDataPropertyWriter.WriteArray(DataProperty property, Array value)
        {
        }

        void IDataPropertyWriter.WriteDataObject(DataProperty property, DataObject obj)
        {
            WriteDataObject(property, obj);
        }
        #endregion

        #region IDataPropertyWriter Members

        void IDataPropertyWriter.WriteObject(DataProperty property, object obj)
        {
            // Untyped values reach OnVisit only when they are DataObjects.
            DataObject dataObject = obj as DataObject;

            if (dataObject != null)
            {
                WriteDataObject(property, dataObject);
            }
        }

        #endregion

        private void WriteDataObject(DataProperty property, DataObject obj)
        {
            // Once OnVisit returns a result, later properties are no longer passed to it.
            if (!_action.IsResult)
            {
                _action = this.OnVisit(_parent, property, obj, _argument);
            }
        }

        /// <summary>
        /// Initializes a default instance of the <see cref="DataObjectPropertiesVisitor&lt;TArgument&gt;"/> type
        /// </summary>
        public DataObjectPropertiesVisitor()
        {
            // Starts as Continue so the first property reaches OnVisit.
            _action = VisitorAction.Continue;
        }
    }
}
