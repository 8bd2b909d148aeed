/*
 * Holds a table of contents as a single Root TocEntry inside a DataObject. Root is exposed through
 * a typed property and through the GetValue, SetValue and WriteValues overrides that the base
 * class calls by DataProperty. Root starts null, matching its declared default, and is written as
 * a nested data object rather than a scalar.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Shares
{
    #region Toc

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Toc : global::Infragistics.Models.Data.DataObject
    {
        #region Constructor

        public Toc()
        {
        }

        #endregion
        #region Type Initialization

        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(RootProperty);
        }

        #endregion
        #region GetDataType

        public override global::Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
        #region WriteValues

        protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            // Writes the nested TocEntry from the field, so a null Root is handed to
            // WriteDataObject as null; base members follow.
            writer.WriteDataObject(RootProperty, _root);
            base.WriteValues(writer);
        }

        #endregion // WriteValues

        #region GetValue
        protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // Root is the only member, with a name length of 4, and other properties go to
            // base.GetValue. createDefaultInstance is only forwarded there, so an unset Root comes
            // back null.
            switch (prop.Name.Length)
            {
                case 4:
                    if (Equals(prop, RootProperty))
                    {
                        return Root;
                    }

                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (Equals(prop, RootProperty))
                    {
                        // A value that is not a TocEntry throws InvalidCastException, while null
                        // passes the cast and reaches the setter.
                        Root = (global::Infragistics.Prototypes.Model.Shares.TocEntry)value;
                        return;
                    }

                    break;
            }
            base.SetValue(prop, value);
        }


        #endregion // SetValue
        #region DataType

        #region Fields

        /// <summary>
        /// Stays above RootProperty because static initializers run in textual order and
        /// RootProperty passes this instance to DataProperty.Create.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
            @"Infragistics.Prototypes.Model.Shares",
            @"Toc",
            global::Infragistics.Models.Data.DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Shares.Toc),
            typeof(global::Infragistics.Models.Data.DataObject),
            null,
            t => new global::Infragistics.Prototypes.Model.Shares.Toc(),
            LoadTypeMembers,
            null);

        public static readonly global::Infragistics.Models.Data.DataProperty RootProperty = DataProperty.Create(DataTypeInstance, 
            @"Root",
            typeof(global::Infragistics.Prototypes.Model.Shares.TocEntry),
            null,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        #endregion // Fields

        #endregion // DataType
        #region Instance Data Members / Properties
        #region Root
        private global::Infragistics.Prototypes.Model.Shares.TocEntry _root;
        public global::Infragistics.Prototypes.Model.Shares.TocEntry Root
        {
            get
            {
                return _root;
            }

            set
            {
                // Uses reference comparison: assigning the same TocEntry instance does nothing,
                // while a different instance is stored even if it holds equal data.
                // SetDataObjectValue handles this object-typed member where the scalar properties
                // in the other types use SetValue.
                if (!ReferenceEquals(_root, value))
                {
                    DataObjectImpl.SetDataObjectValue(this, RootProperty, value, null, ref _root);
                }
            }
        }
        #endregion // Root

        #endregion // Instance Data Members / Properties
    }

    #endregion // Toc
}
