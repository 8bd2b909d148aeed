using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Model.Design;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Base class for the mock control models.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class MockBase : Infragistics.Prototypes.Model.Views.Control
	{
		private string _mockType;
		
		/// <summary>
		/// The type instance for the MockBase type.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Gets the <see cref="Infragistics.Models.Data.DataType"/> for the dynamic instance.
		/// </summary>
		/// <returns>The <see cref="Infragistics.Models.Data.DataType"/> instance.</returns>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
		
		/// <summary>
		/// The data property definition for the <see cref="MockType"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty MockTypeProperty;
		
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		private void Initialize()
		{
			this.MockType = string.Empty;
		}
		
		static MockBase()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "MockBase", global::Infragistics.Models.Data.DataTypeKind.Class, typeof(global::Infragistics.Prototypes.Model.Views.Controls.MockBase), typeof(global::Infragistics.Prototypes.Model.Views.Control), null, global::Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, (t, collection) => LoadTypeMembers(t, collection), null);
			MockTypeProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "MockType", typeof(global::System.String), string.Empty, 0);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, new global::Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = 32,
				Height = 32,
				Category = global::Infragistics.Prototypes.Model.Views.Design.ControlCategory.Mockups,
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.UpAndDown | Infragistics.Prototypes.Model.Design.ResizeDirections.LeftAndRight,
				ResizeKeepsProportions = false,
			});
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(global::Infragistics.Prototypes.Model.Views.Controls.MockBase.MockTypeProperty, 1);
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(global::Infragistics.Prototypes.Model.Views.Controls.MockBase.MockTypeProperty, new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata()
			{
				SetOperationDisplaysInTimeline = true,
				Description = SR.ElementType,
			});
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MockBase"/> class.
		/// </summary>
		public MockBase()
		{
			this.Initialize();
		}
		
		public static string GetResourceKey(string description, MockElementControlPickerDefinition[] elements)
		{
			var def = elements.FirstOrDefault(element => element.Description == description);
			if (def != null)
				return def.Name;
			return string.Empty;
		}
		
		protected static void LoadDefault(global::Infragistics.Models.Data.DataObject obj)
		{
			MockBase mock = (MockBase)obj;
			mock.MockType = mock.Definitions.First().Description;
		}
		
		public virtual MockElementControlPickerDefinition[] Definitions
		{
			get { return new MockElementControlPickerDefinition[0]; }
		}
		
		/// <summary>
		/// The picture of the chosen mock kind: the catalog's resource for the entry named <see cref="MockType"/>, or null.
		/// </summary>
		public object Resource
		{
			get
			{
				var definition = MockControlCatalog.GetMockControlDefinition(this.MockType);
				return definition != null ? definition.Resource : null;
			}
		}
		
		/// <summary>
		/// Loads the members for the given type.
		/// </summary>
		private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(MockTypeProperty);
		}
		
		/// <summary>
		/// Writes the serialized values of this instance.
		/// </summary>
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			writer.WriteString(Infragistics.Prototypes.Model.Views.Controls.MockBase.MockTypeProperty, this._mockType);
			base.WriteValues(writer);
		}
		
		/// <summary>
		/// Gets the value for the specified <see cref="Infragistics.Models.Data.DataProperty"/>.
		/// </summary>
		protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 8:
				{
					if ((object)prop == Infragistics.Prototypes.Model.Views.Controls.MockBase.MockTypeProperty) { return this.MockType; }
					break;
				}
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		
		/// <summary>
		/// Sets the value for the specified <see cref="Infragistics.Models.Data.DataProperty"/>.
		/// </summary>
		protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 8:
				{
					if ((object)prop == Infragistics.Prototypes.Model.Views.Controls.MockBase.MockTypeProperty) { this.MockType = (System.String)value; return; }
					break;
				}
			}
			base.SetValue(prop, value);
		}
		
		/// <summary>
		/// Gets or sets the value of the MockType property.
		/// </summary>
		public string MockType
		{
			get
			{
				return this._mockType;
			}
			set
			{
				if (this._mockType != value)
				{
					Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "MockType");
					Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.Controls.MockBase.MockTypeProperty, value, null, ref this._mockType);
				}
			}
		}
	}
}
