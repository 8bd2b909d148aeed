using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Design
{
	#region ListDesignMetadata Type Declaration
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ListDesignMetadata : ContainerDesignMetadata
    {
		#region Type Definition code
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Design", 
			"ListDesignMetadata", 
			DataTypeKind.CompositeType, 
			typeof(ListDesignMetadata), 
			typeof(ContainerDesignMetadata), 
			null, 
			(t) => new ListDesignMetadata(), 
			LoadTypeMembers, 
			null
		);

		public ListDesignMetadata()
		{
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(TemplateEditModeExtensionProperty);
		}
		
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion

		#region Extension Members
		#region TemplateEditModeExtensionProperty
		public static readonly DataProperty TemplateEditModeExtensionProperty = DataProperty.Create(DataTypeInstance, "TemplateEditMode", typeof(bool),  (bool)false, (DataPropertyFlags)(DataPropertyFlags.None |DataPropertyFlags.None |DataPropertyFlags.Extension));

		public static bool GetTemplateEditMode(DataObject obj)
		{
			return (bool)TemplateEditModeExtensionProperty.GetValue(obj);
		}

		public static void SetTemplateEditMode(DataObject obj, bool value)
		{
			TemplateEditModeExtensionProperty.SetValue(obj, value);
		}
		#endregion
		#endregion
    }
	#endregion
}
