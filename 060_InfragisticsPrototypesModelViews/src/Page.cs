/*
 * Page is a View subtype with no properties of its own, registered as data type "Page" with a
 * parameterless factory. It supplies a ViewBindScope over itself as its bind scope, and its static
 * constructor attaches root model metadata carrying a version string to the type.
 */
using Infragistics.Models.Data.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    // <summary>
    // A Page represents a single mobile IOS screen.
    // </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Page : View
    {
        // <summary>
        // DataType of the Page type.
        // </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Page", DataTypeKind.CompositeType, typeof(Page), typeof(View), null, (t) => new Page());
        protected override global::Infragistics.Prototypes.Model.Views.IBindScope CreateBindScope()
        {
            return new ViewBindScope(this);
        }

        static Page()
        {
            // Capacity 1 matches the single RootModelMetadata added below.
            DataObjectImpl.SetMetadataCapacity(Page.DataTypeInstance, 1);
            var __rootMetadata = new RootModelMetadata();
            __rootMetadata.Version = "28";
            DataObjectImpl.AddMetadata(Page.DataTypeInstance, __rootMetadata);
        }

        public Page()
        {
        }

        public override DataType GetDataType()
        {
            return Page.DataTypeInstance;
        }
    }
}
