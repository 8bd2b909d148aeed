namespace Infragistics.Models.Presentation
{
    using Data;
    using System.CodeDom.Compiler;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    static class RenderInternals
    {
        public static readonly DataType DataTypeInstance = new DataType(
                "Infragistics.Models.Presentation",
                "RenderInternals",
                DataTypeKind.CompositeType,
                typeof(RenderInternals),
                typeof(DataObject),
                null,
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                LoadTypeMembers,
                null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ElementBindingsExtensionProperty);
        }

    		
    		public static readonly DataProperty ElementBindingsExtensionProperty = DataProperty.Create(DataTypeInstance, "ElementBindings", typeof(object), null, DataPropertyFlags.Extension);
    		
    		public static object GetElementBindings(DataObject obj)
    		{
    			return ElementBindingsExtensionProperty.GetValue(obj);
    		}
    		
    		public static void SetElementBindings(DataObject obj, object value)
    		{
    			ElementBindingsExtensionProperty.SetValue(obj, value);
    		}
    		

    }
}
