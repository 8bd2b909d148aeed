/*
 * Makes a Content's Width and Height editable as a single property of type Data, defined only for
 * Content objects. GetValue copies the two sizes into a new Data value, and SetValue writes them
 * back unless the value's IgnoreSetter is set. ConvertFrom passes Data values through and turns
 * anything else into null. Data compares and hashes only by Width and Height.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Type = System.Type;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Exposes a Content's width and height together as one editable Data value.
    /// </summary>
    public class CanvasSizeEditableProperty : EditablePropertyBase
    {
        public const string CanvasSizeEditablePropertyName = "CanvasSizeEditableProperty";

        public override string Name
        {
            get { return CanvasSizeEditablePropertyName; }
        }

        public override Type PropertyType
        {
            get { return typeof(Data); }
        }

        public override object GetValue(object obj)
        {
            // A non-Content object gives null rather than an empty Data value.
            var canvasContent = obj as Content;

            if (canvasContent == null)
                return null;

            return new Data
                       {
                           Width = canvasContent.Width, Height = canvasContent.Height
                       };
        }

        public override void SetValue(object obj, object value)
        {
            var canvasContent = obj as Content;
            // Unboxing cast done before any check: a null value throws NullReferenceException and
            // a value of another type throws InvalidCastException, even when obj is not a Content.
            var canvasSize = (Data )value;

            // A value with IgnoreSetter set is never written back to the content.
            if (canvasContent == null || canvasSize.IgnoreSetter)
                return;

            // Width and Height are assigned one after the other, as two separate property sets.
            canvasContent.Width = canvasSize.Width;
            canvasContent.Height = canvasSize.Height;
        }

        public override bool IsDefinedFor(object obj)
        {
            bool isDefined = obj is Content;

            return isDefined;
        }

        public override object ConvertFrom(object value, IMetadataService metadataService)
        {
            if (value is Data)
            {
                return value;
            }

            return null;
        }

        public struct Data
        {
            public int Width;
            public int Height;
            public bool IgnoreSetter;

            /// <summary>
            /// Equality compares only Width and Height; IgnoreSetter is ignored.
            /// </summary>
            public static bool operator ==(Data value1, Data value2)
            {
                return value1.Width == value2.Width && value1.Height == value2.Height;
            }

            public static bool operator !=(Data value1, Data value2)
            {
                return !(value1 == value2);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                
                // Uses the == operator above, so two Data values that differ only in IgnoreSetter
                // are equal.
                return (obj is Data) && ((Data)obj == this);
            }

            public override int GetHashCode()
            {
                // Packs the low 16 bits of each dimension, for example 1024 x 768 gives (1024 <<
                // 16) | 768; sizes that differ only above 65535 share a hash.
                return ((Width & 0xffff)<< 16 | (Height & 0xffff));
            }

        }

    }
}
