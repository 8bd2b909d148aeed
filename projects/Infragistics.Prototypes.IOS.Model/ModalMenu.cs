using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.ComponentModel;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model
{
	// Auto-generated model code
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ModalMenu : Infragistics.Prototypes.Model.Views.CompositeControl
	{
		#region Data

		
		/// <summary>
		/// Defines the <see cref="DataType"/> object which exposes metadata to the <see cref="Infragistics.Models.Data.DataObject" /> system.
		/// </summary>
		
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Overlay"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty OverlayProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="ButtonsOverlay"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty ButtonsOverlayProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Title"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty TitleProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Delete"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty DeleteProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Cancel"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty CancelProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Button1"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty Button1Property;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Button2"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty Button2Property;

		/// <summary>
		/// Defines the extension <see cref="DataProperty"/> used to mark an object instance as a ModalMenu.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty IsModalMenuExtensionProperty;
		private Rectangle _overlay;
		private Rectangle _buttonsOverlay;
		private Label _title;
		private ActionSheetButton _delete;
		private ActionSheetButton _cancel;
		private ActionSheetButton _button1;
		private ActionSheetButton _button2;
		#endregion //Data					

		#region Model
		private static void LoadDefault(Infragistics.Models.Data.DataObject obj)
		{
			var o = (ModalMenu)obj;		
			o.Title = new Label { 
				Text=SR.Title, 
				Foreground=Colors.White,
				Align=System.Windows.TextAlignment.Center
			};
			o.Overlay = new Rectangle {
				Background = Color.FromArgb(127,0,0,0),
				Thickness = new System.Windows.Thickness(0) 
			};
			o.ButtonsOverlay = new Rectangle {
				Background = Color.FromArgb(153,0,0,0),
				Color = Color.FromArgb(204,0,0,0),
				Thickness = new System.Windows.Thickness(0,1,0,0) 
			};
			o.Delete = new ActionSheetButton { ButtonType="Delete" };
			o.Delete.InitButton(o.Delete.ButtonType);
			o.Button1 = new ActionSheetButton { ButtonType="Normal" };
			o.Button1.InitButton(o.Button1.ButtonType);
			o.Button2 = new ActionSheetButton { ButtonType="Normal" };
			o.Button2.InitButton(o.Button2.ButtonType);
			o.Cancel = new ActionSheetButton { ButtonType="Cancel" };
			o.Cancel.InitButton(o.Cancel.ButtonType);
		}

		/// <summary>
		/// Static constructor used to initialize the
		/// <see cref="DataType"/> exposed by this object and
		/// to register metadata used by the runtime.
		/// </summary>
		static ModalMenu()
		{
			DataTypeInstance = new Infragistics.Models.Data.DataType(
				"Infragistics.Prototypes.IOS.Model", 
				"ModalMenu",
				Infragistics.Models.Data.DataTypeKind.CompositeType, 
				typeof(ModalMenu), 
				typeof(Infragistics.Prototypes.Model.Views.CompositeControl),
				null, 
				t => new ModalMenu(),
				LoadTypeMembers, 
				null);

			OverlayProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Overlay",
				typeof(Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			ButtonsOverlayProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"ButtonsOverlay",
				typeof(Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			TitleProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Title",
				typeof(Infragistics.Prototypes.IOS.Model.Label),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			DeleteProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Delete",
				typeof(Infragistics.Prototypes.IOS.Model.ActionSheetButton),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			CancelProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Cancel",
				typeof(Infragistics.Prototypes.IOS.Model.ActionSheetButton),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			Button1Property = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Button1",
				typeof(Infragistics.Prototypes.IOS.Model.ActionSheetButton),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			Button2Property = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Button2",
				typeof(Infragistics.Prototypes.IOS.Model.ActionSheetButton),
				null,
				Infragistics.Models.Data.DataPropertyFlags.NotSetParent);

			IsModalMenuExtensionProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"IsModalMenu",
				typeof(System.Boolean),
				false,
				Infragistics.Models.Data.DataPropertyFlags.Extension);

			// model designer metadata

			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controlMetadata3 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			controlMetadata3.Width= 320;
			controlMetadata3.Height= 390;
			controlMetadata3.Index= 5;
			controlMetadata3.Category= Infragistics.Prototypes.Model.Views.Design.ControlCategory.Menus;
			var searchTerms4 = controlMetadata3.SearchTerms;
			searchTerms4.Capacity = 2;
			searchTerms4.Add("Overlay");
			searchTerms4.Add("Options");
			controlMetadata3.ControlName= SR.ModalMenu;
			controlMetadata3.LoadDefault= LoadDefault;
			controlMetadata3.ImageResource= "IOSModalMenuImage";

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata3);
		}

		/// <summary>
		/// Gets a value indicating if the object instance is a ModalMenu
		/// </summary>
		public static bool GetIsModalMenu(DataObject obj)
		{
			return (bool)IsModalMenuExtensionProperty.GetValue(obj);
		}

		/// <summary>
		/// Sets a value indicating if the object instance is a ModalMenu
		/// </summary>
		public static void SetIsModalMenu(DataObject obj, bool value)
		{
			IsModalMenuExtensionProperty.SetValue(obj, value);
		}

				/// <summary>
		/// Initializes the <see cref="DataProperty"/> and <see cref="DataMember"/>
		/// collections for this <see cref="DataType"/>.
		/// </summary>
		/// <remarks>
		/// This method is called by the runtime when the <see cref="DataTypeInstance"/> is initialized.
		/// </remarks>
		private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
		{
			collection.Capacity = 8;

			collection.Add(OverlayProperty);

			collection.Add(ButtonsOverlayProperty);

			collection.Add(TitleProperty);

			collection.Add(DeleteProperty);

			collection.Add(CancelProperty);

			collection.Add(Button1Property);

			collection.Add(Button2Property);


			collection.Add(IsModalMenuExtensionProperty);
		}

		/// <summary>
		/// Returns the <see cref="DataType"/> instance that can be used to get notifications 
		/// and inspect metadata for the properties of a <see cref="ModalMenu"/> object.
		/// </summary>
		/// <returns>The <b>DataType</b> instance for the <b>ModalMenu</b>.</returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes all properties of this <see cref="DataObject"/>.
		/// </summary>
		/// <param name="writer">The writer used to serialize the properties.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			base.WriteValues(writer);
		}

		#endregion //Model		

		#region Base Class Overrides

		/// <summary>
		/// Gets the value of the specified property.
		/// </summary>
		/// <param name="prop">The property for which to retrieve the value.</param>
		/// <param name="createDefaultInstance">True to create an instance of the value if it does not exist; otherwise false.</param>
		/// <returns>The value of the property.</returns>
		protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 5: //Title
					if ((object)prop == (object)TitleProperty)
					{
						return this.Title;
					}
					break;
				case 6: //Delete, Cancel
					if ((object)prop == (object)DeleteProperty)
					{
						return Delete;
					}
					if ((object)prop == (object)CancelProperty)
					{
						return Cancel;
					}
					break;
				case 7: //Overlay, Button1, Button2
					if ((object)prop == (object)OverlayProperty)
					{
						return Overlay;
					}
					if ((object)prop == (object)Button1Property)
					{
						return Button1;
					}
					if ((object)prop == (object)Button2Property)
					{
						return Button2;
					}
					break;
				case 14: //ButtonsOverlay
					if ((object)prop == (object)ButtonsOverlayProperty)
					{
						return ButtonsOverlay;
					}
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">The property for which to set the value.</param>
		/// <param name="value">The value to assign.</param>
		protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 5: //Title
					if ((object)prop == (object)TitleProperty)
					{
						Title = (Label)value;
						return;
					}
					break;
				case 6: //Delete, Cancel
					if ((object)prop == (object)DeleteProperty)
					{
						Delete = (ActionSheetButton)value;
						return;
					}
					if ((object)prop == (object)CancelProperty)
					{
						Cancel = (ActionSheetButton)value;
						return;
					}
					break;
				case 7: //Overlay, Button1, Button2
					if ((object)prop == (object)OverlayProperty)
					{
						Overlay = (Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle)value;
						return;
					}
					if ((object)prop == (object)Button1Property)
					{
						Button1 = (ActionSheetButton)value;
						return;
					}
					if ((object)prop == (object)Button2Property)
					{
						Button2 = (ActionSheetButton)value;
						return;
					}
					break;
				case 14: //ButtonsOverlay
					if ((object)prop == (object)ButtonsOverlayProperty)
					{
						ButtonsOverlay = (Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

        #endregion //Base Class Overrides
		/// <summary>
		/// Gets or sets the value of the <see cref="Overlay"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle"/> value of the <see cref="Overlay"/> property.</value>
		public Rectangle Overlay
		{
		    get
		    {
				return _overlay;
			}
			set
			{
				if ((object)_overlay != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Rectangle>(this, OverlayProperty, value, null, ref _overlay);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="ButtonsOverlay"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.Model.Views.Controls.Shapes.Rectangle"/> value of the <see cref="ButtonsOverlay"/> property.</value>
		public Rectangle ButtonsOverlay
		{
		    get
		    {
				return _buttonsOverlay;
			}
			set
			{
				if ((object)_buttonsOverlay != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Rectangle>(this, ButtonsOverlayProperty, value, null, ref _buttonsOverlay);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Title"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.IOS.Model.Label"/> value of the <see cref="Title"/> property.</value>
		public Label Title
		{
		    get
		    {
				return _title;
			}
			set
			{
				if ((object)_title != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Label>(this, TitleProperty, value, null, ref _title);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Delete"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.IOS.Model.ActionSheetButton"/> value of the <see cref="Delete"/> property.</value>
		public ActionSheetButton Delete
		{
		    get
		    {
				return _delete;
			}
			set
			{
				if ((object)_delete != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<ActionSheetButton>(this, DeleteProperty, value, null, ref _delete);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Cancel"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.IOS.Model.ActionSheetButton"/> value of the <see cref="Cancel"/> property.</value>
		public ActionSheetButton Cancel
		{
		    get
		    {
				return _cancel;
			}
			set
			{
				if ((object)_cancel != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<ActionSheetButton>(this, CancelProperty, value, null, ref _cancel);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Button1"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.IOS.Model.ActionSheetButton"/> value of the <see cref="Button1"/> property.</value>
		public ActionSheetButton Button1
		{
		    get
		    {
				return _button1;
			}
			set
			{
				if ((object)_button1 != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<ActionSheetButton>(this, Button1Property, value, null, ref _button1);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="Button2"/> property.
		/// </summary>
		/// <value>The <see cref="Infragistics.Prototypes.IOS.Model.ActionSheetButton"/> value of the <see cref="Button2"/> property.</value>
		public ActionSheetButton Button2
		{
		    get
		    {
				return _button2;
			}
			set
			{
				if ((object)_button2 != (object)value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<ActionSheetButton>(this, Button2Property, value, null, ref _button2);
	            }
			}
		}
	}
}
