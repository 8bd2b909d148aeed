/*
 * Declares two extension properties that copy-paste code can attach to any DataObject without
 * changing the object's own type: a Position and a WasCut flag, both flagged NotPersistent. The
 * static DataType registers the two property descriptors through LoadTypeMembers. The typed Get
 * and Set pairs wrap the untyped GetValue and SetValue calls on those descriptors and cast the
 * stored value back.
 */
using System;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal static class CopyPasteEditorInternals
    {
        #region Type extensions

        #region Position

        /// <summary>
        /// The cast relies on the descriptor holding Position values; the default registered for
        /// the property is default(Position).
        /// </summary>
        public static Position GetPosition(Infragistics.Models.Data.DataObject obj)
        {
            return (Position)PositionExtensionProperty.GetValue(obj);
        }

        public static void SetPosition(Infragistics.Models.Data.DataObject obj, Position value)
        {
            PositionExtensionProperty.SetValue(obj, value);
        }

        #endregion // Position

        #region WasCut

        /// <summary>
        /// The unboxing cast needs a bool in the slot; the registered default is false.
        /// </summary>
        public static bool GetWasCut(Infragistics.Models.Data.DataObject obj)
        {
            return (bool)WasCutExtensionProperty.GetValue(obj);
        }

        public static void SetWasCut(Infragistics.Models.Data.DataObject obj, bool value)
        {
            WasCutExtensionProperty.SetValue(obj, value);
        }

        #endregion // WasCut

        #endregion // Type extensions

        #region Type definition

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above the
        /// property fields, which pass DataTypeInstance to DataProperty.Create. The factory is
        /// ThrowCreateInstanceNotSupported, so this type only holds extension members and is not
        /// instantiated.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views", "CopyPasteEditorInternals", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(CopyPasteEditorInternals), typeof(Infragistics.Models.Data.DataObject), (System.Type[])null, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, (Infragistics.Models.Data.Serialization.DataSerializer)null); // CopyPasteEditorInternals

        /// <summary>
        /// Capacity matches the two members added below. A new extension property has to be added
        /// to this list and the capacity raised to match.
        /// </summary>
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;

            collection.Add(PositionExtensionProperty); // Position
            collection.Add(WasCutExtensionProperty); // WasCut
        }

        #region Property definition

        #region Position

        /// <summary>
        /// The Extension flag lets the property be set on objects of other types. NotPersistent
        /// keeps the property off the persisted form of the data.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty PositionExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Position", Infragistics.Prototypes.Model.Primitives.PositionDataType.Instance,
            default(Position),
            (Infragistics.Models.Data.DataPropertyFlags.Extension | Infragistics.Models.Data.DataPropertyFlags.None | Infragistics.Models.Data.DataPropertyFlags.NotPersistent));

        #endregion // Position

        #region WasCut

        /// <summary>
        /// Uses the same flags as Position; the value type is given as typeof(bool) rather than a
        /// DataType instance.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty WasCutExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "WasCut", typeof(bool),
            false,
            (Infragistics.Models.Data.DataPropertyFlags.Extension | Infragistics.Models.Data.DataPropertyFlags.None | Infragistics.Models.Data.DataPropertyFlags.NotPersistent));

        #endregion // WasCut

        #endregion // Property definition

        #endregion // Type definition
    }
}
