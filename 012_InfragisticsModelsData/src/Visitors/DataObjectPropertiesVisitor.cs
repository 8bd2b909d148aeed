/*
 * Lists the DataObject values held directly in one object's properties by passing the object to
 * DataSerializer.Write with a writer that ignores every primitive value. Each DataObject the
 * serializer writes, whether as a data object, a plain object or a collection, goes to the
 * subclass's OnVisit with the visited object as its parent. The action OnVisit returns is kept.
 * Once that action's IsResult is true, later values are not passed on, and Visit returns the last
 * action.
 */
using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Visitors {
    public abstract class DataObjectPropertiesVisitor {

        #region Constructor (protected)

		protected DataObjectPropertiesVisitor() {
        }
		#endregion

        #region Methods (abstract) (protected)

		/// <summary>
		/// Called once for each DataObject written for a property of parent; the implementations in
		/// DataDocument check obj for null and the property's flags before acting.
		/// </summary>
		protected abstract VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj);
        #endregion

        #region Methods (instance) (public)
        /// <summary>
        /// A new writer is made on each call, so every visit starts again from Continue no matter
        /// how an earlier visit ended.
        /// </summary>
        public VisitorAction Visit(DataObject obj) {
            VisitorWriter writer = new VisitorWriter(obj, this);
            DataSerializer.Write(writer, obj);
            return writer.Action;
        }
        #endregion

        #region Internal classes 

        private class VisitorWriter : IDataPropertyWriter
        {
            /// <summary>
            /// Starts at Continue and is replaced by each OnVisit result; it is the only state that
            /// decides whether later properties are still visited.
            /// </summary>
            private VisitorAction _action;
            private readonly DataObjectPropertiesVisitor _visitor;
            private readonly DataObject _parent;

            #region Initialization

            public VisitorWriter(DataObject parent, DataObjectPropertiesVisitor visitor)
            {
                _parent = parent;
                _visitor = visitor;
                _action = VisitorAction.Continue;
            }
            #endregion

            #region Properties (public)

            public VisitorAction Action {
                get { return _action; }
            }
            #endregion

            #region Methods (public)

            /// <summary>
            /// Values that are not data objects cannot lead to further objects, so this writer and
            /// the other primitive writers ignore them.
            /// </summary>
            public void WriteBool(DataProperty property, bool value)
            {
                
            }

            public void WriteByte(DataProperty property, byte value)
            {
                
            }

            public void WriteByteArray(DataProperty property, byte[] buffer)
            {
                
            }

            public void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
            {
                
            }

            public void WriteChar(DataProperty property, char value)
            {
                
            }

            public void WriteDataObject(DataProperty property, DataObject obj)
            {
                // Once OnVisit has returned an action whose IsResult is true, any DataObject
                // written later for this object is skipped.
                if (_action.IsResult == false) {
                    _action = _visitor.OnVisit(_parent, property, obj);
                }
            }

            public void WriteDateTime(DataProperty property, DateTime value)
            {
                
            }

            public void WriteDecimal(DataProperty property, decimal value)
            {

            }

            public void WriteDouble(DataProperty property, double value)
            {

            }

            public void WriteEnum(DataProperty property, Enum value, bool flags)
            {

            }

            public void WriteFloat(DataProperty property, float value)
            {

            }

            public void WriteGuid(DataProperty property, Guid value)
            {

            }

            public void WriteInt(DataProperty property, int value)
            {

            }

            public void WriteLong(DataProperty property, long value)
            {

            }

            public void WriteObject(DataProperty property, object obj)
            {

                // Plain object values are visited only when they are DataObjects, and they go
                // through the same IsResult check.
                DataObject dataObj = obj as DataObject;
                if (dataObj != null) {
                    this.WriteDataObject(property, dataObj);
                }
            }

            public void WriteCollection(DataProperty property, IDataCollection value) {
                // A collection is passed to OnVisit only if it is itself a DataObject; its items
                // are not visited one by one here.
                DataObject dataObj = value as DataObject;
                if (dataObj != null) {
                    this.WriteDataObject(property, dataObj);
                }
            }

            public void WriteArray(DataProperty property, Array value)
            {

            }

            public void WriteShort(DataProperty property, short value)
            {

            }

            public void WriteString(DataProperty property, string value)
            {
                
            }

            #endregion
        }
        #endregion
    }
}
