using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models;

namespace Infragistics.Prototypes.Documents.Views
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Design : DataObject
    {
        public Design()
        {
        }
        #region DataType Refcode

        /// <summary>
        /// The DataType object corresponding to this Type.
        /// </summary>
        public readonly static DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Documents.Views", "Design", DataTypeKind.Concrete, typeof(Design), typeof(DataObject), null, (t) => new Design(), LoadTypeMembers);
        
        /// <summary>
        /// Static resources should be initialized *after DataTypeInstance*, or they will break if referenced during DataTypeInstance init.
        /// </summary>
        public readonly static DataProperty ShowOpeningAnimationExtensionProperty = DataProperty.Create(DataTypeInstance, "ShowOpeningAnimation", typeof(bool), false, DataPropertyFlags.AttachedDataClassProperty);

        public readonly static DataProperty DesignTimeOpacityExtensionProperty = DataProperty.Create(DataTypeInstance, "DesignTimeOpacity", typeof(double), 0.6, DataPropertyFlags.AttachedDataClassProperty | DataPropertyFlags.Undoable);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ShowOpeningAnimationExtensionProperty);
            collection.Add(DesignTimeOpacityExtensionProperty);
        }

        public static bool GetShowOpeningAnimation(DataObject obj)
        {
            return (bool)ShowOpeningAnimationExtensionProperty.GetValue(obj);
        }

        public static void SetShowOpeningAnimation(DataObject obj, bool value)
        {
            ShowOpeningAnimationExtensionProperty.SetValue(obj, value);
        }
        
        public static double GetDesignTimeOpacity(DataObject obj)
        {
            return (double)DesignTimeOpacityExtensionProperty.GetValue(obj);
        }

        public static void SetDesignTimeOpacity(DataObject obj, double value)
        {
            DesignTimeOpacityExtensionProperty.SetValue(obj, value);
        }       

        #endregion // DataType
    }
}
