/*
 * Holds a pair of strings, UserId and Key, as a DataObject whose members are described by static
 * metadata. They can be reached through typed properties or through the GetValue, SetValue and
 * WriteValues overrides that the base class calls by DataProperty. The constructor runs Initialize
 * so both fields start as string.Empty, matching their declared defaults. Every later change
 * passes through ValidateStringValue and DataObjectImpl.SetValue.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Shares
{
    #region ShareUserInfo

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ShareUserInfo : global::Infragistics.Models.Data.DataObject
    {
        #region Constructor

        public ShareUserInfo()
        {
            Initialize();
        }

        #endregion
        #region Type Initialization

        /// <summary>
        /// Capacity 2 matches the two properties registered; their order here, UserId then Key, is
        /// also the order WriteValues uses.
        /// </summary>
        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(UserIdProperty);
            collection.Add(KeyProperty);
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
            writer.WriteString(UserIdProperty, _userId);
            writer.WriteString(KeyProperty, _key);
            base.WriteValues(writer);
        }

        #endregion // WriteValues

        #region GetValue
        protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // Key has length 3 and UserId length 6, so each case holds one candidate. The Equals
            // check still guards against another type's property of the same length, which falls
            // through to base.GetValue.
            switch (prop.Name.Length)
            {
                case 3:
                    if (Equals(prop, KeyProperty))
                    {
                        return Key;
                    }

                    break;
                case 6:
                    if (Equals(prop, UserIdProperty))
                    {
                        return UserId;
                    }

                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        /// <summary>
        /// Assigns through the public setters so validation applies; a non-string value throws
        /// InvalidCastException, while null passes the cast and reaches the setter.
        /// </summary>
        protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 3:
                    if (Equals(prop, KeyProperty))
                    {
                        Key = (global::System.String)value;
                        return;
                    }

                    break;
                case 6:
                    if (Equals(prop, UserIdProperty))
                    {
                        UserId = (global::System.String)value;
                        return;
                    }

                    break;
            }
            base.SetValue(prop, value);
        }


        #endregion // SetValue
        #region Initialize

        /// <summary>
        /// The fields start null, which differs from string.Empty, so both assignments pass the
        /// change check and go through validation and DataObjectImpl.SetValue.
        /// </summary>
        private void Initialize()
        {
            UserId = string.Empty;
            Key = string.Empty;
        }

        #endregion
        #region DataType

        #region Fields

        /// <summary>
        /// Kept above UserIdProperty and KeyProperty because static initializers run in textual
        /// order and both pass this instance to DataProperty.Create.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
            @"Infragistics.Prototypes.Model.Shares",
            @"ShareUserInfo",
            global::Infragistics.Models.Data.DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Shares.ShareUserInfo),
            typeof(global::Infragistics.Models.Data.DataObject),
            null,
            t => new global::Infragistics.Prototypes.Model.Shares.ShareUserInfo(),
            LoadTypeMembers,
            null);

        public static readonly global::Infragistics.Models.Data.DataProperty UserIdProperty = DataProperty.Create(DataTypeInstance, 
            @"UserId",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        public static readonly global::Infragistics.Models.Data.DataProperty KeyProperty = DataProperty.Create(DataTypeInstance, 
            @"Key",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        #endregion // Fields

        #endregion // DataType
        #region Instance Data Members / Properties
        #region UserId
        private global::System.String _userId;
        public global::System.String UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                // An equal value returns early, skipping validation and the store. Otherwise the
                // value is validated under the name UserId before DataObjectImpl.SetValue writes
                // the backing field through the ref argument; Key below works the same way.
                if (_userId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"UserId");

                    DataObjectImpl.SetValue(this, UserIdProperty, value, null, ref _userId);
                }
            }
        }
        #endregion // UserId

        #region Key
        private global::System.String _key;
        public global::System.String Key
        {
            get
            {
                return _key;
            }

            set
            {
                if (_key != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"Key");

                    DataObjectImpl.SetValue(this, KeyProperty, value, null, ref _key);
                }
            }
        }
        #endregion // Key

        #endregion // Instance Data Members / Properties
    }

    #endregion // ShareUserInfo
}
