/*
 * Holds a share record as a DataObject described by static metadata: four strings, a timestamp and
 * a child collection of SharedDocument objects. Typed properties own the backing fields. The
 * GetValue, SetValue and WriteValues overrides let the base class read, assign and serialize those
 * same members by DataProperty instead of by name. Static initializers build DataTypeInstance
 * first, then each DataProperty against it, and LoadTypeMembers lists those properties for the
 * type. The constructor runs Initialize so the string fields start as string.Empty, matching their
 * declared defaults, rather than null.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Shares
{
    #region ShareInfo

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ShareInfo : global::Infragistics.Models.Data.DataObject
    {
        #region Constructor

        /// <summary>
        /// Instances made through DataTypeInstance's factory lambda also come through here, so they
        /// get the same empty-string starting values.
        /// </summary>
        public ShareInfo()
        {
            Initialize();
        }

        #endregion
        #region Type Initialization

        /// <summary>
        /// Registers the six members with the type in a fixed order, and Capacity is presized to
        /// that count. Adding a property means raising the capacity and adding it here, in
        /// WriteValues, and in both the GetValue and SetValue switches.
        /// </summary>
        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 6;

            collection.Add(ShareIdProperty);
            collection.Add(ShareUrlProperty);
            collection.Add(SharePasswordProperty);
            collection.Add(TitleProperty);
            collection.Add(LastSharedOnProperty);
            collection.Add(SharedDocumentsProperty);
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
        /// Writes each member from its backing field, except the collection, which goes through the
        /// SharedDocuments getter. That getter creates an empty collection when none exists yet, so
        /// serializing leaves a non-null collection behind. Base members are written after this
        /// type's own.
        /// </summary>
        protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteString(ShareIdProperty, _shareId);
            writer.WriteString(ShareUrlProperty, _shareUrl);
            writer.WriteString(SharePasswordProperty, _sharePassword);
            writer.WriteString(TitleProperty, _title);
            writer.WriteDateTime(LastSharedOnProperty, _lastSharedOn);
            writer.WriteCollection(SharedDocumentsProperty, SharedDocuments);
            base.WriteValues(writer);
        }

        #endregion // WriteValues

        #region GetValue
        protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // Switching on the name length is a cheap first filter; the Equals check against the
            // static property object decides the match. The lengths are Title 5, ShareId 7,
            // ShareUrl 8, LastSharedOn 12, SharePassword 13 and SharedDocuments 15. A new property
            // whose name shares a length must be tested in the same case. Anything not matched,
            // including another type's property of equal length, falls through to base.GetValue.
            switch (prop.Name.Length)
            {
                case 5:
                    if (Equals(prop, TitleProperty))
                    {
                        return Title;
                    }

                    break;
                case 7:
                    if (Equals(prop, ShareIdProperty))
                    {
                        return ShareId;
                    }

                    break;
                case 8:
                    if (Equals(prop, ShareUrlProperty))
                    {
                        return ShareUrl;
                    }

                    break;
                case 13:
                    if (Equals(prop, SharePasswordProperty))
                    {
                        return SharePassword;
                    }

                    break;
                case 12:
                    if (Equals(prop, LastSharedOnProperty))
                    {
                        return LastSharedOn;
                    }

                    break;
                case 15:
                    if (Equals(prop, SharedDocumentsProperty))
                    {
                        // Returning through the getter rather than the field means that asking for
                        // this member creates the empty collection on first use, whatever
                        // createDefaultInstance says.
                        return SharedDocuments;
                    }

                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
        {
            // Uses the same length-then-Equals dispatch as GetValue and assigns through the public
            // setters, so the change check and string validation apply exactly as for direct
            // assignment.
            switch (prop.Name.Length)
            {
                case 5:
                    if (Equals(prop, TitleProperty))
                    {
                        // A value that is not a string throws InvalidCastException here, while
                        // null passes the cast and reaches the setter.
                        Title = (global::System.String)value;
                        return;
                    }

                    break;
                case 7:
                    if (Equals(prop, ShareIdProperty))
                    {
                        ShareId = (global::System.String)value;
                        return;
                    }

                    break;
                case 8:
                    if (Equals(prop, ShareUrlProperty))
                    {
                        ShareUrl = (global::System.String)value;
                        return;
                    }

                    break;
                case 13:
                    if (Equals(prop, SharePasswordProperty))
                    {
                        SharePassword = (global::System.String)value;
                        return;
                    }

                    break;
                case 12:
                    if (Equals(prop, LastSharedOnProperty))
                    {
                        // Unboxing requires a boxed DateTime: a null value throws
                        // NullReferenceException and any other type throws InvalidCastException.
                        LastSharedOn = (global::System.DateTime)value;
                        return;
                    }

                    break;
                case 15:
                    if (Equals(prop, SharedDocumentsProperty))
                    {
                        // The collection has no setter, so instead of assigning, this passes the
                        // property name to ThrowCannotSetCollectionProperty; contents are changed
                        // through the SharedDocuments instance itself.
                        DataObjectImpl.ThrowCannotSetCollectionProperty(SharedDocumentsProperty.Name);
                    }

                    break;
            }
            base.SetValue(prop, value);
        }


        #endregion // SetValue
        #region Initialize

        /// <summary>
        /// The backing fields start as null, and null differs from string.Empty, so each assignment
        /// here passes the setter's change check and runs validation and DataObjectImpl.SetValue.
        /// </summary>
        private void Initialize()
        {
            ShareId = string.Empty;
            ShareUrl = string.Empty;
            SharePassword = string.Empty;
            Title = string.Empty;
        }

        #endregion
        #region DataType

        #region Fields

        /// <summary>
        /// Static initializers run in textual order, so this must stay above the DataProperty
        /// fields that pass it to DataProperty.Create; moved below them, they would receive null.
        /// The factory lambda ignores its argument and builds a new instance through the
        /// constructor. LoadTypeMembers is handed over as a delegate rather than called here.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
            @"Infragistics.Prototypes.Model.Shares",
            @"ShareInfo",
            global::Infragistics.Models.Data.DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Shares.ShareInfo),
            typeof(global::Infragistics.Models.Data.DataObject),
            null,
            t => new global::Infragistics.Prototypes.Model.Shares.ShareInfo(),
            LoadTypeMembers,
            null);

        public static readonly global::Infragistics.Models.Data.DataProperty ShareIdProperty = DataProperty.Create(DataTypeInstance, 
            @"ShareId",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        public static readonly global::Infragistics.Models.Data.DataProperty ShareUrlProperty = DataProperty.Create(DataTypeInstance, 
            @"ShareUrl",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        public static readonly global::Infragistics.Models.Data.DataProperty SharePasswordProperty = DataProperty.Create(DataTypeInstance, 
            @"SharePassword",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        public static readonly global::Infragistics.Models.Data.DataProperty TitleProperty = DataProperty.Create(DataTypeInstance, 
            @"Title",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        /// <summary>
        /// DateTime.MinValue is also what an unset DateTime field holds, so the declared default
        /// and the field's starting value agree without Initialize touching it.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty LastSharedOnProperty = DataProperty.Create(DataTypeInstance, 
            @"LastSharedOn",
            typeof(global::System.DateTime),
            global::System.DateTime.MinValue,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        /// <summary>
        /// The null default reflects that the collection is created lazily by the getter rather
        /// than carried as a default value.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty SharedDocumentsProperty = DataProperty.Create(DataTypeInstance, 
            @"SharedDocuments",
            typeof(global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Shares.SharedDocument>),
            null,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        #endregion // Fields

        #endregion // DataType
        #region Instance Data Members / Properties
        #region ShareId
        private global::System.String _shareId;
        public global::System.String ShareId
        {
            get
            {
                return _shareId;
            }

            set
            {
                // An equal value returns early, skipping both validation and
                // DataObjectImpl.SetValue, so reassigning the current string does no work; the
                // string comparison is by value, not by reference.
                if (_shareId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"ShareId");

                    // The backing field is passed by ref, so the store happens inside
                    // DataObjectImpl.SetValue after the validation above rather than in this
                    // setter.
                    DataObjectImpl.SetValue(this, ShareIdProperty, value, null, ref _shareId);
                }
            }
        }
        #endregion // ShareId

        #region ShareUrl
        private global::System.String _shareUrl;
        public global::System.String ShareUrl
        {
            get
            {
                return _shareUrl;
            }

            set
            {
                if (_shareUrl != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"ShareUrl");

                    DataObjectImpl.SetValue(this, ShareUrlProperty, value, null, ref _shareUrl);
                }
            }
        }
        #endregion // ShareUrl

        #region SharePassword
        private global::System.String _sharePassword;
        public global::System.String SharePassword
        {
            get
            {
                return _sharePassword;
            }

            set
            {
                if (_sharePassword != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"SharePassword");

                    DataObjectImpl.SetValue(this, SharePasswordProperty, value, null, ref _sharePassword);
                }
            }
        }
        #endregion // SharePassword

        #region Title
        private global::System.String _title;
        public global::System.String Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"Title");

                    DataObjectImpl.SetValue(this, TitleProperty, value, null, ref _title);
                }
            }
        }
        #endregion // Title

        #region LastSharedOn
        private global::System.DateTime _lastSharedOn;
        public global::System.DateTime LastSharedOn
        {
            get
            {
                return _lastSharedOn;
            }

            set
            {
                // Strings are the only values validated, so a changed DateTime goes straight to
                // DataObjectImpl.SetValue.
                if (_lastSharedOn != value)
                {

                    DataObjectImpl.SetValue(this, LastSharedOnProperty, value, null, ref _lastSharedOn);
                }
            }
        }
        #endregion // LastSharedOn

        #region SharedDocuments
        private global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Shares.SharedDocument> _sharedDocuments;
        public global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Shares.SharedDocument> SharedDocuments
        {
            get
            {
                // Created on first read with this object and SharedDocumentsProperty, then kept in
                // the field. With no setter, the same collection instance is returned from then
                // on.
                if (_sharedDocuments == null)
                    _sharedDocuments = new DataCollection<global::Infragistics.Prototypes.Model.Shares.SharedDocument>(this, SharedDocumentsProperty);
                return _sharedDocuments;
            }
        }

        #endregion // SharedDocuments

        #endregion // Instance Data Members / Properties
    }

    #endregion // ShareInfo
}
