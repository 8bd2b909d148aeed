/*
 * Declares three extension properties for design-time settings (opening animation, guides and
 * design-time opacity) that can be read and written on any DataObject through static Get/Set
 * pairs. DataTypeInstance describes the Design type to the data model, with a factory lambda and
 * LoadTypeMembers, which supplies the three properties as the type's members. Each property is
 * created against DataTypeInstance. Static field initializers run in textual order, so that field
 * must stay declared above them.
 */
using Infragistics.Models.Data;
using System;

namespace Infragistics.Prototypes.Documents.Views
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Design : DataObject
    {
        /// <summary>
        /// The factory ignores its argument and returns a fresh Design. LoadTypeMembers is handed
        /// over as a callback that fills in the member list.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Documents.Views",
            "Design",
            Infragistics.Models.Data.DataTypeKind.DataObject,
            typeof(Design),
            typeof(Infragistics.Models.Data.DataObject),
            null,
            t => { return new Design(); },
            LoadTypeMembers,
            null);

        /// <summary>
        /// The Extension flag lets the value sit on objects of other types.
        /// ScreenPartDocumentServices uses this to set ShowGuides on a ScreenPart.
        /// </summary>
        public static readonly DataProperty ShowOpeningAnimationExtensionProperty = DataProperty.Create(
            DataTypeInstance,
            "ShowOpeningAnimation",
            typeof(bool),
            false,
            DataPropertyFlags.Extension);

        public static bool GetShowOpeningAnimation(DataObject obj)
        {
            return (bool)ShowOpeningAnimationExtensionProperty.GetValue(obj);
        }

        public static void SetShowOpeningAnimation(DataObject obj, bool value)
        {
            ShowOpeningAnimationExtensionProperty.SetValue(obj, value);
        }

        /// <summary>
        /// Defaults to true, so guides show unless turned off. New screen parts turn them off.
        /// </summary>
        public static readonly DataProperty ShowGuidesExtensionProperty = DataProperty.Create(
            DataTypeInstance,
            "ShowGuides",
            typeof(bool),
            true, DataPropertyFlags.Extension);

        public static bool GetShowGuides(DataObject obj)
        {
            return (bool)ShowGuidesExtensionProperty.GetValue(obj);
        }

        public static void SetShowGuides(DataObject obj, bool value)
        {
            ShowGuidesExtensionProperty.SetValue(obj, value);
        }


        #region DesignTimeOpacity

        /// <summary>
        /// The stored type is Double with a default of 0.6, which matches the double cast in
        /// GetDesignTimeOpacity.
        /// </summary>
        public static readonly DataProperty DesignTimeOpacityExtensionProperty = DataProperty.Create(
            DataTypeInstance,
            "DesignTimeOpacity",
            typeof(Double),
            0.6,
            DataPropertyFlags.Extension);

        public static double GetDesignTimeOpacity(DataObject obj)
        {
            return (double)DesignTimeOpacityExtensionProperty.GetValue(obj);
        }

        public static void SetDesignTimeOpacity(DataObject obj, double value)
        {
            DesignTimeOpacityExtensionProperty.SetValue(obj, value);
        }

        #endregion



        /// <summary>
        /// Capacity matches the three Add calls; keep the two in step when adding a property.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(ShowOpeningAnimationExtensionProperty);
            collection.Add(ShowGuidesExtensionProperty);
            collection.Add(DesignTimeOpacityExtensionProperty);
        }

        public Design()
        {
        }

        /// <summary>
        /// Every instance reports the one shared static descriptor.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
