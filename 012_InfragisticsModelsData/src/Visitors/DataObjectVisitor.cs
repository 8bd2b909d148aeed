/*
 * Reports the DataObjects directly held by one object, by letting DataSerializer.Write push that
 * object's properties into a writer that ignores every primitive and array value. Each DataObject
 * value, whether passed directly, through an object-typed property, or as a collection that is a
 * DataObject, goes to the subclass's OnVisit with its parent and property. Once OnVisit returns an
 * action whose IsResult is true, later properties are no longer passed on, and Visit returns that
 * action. Only one level is visited here. BreadthFirstVisitor forwards its visits to a supplied
 * Func.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;


namespace Infragistics.Models.Data.Visitors
{
    public abstract class DataObjectPropertiesVisitor<TArgument>
    {
        #region Private members

        /// <summary>
        /// Per-call writer that holds the parent and the argument for OnVisit, along with the
        /// latest action.
        /// </summary>
        private class VisitorWriter<TVisitorArgument> : IDataPropertyWriter
        {
            readonly DataObjectPropertiesVisitor<TVisitorArgument> _visitor;
            readonly TVisitorArgument _argument;
            readonly DataObject _parent;
            /// <summary>
            /// Starts as Continue and is replaced by each OnVisit result until one is a result.
            /// </summary>
            VisitorAction _action;

            public VisitorWriter(DataObject parent, DataObjectPropertiesVisitor<TVisitorArgument> visitor, TVisitorArgument argument)
            {
                _parent = parent;
                _visitor = visitor;
                _argument = argument;
                _action = VisitorAction.Continue;
            }

            public VisitorAction Action
            {
                get { return _action; }
            }




            #region IDataPropertyWriter Members

            public void WriteBool(DataProperty property, bool value)
            {
                // skip
            }

            public void WriteByte(DataProperty property, byte value)
            {
                // skip
            }

            public void WriteByteArray(DataProperty property, byte[] buffer)
            {
                // skip
            }

            public void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
            {
                // skip
            }

            public void WriteChar(DataProperty property, char value)
            {
                // skip
            }


            /// <summary>
            /// There is no null check here, so a null object passed by the serializer still reaches
            /// OnVisit.
            /// </summary>
            public void WriteDataObject(DataProperty property, DataObject obj)
            {
                // After a result, later writes still arrive but are dropped, because serialization
                // itself is not stopped.
                if (_action.IsResult == false)
                {
                    _action = _visitor.OnVisit(_parent, property, obj, _argument);
                }
            }

            public void WriteDateTime(DataProperty property, DateTime value)
            {
                // skip
            }

            public void WriteDecimal(DataProperty property, decimal value)
            {
                // skip
            }

            public void WriteDouble(DataProperty property, double value)
            {
                // skip
            }

            public void WriteEnum(DataProperty property, Enum value, bool flags)
            {
                // skip
            }

            public void WriteFloat(DataProperty property, float value)
            {
                // skip
            }

            public void WriteGuid(DataProperty property, Guid value)
            {
                // skip
            }

            public void WriteInt(DataProperty property, int value)
            {
                // skip
            }

            public void WriteLong(DataProperty property, long value)
            {
                // skip
            }

            public void WriteObject(DataProperty property, object obj)
            {
                DataObject dataObject = obj as DataObject;
                if (dataObject != null)
                {
                    WriteDataObject(property, dataObject);
                }

            }

            /// <summary>
            /// A collection is visited as one object. Its items are not visited here.
            /// </summary>
            public void WriteCollection(DataProperty property, IDataCollection value)
            {
                DataObject dataObject = value as DataObject;
                if (dataObject != null)
                {
                    WriteDataObject(property, dataObject);
                }
            }

            public void WriteArray(DataProperty property, Array value)
            {
                // skip
            }

            public void WriteShort(DataProperty property, short value)
            {
                // skip
            }

            public void WriteString(DataProperty property, string value)
            {
                // skip
            }

        
            #endregion
        }
                #endregion

        #region Methods

        protected abstract VisitorAction OnVisit(DataObject parent, DataProperty property, DataObject obj, TArgument argument);


        /// <summary>
        /// Returns Continue when the object holds no DataObject values.
        /// </summary>
        public VisitorAction Visit(DataObject obj, TArgument argument)
        {
            VisitorWriter<TArgument> writer = new VisitorWriter<TArgument>(obj, this, argument);
            DataSerializer.Write(writer, obj);

            return writer.Action;
        }

        #endregion
    }



    /// <summary>
    /// Classic breadth-first visitor that uses a Func to perform the visit operation on each
    /// object as it goes.
    /// </summary>
    public class BreadthFirstVisitor<TArgument> : BreadthFirstVisitorBase<TArgument>
    {
        private readonly Func<DataObject, TArgument, VisitorAction> _func;

        public BreadthFirstVisitor(Func<DataObject, TArgument, VisitorAction> func)
        {
            _func = func;
        }

        /// <summary>
        /// Passes the object and argument straight to the Func and returns its action unchanged.
        /// </summary>
        protected override VisitorAction OnVisit(DataObject obj, TArgument argument)
        {
            return _func(obj, argument);
        }

    }

}
