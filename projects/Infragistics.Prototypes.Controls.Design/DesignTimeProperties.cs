namespace Infragistics.Prototypes.Controls.Design
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DesignTimeProperties : Infragistics.Models.Data.DataObject
    {
        static System.Func<Infragistics.Models.Data.DataType, object> m = new System.Func<Infragistics.Models.Data.DataType, object>((Infragistics.Models.Data.DataType t) =>
        {
            return new Infragistics.Prototypes.Controls.Design.DesignTimeProperties();
        });

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Controls.Design", "DesignTimeProperties", DataTypeKind.@Object, typeof(Infragistics.Prototypes.Controls.Design.DesignTimeProperties), typeof(Infragistics.Models.Data.DataObject), null, DesignTimeProperties.m, DesignTimeProperties.LoadTypeMembers, null);
        public static readonly Infragistics.Models.Data.DataProperty OpacityExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Opacity", typeof(double), 0.0, DataPropertyFlags.Readable | DataPropertyFlags.Basic | DataPropertyFlags.TwoWayBinding | DataPropertyFlags.Extension);
        public static readonly Infragistics.Models.Data.DataProperty IsVisibleExtensionProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "IsVisible", typeof(bool), true, DataPropertyFlags.Readable | DataPropertyFlags.Basic | DataPropertyFlags.TwoWayBinding | DataPropertyFlags.Extension);

        public DesignTimeProperties()
        {
        }

        public static double GetOpacity(Infragistics.Models.Data.DataObject obj)
        {
            return (double)((object)DesignTimeProperties.OpacityExtensionProperty.GetValue(obj));
        }

        public static void SetOpacity(Infragistics.Models.Data.DataObject obj, double value)
        {
            DesignTimeProperties.OpacityExtensionProperty.SetValue(obj, value);
        }

        public static bool GetIsVisible(Infragistics.Models.Data.DataObject obj)
        {
            return (bool)((object)DesignTimeProperties.IsVisibleExtensionProperty.GetValue(obj));
        }

        public static void SetIsVisible(Infragistics.Models.Data.DataObject obj, bool value)
        {
            DesignTimeProperties.IsVisibleExtensionProperty.SetValue(obj, value);
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(DesignTimeProperties.OpacityExtensionProperty);
            collection.Add(DesignTimeProperties.IsVisibleExtensionProperty);
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
