namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using System;
	using System.Collections.Generic;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Design;	
	/// <summary>
	/// Represents a container that is adapted to hold text or image content in multiple rows.Each <see cref="ContentListItem"/> can be selected, it is represented by a separate visible cell and its width is the width of the container itself.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ContentList : Infragistics.Prototypes.Model.Views.Controls.List
	{
		
		/// <summary>
		/// The data type representing the <see cref="ContentList"/> control type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		static ContentList()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType(ns: "Infragistics.Prototypes.IOS.Model.IOS7", name: "ContentList", kind: global::Infragistics.Models.Data.DataTypeKind.CompositeType, instanceType: typeof(ContentList), baseType: typeof(Infragistics.Prototypes.Model.Views.Controls.List), typeArguments: null, createInstanceFunc: (t) => new ContentList(), loadMembersAction: null, serializer: null);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controldesignmetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = 320.0,
				Height = double.NaN, 
				Index = 6, 
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Container,
				ControlName = Model.SR.ContentList,
				ImageResource = "IOSContentListImage",
				HasHorizontalAutoSize = true,
				SearchTerms = { Model.SR.Email },
				HasVerticalAutoSize = true

			};
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controldesignmetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Infragistics.Prototypes.IOS.Model.IOS7.ContentList"/> class.
		/// </summary>
		public ContentList() 
		{

		}
		
		///<summary>
		///Returns the <see cref="DataType"/> of the current object.
		///</summary>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
