namespace Infragistics.Prototypes.IOS.Design {
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using System;
    using System.CodeDom.Compiler;

    
    /// <summary>
    /// Represents the definition of the
    /// 'Infragistics.Prototypes.IOS.Design.BindingsIOS7' type.
    /// </summary>
    public static partial class BindingsIOS7 {
        
        /// <summary>
        /// Gets the metadata about the
        /// 'Infragistics.Prototypes.IOS.Design.BindingsIOS7' type
        /// as represented by an
        /// <see cref="T:Infragistics.Models.Data.DataType"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Design", "BindingsIOS7", DataTypeKind.ValueType, typeof(BindingsIOS7), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
    }

}
