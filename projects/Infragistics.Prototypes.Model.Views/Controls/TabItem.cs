using System;
using System.ComponentModel;
using System.IO;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents an item inside a <see cref="Tabs"/> control.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class TabItem : ItemBase, IEditableContainer
	{
		#region Static members
		#region DataType

		/// <summary>
		/// Contains the DataType instance that describes the <see cref="TabItem"/> type.
		/// </summary>
		/// <seealso cref="TabItem"/>
		/// <seealso cref="DataType"/>
		public static readonly DataType DataTypeInstance = new DataType(
			// the fully-qualified namespace of the type
			"Infragistics.Prototypes.Model.Views.Controls", 
			// the name of the type
			"TabItem", 
			// the kind of the type
			DataTypeKind.CompositeType, 
			// the CLR type of the .NET class associated with this DataType
			typeof(TabItem)
				, 
			// the DataType that describes the base .NET type
			typeof(ItemBase)
				, 
			// the .NET interface types this DataType also inherits
			null, 
			// the delegate that is used to create instances of this type
			t => new TabItem(), 
			// the delegate that is used to initialize this type
			LoadTypeMembers, 
			// the serializer used for this type
			(DataSerializer)null);
		#endregion // DataType

		#region DataProperties

		/// <summary>
		/// Contains the information describing the Header property of the TabItem class.
		/// </summary>
		public static readonly DataProperty HeaderProperty = DataProperty.Create(DataTypeInstance, "Header", 
			typeof(string), 
			
			string.Empty, 
			DataPropertyFlags.None
		);
		/// <summary>
		/// Contains the information describing the Content property of the TabItem class.
		/// </summary>
		public static readonly DataProperty ContentProperty = DataProperty.Create(DataTypeInstance, "Content", 
			typeof(Container), 
			
			CreateContentPropertyDefaultValue(), 
			DataPropertyFlags.None
		);
		/// <summary>
		/// Contains the information describing the Foreground property of the TabItem class.
		/// </summary>
		public static readonly DataProperty ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", 
			/* Color */ ColorDataType.Instance, 
			Colors.Black, 
			DataPropertyFlags.None
		);
		#endregion // DataProperties

		#region Initialization

		/// <summary>
		/// Populates a collection with metadata for the <see cref="TabItem"/> type.
		/// </summary>
		/// <param name="type">The <see cref="DataType"/> to initialize.</param>
		/// <param name="collection">The <see cref="DataCollection{DataMember}"/> to populate with <see cref="DataMember"/> instances.</param>
		/// <seealso cref="DataType"/>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// One slot for each of the three properties added below.
			collection.Capacity = 3;
			collection.Add(HeaderProperty);
			collection.Add(ContentProperty);
			collection.Add(ForegroundProperty);
		}

        static TabItem()
        {
            // Two metadata objects are added below: design and serialization.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);


			#region Design metadata

			Design.ContainerDesignMetadata designMetadata1 = new Design.ContainerDesignMetadata();
			designMetadata1.DisplayInToolbox = false;

			designMetadata1.Click = Select;



			designMetadata1.IsMovable = false;
			designMetadata1.ControlName = "Item";
			designMetadata1.IsSubSelectable = true;
			designMetadata1.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
			// The item is not selectable as a whole element, only sub-selectable; a click switches
			// the active tab through Select instead.
			designMetadata1.IsSelectable = false;
			designMetadata1.IsCollapsable = false;
			designMetadata1.CanDropInAnotherParentInElementsAndLayers = false;
			// The designer edits the header as the item's text.
			designMetadata1.TextProperty = HeaderProperty;

			designMetadata1.Scrollable = true;

			// associate the design metadata with the DataObject type
			DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata1);
			#endregion // Design metadata

			#region Serialization metadata

			SerializationMetadata metadata3 = new SerializationMetadata();

			// Serialization treats Content as this type's content property.
			metadata3.Content = ContentProperty;


			// associate the serialization metadata with the DataObject type
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata3);
			#endregion // Serialization metadata

		}
		#endregion // Initialization

		#region Runtime type

		/// <summary>
		/// Gets a value which describes the runtime type.
		/// </summary>
		/// <returns>A value which describes the runtime type.</returns>
		/// <seealso cref="DataType"/>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // Runtime type

		#region Selection

        /// <summary>
        /// Click handler for the designer. Returns true only when the selection actually changed;
        /// clicking the already-selected tab returns false. It assumes the parent control is a
        /// Tabs, since Tabs is null otherwise.
        /// </summary>
        private static bool Select(DataObject obj)
        {
            TabItem item = (TabItem)obj;
            if (item.Tabs.SelectedItem != item)
            {
                item.Tabs.SelectItem(item);
                return true;
            }

            return false;
        }

        #endregion // Selection
        #endregion // Static members
		#region Instance members
		#region Data members

		private string _header;
		private Container _content;
		private Color _foreground;
		#endregion // Data members

        #region Control

        public Tabs Tabs
        {
            get
            {
                // Null when the parent control is not a Tabs.
                return this.ParentControl as Tabs;
            }
        }


		/// <summary>
		/// The item edits itself; its editable content is the Content container.
		/// </summary>
		Control IEditableContainer.Owner
		{
			get
			{
				return this;
			}
		}

		IContainer IEditableContainer.EditableContent
		{
			get
			{
				return this.Content;
			}
		}

		#region Padding


        /// <summary>
        /// Gets or sets the padding around the item. The layout is treated as if the item did not contain the padding. The padding is used to indent the content within the element.
        /// </summary>
        public Thickness Padding
        {
            // Always zero thickness and has no setter, so the content is never indented.
            get
            {
                return new Thickness();
            }
        }

		#endregion

        #endregion

		#region Construction
        /// <summary>
        /// Creates an instance of the <see cref="TabItem"/> class.
        /// </summary>
		public TabItem()
        {
            this.Initialize();
        }

		#endregion // Construction

		#region Serialization

		/// <summary>
		/// Called to write out the values of this object/value.
		/// </summary>
		/// <param name="writer">The writer instance.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// This type's own values are written before the base class values.
			writer.WriteString(HeaderProperty, this._header);
			writer.WriteDataObject(ContentProperty, this._content);
			writer.WriteObject(ForegroundProperty, this._foreground);
			base.WriteValues(writer);
		}
		#endregion // Serialization

		#region Property access

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Dispatch first on the name length ("Header" 6, "Content" 7, "Foreground" 10), then
			// confirm by reference; renaming a property means changing its case here. Anything
			// unmatched goes to the base class.
			switch (prop.Name.Length)		
			{
			case 6:
				if (object.ReferenceEquals(prop, HeaderProperty))
					return this.Header;
				break;
			case 7:
				if (object.ReferenceEquals(prop, ContentProperty))
					return this.Content;
				break;
			case 10:
				if (object.ReferenceEquals(prop, ForegroundProperty))
					return this.Foreground;
				break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		protected override void SetValue(DataProperty prop, object value)
		{
			// Same length-then-reference dispatch as GetValue; keep both switches in step with the
			// property names.
			switch (prop.Name.Length)		
			{
			case 6:
				if (object.ReferenceEquals(prop, HeaderProperty))
				{
					this.Header = (string)value;
					return;
				}
				break;
			case 7:
				if (object.ReferenceEquals(prop, ContentProperty))
				{
					this.Content = (Container)value;
					return;
				}
				break;
			case 10:
				if (object.ReferenceEquals(prop, ForegroundProperty))
				{
					this.Foreground = (Color)value;
					return;
				}
				break;
			}
			base.SetValue(prop, value);
		}
		#endregion // Property access

		#region Construction
		private void Initialize()
		{
			// default values
			//
			Container content = new Container();
			content.ClipToContainer = true;
			this.Header = string.Empty;
			this.Content = content;
			this.Foreground = Colors.Black;
		}


		private static Container CreateContentPropertyDefaultValue()
		{
			Container content = new Container();
			content.ClipToContainer = true;
			return content;

		}

		#endregion // Construction

		#region Public properties

		#region Header

		/// <summary>
		/// Gets or sets the value of the Header property.
		/// </summary>
		/// <seealso cref="HeaderProperty"/>
		public string Header
		{
			get
			{
				return this._header;
			}
			set
			{
				// setter code for the Header
				//
				string value1 = (string)value;
				// Equal values are skipped, so no validation or change notification happens for a
				// no-op assignment.
				if (this._header != value)
				{
					DataObjectImpl.ValidateStringValue(value1, "Header");
					DataObjectImpl.SetValue<string>(this, HeaderProperty, value, null, ref this._header);
				}
			}
		}
		#endregion // Header

		#region Content

		/// <summary>
		/// Gets or sets the value of the Content property.
		/// </summary>
		/// <seealso cref="ContentProperty"/>
		public Container Content
		{
			get
			{
				return this._content;
			}
			set
			{
				// setter code for the Content
				//
				if (object.ReferenceEquals(this._content, value) == false)
					DataObjectImpl.SetDataObjectValue(this,  ContentProperty, (Container)value, null, ref this._content);
			}
		}
		#endregion // Content

		#region Foreground

		/// <summary>
		/// Gets or sets the value of the Foreground property.
		/// </summary>
		/// <seealso cref="ForegroundProperty"/>
		public Color Foreground
		{
			get
			{
				return this._foreground;
			}
			set
			{
				// setter code for the Foreground
				//
				if (this._foreground != value)
				{
					DataObjectImpl.SetValue<Color>(this, ForegroundProperty, value, null, ref this._foreground);
				}
			}
		}
		#endregion // Foreground
		#endregion // Public properties

		#endregion // Instance members
	}
	/// <summary>
	/// EventArgs derived type that contains the item.
	/// </summary>
    public class TabItemEventArgs : EventArgs
    {
        private readonly TabItem _item;

        public TabItemEventArgs(TabItem item)
        {
            this._item = item;
        }

        public TabItem Item { get { return this._item; } }

		/// <summary>
		/// Describes the runtime type.
		/// </summary>
		public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(TabItemEventArgs));

    }

} // Infragistics.Prototypes.Model.Views.Controls
