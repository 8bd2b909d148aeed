using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// The base class for data property description visitors.
    /// </summary>
    public abstract class VisitorWriter : IDataPropertyWriter
    {
        /// <summary>
        /// Once a visit returns a result it is kept here, and every later Write call does nothing.
        /// The rest of a serialization pass cannot replace the result.
        /// </summary>
        private VisitorAction _action;
        private DataObject _visitedObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorWriter"/> class.
        /// </summary>
        protected VisitorWriter()
        {
            this._action = VisitorAction.Continue;
            this._visitedObject = null;
        }

        /// <summary>
        /// Gets the visitors current traversal action.
        /// </summary>
        public VisitorAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Gets the data object being visited.
        /// </summary>
        protected DataObject VisitedObject
        {
            get { return this._visitedObject; }
        }

        /// <summary>
        /// Saves a bool property of a data object.
        /// </summary>
        public void WriteBool(DataProperty property, bool value)
        {
            // Every scalar write follows this rule: visit only while no result is held, and store
            // what Visit returns.
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a byte property of a data object.
        /// </summary>
        public void WriteByte(DataProperty property, byte value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a byte array property of a data object.
        /// </summary>
        public void WriteByteArray(DataProperty property, byte[] buffer)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, buffer);
            }
        }

        /// <summary>
        /// Saves a byte array property of a data object.
        /// </summary>
        public void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, buffer);
            }
        }

        /// <summary>
        /// Saves a char property of a data object.
        /// </summary>
        public void WriteChar(DataProperty property, char value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a DateTime property of a data object.
        /// </summary>
        public void WriteDateTime(DataProperty property, DateTime value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a decimal property of a data object.
        /// </summary>
        public void WriteDecimal(DataProperty property, decimal value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a double property of a data object.
        /// </summary>
        public void WriteDouble(DataProperty property, double value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves an enum property of a data object.
        /// </summary>
        public void WriteEnum(DataProperty property, Enum value, bool flags)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a float property of a data object.
        /// </summary>
        public void WriteFloat(DataProperty property, float value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a Guid property of a data object.
        /// </summary>
        public void WriteGuid(DataProperty property, Guid value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves an int property of a data object.
        /// </summary>
        public void WriteInt(DataProperty property, int value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a long property of a data object.
        /// </summary>
        public void WriteLong(DataProperty property, long value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a short property of a data object.
        /// </summary>
        public void WriteShort(DataProperty property, short value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a string property of a data object.
        /// </summary>
        public void WriteString(DataProperty property, string value)
        {
            if (_action.IsResult == false)
            {
                this._action = this.Visit(property, value);
            }
        }

        /// <summary>
        /// Saves a child data object property of a data object.
        /// </summary>
        public void WriteDataObject(DataProperty property, DataObject obj)
        {
            // Child objects go through the same dispatch as any other value.
            this.WriteObject(property, obj);
        }

        /// <summary>
        /// Saves a calculated object as a local value.
        /// </summary>
        public void WriteObject(DataProperty property, object obj)
        {
            if (_action.IsResult == false)
            {
                // Collections are tested before DataObject because a collection can also be a
                // DataObject, and it must reach VisitCollection.
                IDataCollection collection = obj as IDataCollection;
                if (collection != null)
                {
                    this.VisitCollection(property, collection);
                    return;
                }

                DataObject dataObject = obj as DataObject;
                if (dataObject != null)
                {
                    // Only a result is kept. A Skip from a child does not replace the writer's
                    // action, so its siblings are still visited.
                    var visitAction = this.VisitDataObject(property, dataObject);
                    if (visitAction.IsResult)
                    {
                        this._action = visitAction;
                    }
                }
                else
                {
                    var visitAction = this.Visit(property, obj);
                    if (visitAction.IsResult)
                    {
                        this._action = visitAction;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a abstract collection property of a data object.
        /// </summary>
        public void WriteCollection(DataProperty prop, IDataCollection value)
        {
            // A non-null collection is first visited as a DataObject, which writes its own
            // properties. The cast throws if the collection is not a DataObject.
            VisitorAction visitAction = null;
            if (value != null)
            {
                visitAction = this.VisitDataObject(prop, (DataObject)value);
            }

            if (value != null && (visitAction == null || visitAction.IsContinue))
            {
                this.VisitCollection(prop, value);
            }
        }

        /// <summary>
        /// Writes an enumerable collection of data objcts.  This function does not write a reference.
        /// </summary>
        public void WriteArray(DataProperty prop, System.Array value)
        {
            // Only the first dimension is walked. Each element is dispatched like any other value,
            // so nested objects and collections are visited too.
            for (int i = 0; i < value.GetLength(0); i++)
            {
                this.WriteObject(prop, value.GetValue(i));
            }
        }

        /// <summary>
        /// Override to handle visits on data objects.
        /// </summary>
        /// <param name="property">The property for the data object.</param>
        /// <param name="dataObject">The data object being visited.</param>
        /// <returns></returns>
        protected virtual VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
        {
            // A calculated property is skipped together with everything below it.
            if (property != null && property.IsCalculated)
            {
                return VisitorAction.Skip;
            }

            if (dataObject != null)
            {
                // The owner is saved and restored around the nested write. Afterwards, the outer
                // object's remaining properties again report that object as VisitedObject.
                var lastObject = this._visitedObject;
                this._visitedObject = dataObject;
                DataSerializer.Write(this, dataObject);
                this._visitedObject = lastObject;
            }
            // Continue unless a result was found, possibly during the nested write; a Skip left
            // in the running action by a value visit is not passed on.
            return this._action.IsResult ? this._action : VisitorAction.Continue;
        }

        /// <summary>
        /// Override to handle visits of collections.
        /// </summary>
        /// <param name="property">The data object property of the collection.</param>
        /// <param name="collection">The collection.</param>
        /// <returns></returns>
        protected virtual VisitorAction VisitCollection(DataProperty property, IDataCollection collection)
        {
            if (property != null && property.IsCalculated)
            {
                return VisitorAction.Skip;
            }

            // Each item goes through WriteObject, so items that are objects or collections are
            // walked in turn.
            for (int i = 0; i < collection.Count; i++)
            {
                object item = collection[i];
                this.WriteObject(property, item);
                if (this._action.IsResult)
                {
                    break;
                }
            }
            return this._action;
        }

        /// <summary>
        /// Override to handle visits all data object members.
        /// </summary>
        protected virtual VisitorAction Visit(DataProperty property, object value)
        {
            // The property is dereferenced without a check, so it must not be null here.
            if (property.IsCalculated)
            {
                return VisitorAction.Skip;
            }
            return VisitorAction.Continue;
        }

    }
}
