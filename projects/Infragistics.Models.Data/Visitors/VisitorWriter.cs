/*
 * Walks a data object hierarchy by posing as a property writer: VisitDataObject calls the object's
 * Write with this instance, and each typed Write method that call triggers is routed to the
 * virtual Visit, VisitDataObject or VisitCollection. Derived visitors override these and call back
 * to base. Nested objects and collections recurse through the same path, and VisitedObject is
 * saved and restored around each nested object so that it names the object whose properties are
 * being written. Progress is kept in one shared action: once it holds a Return result, every later
 * write is ignored, so the first Return ends the walk and can be read from Action.
 */
using System;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Visitors
{
    /// <summary>
    /// Data property writer to visit an data object hierarchy and extract out data property
    /// values and allow options to process each property value.
    /// </summary>
    public abstract class VisitorWriter : IDataPropertyWriter
    {
        /// <summary>
        /// Starts as Continue; typed writes overwrite it with each value visit's answer, so it can
        /// hold Skip, but a Return is never replaced because every write checks IsResult first.
        /// </summary>
        VisitorAction _action;
        /// <summary>
        /// Holds the object whose Write is running; it stays null if a caller invokes Write on a
        /// root directly rather than through VisitDataObject.
        /// </summary>
        DataObject _visitedObject;

        protected VisitorWriter()
        {
            _action = VisitorAction.Continue;
            _visitedObject = null;
        }

        /// <summary>
        /// Action that determines what to do with the data property visitor writer. Can Skip, Continue or return.
        /// </summary>
        public VisitorAction Action
        {
            get
            {
                return _action;
            }
        }

        protected DataObject VisitedObject
        {
            get
            {
                return _visitedObject;
            }
        }

        /// <summary>
        /// Same as WriteObject to be consistent with implementation of DataWriter.
        /// </summary>
        /// <param name="property">Data property being visited asociated with the current writer.</param>
        /// <param name="obj">Data object being witten/visited.</param>
        public void WriteDataObject(DataProperty property, DataObject obj)
        {
            WriteObject(property, obj);
        }

        #region IDataPropertyWriter Members

        public void WriteBool(DataProperty property, bool value)
        {
            // Each typed write below follows this pattern: once a Return is stored the value is
            // ignored, otherwise the visit's answer, Continue or Skip included, replaces the
            // shared action.
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteByte(DataProperty property, byte value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteByteArray(DataProperty property, byte[] buffer)
        {

            if (!_action.IsResult)
            {
                _action = Visit(property, buffer);
            }
        }

        /// <summary>
        /// The offset and count are not used; Visit receives the whole buffer.
        /// </summary>
        public void WriteByteArray(DataProperty property, byte[] buffer, int offset, int count)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, buffer);
            }
        }

        public void WriteChar(DataProperty property, char value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteDateTime(DataProperty property, DateTime value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteDecimal(DataProperty property, decimal value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteDouble(DataProperty property, double value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        /// <summary>
        /// The flags argument is not used; the value reaches Visit boxed as Enum.
        /// </summary>
        public void WriteEnum(DataProperty property, Enum value, bool flags)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }
        
        public void WriteFloat(DataProperty property, float value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteGuid(DataProperty property, Guid value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteInt(DataProperty property, int value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteLong(DataProperty property, long value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteShort(DataProperty property, short value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }
        
        public void WriteString(DataProperty property, string value)
        {
            if (!_action.IsResult)
            {
                _action = Visit(property, value);
            }
        }

        public void WriteObject(DataProperty property, object obj)
        {
            if (!_action.IsResult)
            {
                // Collections are tested before data objects, so an object that is both goes to
                // VisitCollection here; a null obj is neither and falls through to Visit.
                IDataCollection collection = obj as IDataCollection;
                if (collection != null)
                {
                    VisitCollection(property, collection);
                }
                else
                {
                    DataObject dataObject = obj as DataObject;
                    if (dataObject != null)
                    {
                        // Visit the data obejct to see if we should skip its children, return out or continue
                        VisitorAction action = VisitDataObject(property, dataObject);
                        // Only a Return is stored; a Skip or Continue from a nested object or from
                        // a value visit here leaves the shared action as it was, unlike the typed
                        // writes.
                        if (action.IsResult)
                        {
                            _action = action;
                            return;
                        }
                    }
                    else
                    {
                        VisitorAction action = Visit(property, obj);
                        if (action.IsResult)
                        {
                            _action = action;
                        }
                    }
                }
            }
        }

        public void WriteCollection(DataProperty prop, IDataCollection value)
        {
            VisitorAction action = null;

            // Visit the object so that if we return or skip on IDataConnection types, we
            // allow the default behavior.
            if (value != null)
            {
                // The cast requires each non-null collection written here to also be a DataObject.
                // Its own properties are visited first, and a Skip (from a calculated property) or
                // a Return stops the item walk below.
                action = VisitDataObject(prop, (DataObject)value);
            }
            
            // A null collection still reaches VisitCollection, which then only hands back the
            // current action.
            if (action == null || action.IsContinue)
            {
                VisitCollection(prop, value);
            }
        }

        public void WriteArray(DataProperty prop, Array value)
        {
            if (value != null)
            {
                // Only the first dimension is walked, each element going through WriteObject;
                // after a Return those calls do nothing, though the loop runs to the end.
                int max = value.GetLength(0);
                for (int i = 0; i < max; i++)
                {
                    WriteObject(prop, value.GetValue(i));
                }
            }
        }
        #endregion

        protected virtual VisitorAction VisitDataObject(DataProperty property, DataObject dataObject)
        {
            // Calculated properties are never descended into, and their objects are never written.
            if (property != null && property.IsCalculated)
            {
                return VisitorAction.Skip;
            }

            if (dataObject != null)
            {
                // Visit the object
                DataObject baseObject = _visitedObject;
                // Swap in the child as VisitedObject for its own property writes and restore the
                // parent afterwards, so sibling properties written after this one still report the
                // parent.
                _visitedObject = dataObject;
                dataObject.Write(this);
                _visitedObject = baseObject;
            }

            // Continue unless a Return was stored somewhere below; a Skip left in the shared
            // action by a value visit is not passed on.
            return _action.IsResult ? _action : VisitorAction.Continue;
        }

        protected virtual VisitorAction VisitCollection(DataProperty property, IDataCollection collection)
        {
            if (property != null && property.IsCalculated)
            {
                return VisitorAction.Skip;
            }

            if (collection == null)
            {
                // A null collection gives back the shared action unchanged, which may be a Skip
                // left by an earlier value.
                return _action;
            }

            // Visit all of the children
            int max = collection.Count;
            for (int i = 0; i < max; i++)
            {
                object obj = collection[i];
                WriteObject(property, obj);
                // _action also holds the last answer from a value visit, so only a Return ends
                // the loop.
                if (_action.IsResult)
                {
                    break;
                }
            }

            return _action;
        }

        protected virtual VisitorAction Visit(DataProperty property, object value)
        {
            // This is the base check that overriding visitors reach through base.Visit: calculated
            // properties answer Skip and all others Continue. Unlike the object and collection
            // visits it reads property without a null check, so property must not be null.
            if (property.IsCalculated)
            {
                return VisitorAction.Skip;
            }

            return VisitorAction.Continue;
        }
    }
}
