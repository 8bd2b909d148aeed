/*
 * Holds three boolean flags as a DataObject described by static metadata. Typed properties sit
 * over backing fields, and the GetValue, SetValue and WriteValues overrides reach the same fields
 * by DataProperty. All three default to false, which is also what an unset bool field holds, so
 * the constructor needs no initialization step. DataTypeInstance is built before the property
 * fields that reference it, and LoadTypeMembers registers the three properties with the type.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Shares
{
    #region ShareOptions

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ShareOptions : global::Infragistics.Models.Data.DataObject
    {
        #region Constructor

        public ShareOptions()
        {
        }

        #endregion
        #region Type Initialization

        /// <summary>
        /// Capacity 3 matches the three Add calls. A new flag must be added here, in WriteValues,
        /// and in both dispatch switches.
        /// </summary>
        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 3;

            collection.Add(EnableCodeGenProperty);
            collection.Add(ShowAnnotationsProperty);
            collection.Add(HighlightInteractionsProperty);
        }

        #endregion
        #region GetDataType

        public override global::Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
        #region WriteValues

        /// <summary>
        /// Writes straight from the backing fields, then lets the base class write its members.
        /// </summary>
        protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteBool(EnableCodeGenProperty, _enableCodeGen);
            writer.WriteBool(ShowAnnotationsProperty, _showAnnotations);
            writer.WriteBool(HighlightInteractionsProperty, _highlightInteractions);
            base.WriteValues(writer);
        }

        #endregion // WriteValues

        #region GetValue
        protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // The name length selects the case: EnableCodeGen 13, ShowAnnotations 15,
            // HighlightInteractions 21. The Equals check then confirms the exact property, and
            // anything else goes to base.GetValue. The returned bool is boxed to object.
            switch (prop.Name.Length)
            {
                case 13:
                    if (Equals(prop, EnableCodeGenProperty))
                    {
                        return EnableCodeGen;
                    }

                    break;
                case 15:
                    if (Equals(prop, ShowAnnotationsProperty))
                    {
                        return ShowAnnotations;
                    }

                    break;
                case 21:
                    if (Equals(prop, HighlightInteractionsProperty))
                    {
                        return HighlightInteractions;
                    }

                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
        {
            // Same dispatch as GetValue, with assignment through the public setters so the change
            // check applies. Unboxing to bool throws NullReferenceException on null and
            // InvalidCastException on any other type.
            switch (prop.Name.Length)
            {
                case 13:
                    if (Equals(prop, EnableCodeGenProperty))
                    {
                        EnableCodeGen = (global::System.Boolean)value;
                        return;
                    }

                    break;
                case 15:
                    if (Equals(prop, ShowAnnotationsProperty))
                    {
                        ShowAnnotations = (global::System.Boolean)value;
                        return;
                    }

                    break;
                case 21:
                    if (Equals(prop, HighlightInteractionsProperty))
                    {
                        HighlightInteractions = (global::System.Boolean)value;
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
        /// Must stay above the DataProperty fields, since static initializers run in textual order
        /// and each of those fields passes this instance to DataProperty.Create.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
            @"Infragistics.Prototypes.Model.Shares",
            @"ShareOptions",
            global::Infragistics.Models.Data.DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Shares.ShareOptions),
            typeof(global::Infragistics.Models.Data.DataObject),
            null,
            t => new global::Infragistics.Prototypes.Model.Shares.ShareOptions(),
            LoadTypeMembers,
            null);

        public static readonly global::Infragistics.Models.Data.DataProperty EnableCodeGenProperty = DataProperty.Create(DataTypeInstance, 
            @"EnableCodeGen",
            typeof(global::System.Boolean),
            false,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        public static readonly global::Infragistics.Models.Data.DataProperty ShowAnnotationsProperty = DataProperty.Create(DataTypeInstance, 
            @"ShowAnnotations",
            typeof(global::System.Boolean),
            false,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        public static readonly global::Infragistics.Models.Data.DataProperty HighlightInteractionsProperty = DataProperty.Create(DataTypeInstance, 
            @"HighlightInteractions",
            typeof(global::System.Boolean),
            false,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        #endregion // Fields

        #endregion // DataType
        #region Instance Data Members / Properties
        #region EnableCodeGen
        private global::System.Boolean _enableCodeGen;
        public global::System.Boolean EnableCodeGen
        {
            get
            {
                return _enableCodeGen;
            }

            set
            {
                // Setting the current value returns early, so DataObjectImpl.SetValue runs only on
                // a real change; there is no validation step for booleans.
                if (_enableCodeGen != value)
                {

                    // The field is passed by ref, so the store happens inside
                    // DataObjectImpl.SetValue rather than in this setter; ShowAnnotations and
                    // HighlightInteractions follow the same pattern.
                    DataObjectImpl.SetValue(this, EnableCodeGenProperty, value, null, ref _enableCodeGen);
                }
            }
        }
        #endregion // EnableCodeGen

        #region ShowAnnotations
        private global::System.Boolean _showAnnotations;
        public global::System.Boolean ShowAnnotations
        {
            get
            {
                return _showAnnotations;
            }

            set
            {
                if (_showAnnotations != value)
                {

                    DataObjectImpl.SetValue(this, ShowAnnotationsProperty, value, null, ref _showAnnotations);
                }
            }
        }
        #endregion // ShowAnnotations

        #region HighlightInteractions
        private global::System.Boolean _highlightInteractions;
        public global::System.Boolean HighlightInteractions
        {
            get
            {
                return _highlightInteractions;
            }

            set
            {
                if (_highlightInteractions != value)
                {

                    DataObjectImpl.SetValue(this, HighlightInteractionsProperty, value, null, ref _highlightInteractions);
                }
            }
        }
        #endregion // HighlightInteractions

        #endregion // Instance Data Members / Properties
    }

    #endregion // ShareOptions
}
