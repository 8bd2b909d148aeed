#region Namespaces

using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

#endregion

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal static class SceneInternals
    {
        #region Data model

    	#region SceneInternals

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions", "SceneInternals", DataTypeKind.CompositeType, typeof(global::Infragistics.Prototypes.Model.Views.Interactions.SceneInternals), typeof(DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, (t, c) => LoadTypeMembers(t, c), null);

        #endregion // SceneInternals

        // Data Members

        // SceneManagerExtension
        public static readonly DataProperty SceneManagerExtensionProperty = DataProperty.Create(DataTypeInstance, "SceneManager", typeof(object), null, DataPropertyFlags.Extension | DataPropertyFlags.Transient | DataPropertyFlags.NotCloneable);

        // AppliedScenesExtension
        public static readonly DataProperty AppliedScenesExtensionProperty = DataProperty.Create(DataTypeInstance, "AppliedScenes", typeof(object), null, DataPropertyFlags.Extension | DataPropertyFlags.Transient | DataPropertyFlags.NotCloneable);



        public static object GetSceneManager(DataObject obj)
        {
            return SceneManagerExtensionProperty.GetValue(obj);
        }

        public static void SetSceneManager(DataObject obj, object value)
        {
            SceneManagerExtensionProperty.SetValue(obj, value);
        }

        public static object GetAppliedScenes(DataObject obj)
        {
            return AppliedScenesExtensionProperty.GetValue(obj);
        }

        public static void SetAppliedScenes(DataObject obj, object value)
        {
            AppliedScenesExtensionProperty.SetValue(obj, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(SceneManagerExtensionProperty);
            collection.Add(AppliedScenesExtensionProperty);

        }

        #endregion // Data model
    }
}
