/*
 * Describes a single user's share history as a data object with three registered members: a user
 * id string, a lazily created collection of ShareInfo items, and a back-reference to the owning
 * ShareHistory. A static DataType descriptor and three DataProperty descriptors are built once.
 * Generic reads, writes and serialization go through GetValue, SetValue and WriteValues, which
 * dispatch on those descriptors and fall back to the base class. The owner reference is not
 * assigned through properties. It is recorded and cleared only by the SetParent and UnsetParent
 * overrides, which the DataObject base calls when the object is attached to or detached from a
 * parent.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Shares
{
    #region ShareUserHistory

    /// <summary>
    /// One user's list of ShareInfo items, owned by a ShareHistory through the read-only Parent
    /// reference.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ShareUserHistory : global::Infragistics.Models.Data.DataObject
    {
        #region Constructor

        /// <summary>
        /// The DataTypeInstance factory lambda calls this constructor too, so every instance,
        /// however it is created, starts with ShareUserId set by Initialize.
        /// </summary>
        public ShareUserHistory()
        {
            Initialize();
        }

        #endregion
        #region Type Initialization

        /// <summary>
        /// Passed to the DataType constructor as the member-loading callback. The members are added
        /// in the order ShareUserId, ShareInfos, Parent.
        /// </summary>
        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
        {
            // Capacity equals the three members below, and that count includes Parent.
            collection.Capacity = 3;

            collection.Add(ShareUserIdProperty);
            collection.Add(ShareInfosProperty);
            collection.Add(ParentProperty);
        }

        #endregion
        #region GetDataType

        /// <summary>
        /// Every instance returns the same static descriptor.
        /// </summary>
        public override global::Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion
        #region WriteValues

        protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            // Writes the backing field directly, which holds string.Empty after construction
            // unless it has been reassigned.
            writer.WriteString(ShareUserIdProperty, _shareUserId);
            // Reads the ShareInfos getter, so writing creates an empty collection if it was never
            // touched.
            writer.WriteCollection(ShareInfosProperty, ShareInfos);
            // Writes the backing field, which is null while the object has no ShareHistory owner.
            writer.WriteDataObject(ParentProperty, _parent);
            // The base members are written after this class's three values.
            base.WriteValues(writer);
        }

        #endregion // WriteValues

        #region GetValue
        /// <summary>
        /// createDefaultInstance is not used for this class's properties, because the ShareInfos
        /// getter creates its collection anyway.
        /// </summary>
        protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            // Length filter: Parent 6, ShareInfos 10, ShareUserId 11. Equals confirms the exact
            // property.
            switch (prop.Name.Length)
            {
                case 10:
                    if (Equals(prop, ShareInfosProperty))
                    {
                        return ShareInfos;
                    }

                    break;
                case 11:
                    if (Equals(prop, ShareUserIdProperty))
                    {
                        return ShareUserId;
                    }

                    break;
                case 6:
                    if (Equals(prop, ParentProperty))
                    {
                        return Parent;
                    }

                    break;
            }
            // Reached for properties that are not declared here, and for a declared name length
            // whose Equals check fails.
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (Equals(prop, ShareInfosProperty))
                    {
                        // ShareInfos cannot be assigned as a whole; change its contents through
                        // the collection.
                        DataObjectImpl.ThrowCannotSetCollectionProperty(ShareInfosProperty.Name);
                    }

                    break;
                case 11:
                    if (Equals(prop, ShareUserIdProperty))
                    {
                        // A non-string value fails this cast with an InvalidCastException. Null
                        // passes the cast and goes on to the setter's validation.
                        ShareUserId = (global::System.String)value;
                        return;
                    }

                    break;
                case 6:
                    if (Equals(prop, ParentProperty))
                    {
                        // Generic access cannot assign Parent. It changes only through SetParent
                        // and UnsetParent below.
                        DataObjectImpl.ThrowCannotSetParentProperty(ParentProperty.Name);
                    }

                    break;
            }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Records the owner only when it is a ShareHistory; any other parent type goes to the base
        /// alone. Once a ShareHistory is recorded, attaching again reaches the already-has-a-parent
        /// path, even when it is the same one. base.SetParent runs after the local record is set.
        /// </summary>
        protected override void SetParent(global::Infragistics.Models.Data.DataObject parent, global::Infragistics.Models.Data.DataProperty property)
        {
            // The as cast yields null both for a null parent and for a parent of another type, and
            // both skip the local record.
            var v = parent as global::Infragistics.Prototypes.Model.Shares.ShareHistory;
            if (v != null)
            {
                if (_parent == null)
                {
                    if (_parent != v)
                    {

                        DataObjectImpl.SetValue(this, ParentProperty, v, null, ref _parent);
                    }
                }
                else
                {
                    DataObjectImpl.ThrowObjectAlreadyHasAParent(ParentProperty.Name);
                }
            }
            // Runs for every parent, including parents that are not a ShareHistory.
            base.SetParent(parent, property);
        }
        protected override void UnsetParent(global::Infragistics.Models.Data.DataObject parent)
        {
            // Clears the field only when the object being detached is the recorded parent,
            // compared by reference. base.UnsetParent runs in every case.
            if (ReferenceEquals(parent, _parent))
            {
                if (_parent != null)
                {

                    // The explicit type argument is needed because a bare null literal gives the
                    // compiler nothing to infer the generic type from.
                    DataObjectImpl.SetValue<global::Infragistics.Prototypes.Model.Shares.ShareHistory>(this, ParentProperty, null, null, ref _parent);
                }
            }
            base.UnsetParent(parent);
        }

        #endregion // SetValue
        #region Initialize

        private void Initialize()
        {
            // Moves ShareUserId from null to string.Empty, its registered default.
            ShareUserId = string.Empty;
        }

        #endregion
        #region DataType

        #region Fields

        /// <summary>
        /// Declared before the property fields because each of them passes DataTypeInstance to
        /// DataProperty.Create. Static field initializers run in textual order, so moving this
        /// field lower would hand them null.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
            @"Infragistics.Prototypes.Model.Shares",
            @"ShareUserHistory",
            global::Infragistics.Models.Data.DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Shares.ShareUserHistory),
            typeof(global::Infragistics.Models.Data.DataObject),
            null,
            t => new global::Infragistics.Prototypes.Model.Shares.ShareUserHistory(),
            LoadTypeMembers,
            null);

        /// <summary>
        /// The default of string.Empty matches the value Initialize assigns.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty ShareUserIdProperty = DataProperty.Create(DataTypeInstance, 
            @"ShareUserId",
            typeof(global::System.String),
            string.Empty,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        /// <summary>
        /// Registered with a null default, while the instance getter never returns null because it
        /// creates the collection on first read.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty ShareInfosProperty = DataProperty.Create(DataTypeInstance, 
            @"ShareInfos",
            typeof(global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Shares.ShareInfo>),
            null,
            (global::Infragistics.Models.Data.DataPropertyFlags)0);

        /// <summary>
        /// Flagged as owner reference, read-only and non-serialized. With no public setter,
        /// SetParent is the only place this class assigns it.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty ParentProperty = DataProperty.Create(DataTypeInstance, 
            @"Parent",
            typeof(global::Infragistics.Prototypes.Model.Shares.ShareHistory),
            null,
            (	 global::Infragistics.Models.Data.DataPropertyFlags.NotSetParent | 
	 global::Infragistics.Models.Data.DataPropertyFlags.ReadOnly | 
	 global::Infragistics.Models.Data.DataPropertyFlags.NotPersistent
	));

        #endregion // Fields

        #endregion // DataType
        #region Instance Data Members / Properties
        #region ShareUserId
        /// <summary>
        /// Holds null only until Initialize runs inside the constructor.
        /// </summary>
        private global::System.String _shareUserId;
        public global::System.String ShareUserId
        {
            get
            {
                return _shareUserId;
            }

            set
            {
                // Uses string equality, so assigning an equal string, such as "a" again, skips
                // both the validation and the SetValue call.
                if (_shareUserId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"ShareUserId");

                    DataObjectImpl.SetValue(this, ShareUserIdProperty, value, null, ref _shareUserId);
                }
            }
        }
        #endregion // ShareUserId

        #region ShareInfos
        private global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Shares.ShareInfo> _shareInfos;
        public global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Shares.ShareInfo> ShareInfos
        {
            get
            {
                // Created once and bound to this owner and ShareInfosProperty. Later reads return
                // the same instance.
                if (_shareInfos == null)
                    _shareInfos = new DataCollection<global::Infragistics.Prototypes.Model.Shares.ShareInfo>(this, ShareInfosProperty);
                return _shareInfos;
            }
        }

        #endregion // ShareInfos

        #region Parent
        /// <summary>
        /// Changed only through DataObjectImpl.SetValue, called from SetParent and UnsetParent.
        /// </summary>
        private global::Infragistics.Prototypes.Model.Shares.ShareHistory _parent;
        public global::Infragistics.Prototypes.Model.Shares.ShareHistory Parent
        {
            get
            {
                // Null until a ShareHistory attaches this object, and null again after that same
                // ShareHistory detaches it.
                return _parent;
            }
        }

        #endregion // Parent

        #endregion // Instance Data Members / Properties
    }

    #endregion // ShareUserHistory
}
