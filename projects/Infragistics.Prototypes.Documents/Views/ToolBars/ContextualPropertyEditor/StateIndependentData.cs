/*
 * Wraps a value with designer services so it can be written to a data object. While the first
 * scene and keyframe are being edited, the write goes through the scene editor's UpdateViewObject;
 * otherwise the setter runs directly. Equality and hashing use only Value, so two instances with
 * equal values but different services compare equal.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public struct StateIndependentData<T>
    {
        public T Value;
        private readonly ViewDesignerServices _services;

        public StateIndependentData(T value, ViewDesignerServices services)
        {
            _services = services;
            Value = value;
        }

        public static bool operator ==(StateIndependentData<T> value1, StateIndependentData<T> value2)
        {
            return value1.Value.Equals(value2.Value);
        }

        public static bool operator !=(StateIndependentData<T> value1, StateIndependentData<T> value2)
        {
            return !(value1 == value2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            return obj is StateIndependentData<T> && ((StateIndependentData<T>)obj) == this;
        }

        public void SetValueTo(DataObject obj, Action<DataObject, T> setter)
        {
            // Copied to a local because lambdas inside a struct's instance members cannot capture
            // this.
            var t = Value;
            if (_services.IsEdittingFirstSceneAndKeyframe())
                _services.SceneEditorServices.UpdateViewObject(obj,
                                                               x => setter(obj, t));
            else setter(obj, t);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
