/*
 * Walks the directly held data objects of one DataObject by passing itself as an
 * IDataPropertyWriter to that object's Write method. Primitive writes are ignored. Data objects,
 * collections and untyped objects are routed through WriteDataObject, which calls the abstract
 * OnVisit with the object currently being visited as the parent. In DataDocument, OnVisit can call
 * Visit again on the same visitor.
 */
using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Visitors
{
    internal abstract class DataObjectPropertiesVisitor : IDataPropertyWriter
    {
        #region Member Variables

        private DataObject _parent;
        private VisitorAction _action;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DataObjectPropertiesVisitor class.
        /// </summary>
        public DataObjectPropertiesVisitor()
        {
            // Starting at Continue lets the first property reach OnVisit.
            _action = VisitorAction.Continue;
        }

        #endregion // Constructor

        #region Public Members

        public VisitorAction Visit(DataObject obj)
        {
            // _parent is saved here and restored in the finally block. When OnVisit visits a
            // child, the outer walk then resumes with its own parent, even if Write throws.
            var previousParent = _parent;

            try
            {
                _parent = obj;
                // Write calls back into the writer methods below once per property.
                obj.Write(this);
            }
            finally
            {
                _parent = previousParent;
            }

            // _action stays in the field after Visit returns, so a later Visit on the same
            // instance starts from it.
            return _action;
        }

        #endregion // Public Members

        #region Private Members

        protected abstract VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj);

        private void WriteDataObject(DataProperty property, DataObject obj)
        {
            // Once OnVisit returns an action whose IsResult is true, the remaining properties are
            // skipped and that action is kept.
            if (false == _action.IsResult)
                _action = OnVisit(_parent, property, obj);
        }

        #endregion // Private Members

        #region IDataPropertyWriter Members

        /// <summary>
        /// Primitive values cannot reference data objects, so these writes do nothing.
        /// </summary>
        void IDataPropertyWriter.WriteBool(DataProperty property, bool value) { }

        void IDataPropertyWriter.WriteByte(DataProperty property, byte value) { }

        void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer) { }

        void IDataPropertyWriter.WriteByteArray(DataProperty property, byte[] buffer, int offset, int count) { }

        void IDataPropertyWriter.WriteChar(DataProperty property, char value) { }

        void IDataPropertyWriter.WriteDateTime(DataProperty property, DateTime value) { }

        void IDataPropertyWriter.WriteDecimal(DataProperty property, decimal value) { }

        void IDataPropertyWriter.WriteDouble(DataProperty property, double value) { }

        void IDataPropertyWriter.WriteFloat(DataProperty property, float value) { }

        void IDataPropertyWriter.WriteGuid(DataProperty property, Guid value) { }

        void IDataPropertyWriter.WriteInt(DataProperty property, int value) { }

        void IDataPropertyWriter.WriteLong(DataProperty property, long value) { }

        void IDataPropertyWriter.WriteShort(DataProperty property, short value) { }

        void IDataPropertyWriter.WriteString(DataProperty property, string value) { }

        void IDataPropertyWriter.WriteEnum(DataProperty property, Enum value, bool flags) { }

        /// <summary>
        /// Only the collection itself is reported; its items are not enumerated here.
        /// </summary>
        void IDataPropertyWriter.WriteCollection(DataProperty property, IDataCollection value)
        {
            var obj = value as DataObject;
            if (value != null)
                WriteDataObject(property, obj);
        }
        

        void IDataPropertyWriter.WriteArray(DataProperty property, Array value) { }

        void IDataPropertyWriter.WriteDataObject(DataProperty property, DataObject obj)
        {
            WriteDataObject(property, obj);
        }

        void IDataPropertyWriter.WriteObject(DataProperty property, object obj)
        {
            // Untyped values reach OnVisit only when they are DataObject instances.
            var dataObj = obj as DataObject;

            if (dataObj != null)
                WriteDataObject(property, dataObj);
        }

        #endregion // IDataPropertyWriter Members
    }
}
