using System;
using System.Linq;
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ContainerList : ItemsControl<ContainerListItem, ItemEventArgs>, Infragistics.Prototypes.Model.Views.ICompositeControlPart
	{
		#region Types

		/// <summary>
		/// Holds the type instance for the <see cref="ContainerList"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			typeof(ContainerList).Namespace, typeof(ContainerList).Name, DataTypeKind.Class, typeof(ContainerList),

			typeof(Infragistics.Prototypes.Model.Views.Controls.ItemsControl<ContainerListItem,ItemEventArgs>), 
			null, 
				(t) => new ContainerList(),
			LoadTypeMembers);

		#endregion // Types

		#region Fields

		private IButtonBar _header;
		

		#endregion // Fields

		#region Ctor

		/// <summary>
		/// Initializes a new <see cref="ContainerList"/> class.
		/// </summary>
		public ContainerList() : base()
		{
			Initialize();
		}

		#endregion // Ctor

		#region Members

		public IButtonBar Header
		{
			get
			{

				if (_header == null && this.CompositeParts != null)
				{

					_header = this.CompositeParts.OfType<IButtonBar>().FirstOrDefault();

				}

				return _header;
			}
		}


	

		public IEnumerable<Control> CompositeParts { get; set; }


		public bool OtherPartsPresentIn(IEnumerable<Infragistics.Prototypes.Model.Views.ICompositeControlPart> elements)
		{
			string key = CompositeControl.GetKey(this);

			return elements.Count(element =>
			{
				return CompositeControl.GetKey((DataObject)element) == key;
			}) == 2;
		}	

		public override void OnUserRemove()
		{
			Control header = Header as Control;

			if (header == null)
			{
				return;
			}

			IContainer parentElement = header.ParentElement as IContainer;

			if (parentElement != null)
			{
				parentElement.Remove(header);
			}
		}


		/// <summary>
		/// Copies serializable property values from the specified <see cref="DataObject"/> source to the current instance.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The specified <see cref="DataObject"/> must be of type assignable from the current type.
		/// </para>
		/// </remarks> 
		/// <param name="source">The <see cref="DataObject"/> to copy values from; it must be assignable from current type.</param>
		/// <param name="context">The <see cref="CloneContext"/> to use when copying values.</param>
		protected override void CustomCopyFrom(DataObject source, CloneContext context)
		{
			base.CustomCopyFrom(source, context);
			CompositeControl.CustomCopyFrom(source, this, context);
		}


		#endregion // Members

		#region Base class overrides

		#region CreateItemEventArgs
		/// <summary>
		/// Creates the <see cref="ItemEventArgs"/> instance to send.
		/// </summary>
		protected override ItemEventArgs CreateItemEventArgs(ContainerListItem item)
		{
			return new ItemEventArgs(item);
		}
		#endregion // CreateItemEventArgs

		#endregion // Base class overrides

		#region Type Registration

		// Default values
		public static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Colors.White);
		
		public static readonly DataProperty BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(255, 185, 185, 185));
		
		public static readonly DataProperty BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", typeof(double), 0d);
		
		public static readonly DataProperty OtherItemIdProperty = DataProperty.Create(DataTypeInstance, "OtherItemId", typeof(string), "");
		

		static ContainerList()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadataForControlDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			metadataForControlDesignMetadata.Width = 320;
			metadataForControlDesignMetadata.Height = 350;
			metadataForControlDesignMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.All;
			metadataForControlDesignMetadata.DisplayInToolbox = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadataForControlDesignMetadata);
			
			
			DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata metadataForPropertyDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			metadataForPropertyDesignMetadata.Description = SR.BorderThickness;
			DataObjectImpl.AddMetadata(BorderThicknessProperty, metadataForPropertyDesignMetadata);
		}
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add(BackgroundProperty);
			collection.Add(BorderColorProperty);
			collection.Add(BorderThicknessProperty);
			collection.Add(OtherItemIdProperty);
			
		}
		/// <summary>
		/// Gets the <see cref="DataType"/> representing the type of this exact instance.
		/// </summary>
		/// <returns>The <see cref="DataType"/> for this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes serialized values of writable <see cref="DataProperty"/> members that have non-default value.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> to write values to.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(BackgroundProperty, this._background);
			writer.WriteObject(BorderColorProperty, this._borderColor);
			writer.WriteDouble(BorderThicknessProperty, this._borderThickness);
			writer.WriteString(OtherItemIdProperty, this._otherItemId);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the specified <see cref="DataProperty"/>.
		/// </summary>
		/// <param name="prop">Target <see cref="DataProperty"/>.</param>
		/// <param name="createDefaultInstance">Determines whether new instance is to be created if property value is <see langword="null"/>.</param>
		/// <returns>Value of specified <see cref="DataProperty"/></returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
			case 10:
				if (prop == BackgroundProperty)
					return Background;
				break;
			case 11:
				if (prop == BorderColorProperty)
					return BorderColor;
				if (prop == OtherItemIdProperty)
					return OtherItemId;
				break;
			case 15:
				if (prop == BorderThicknessProperty)
					return BorderThickness;
				break;
			default:
				break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of <see cref="DataProperty"/> to the specified value.
		/// </summary>
		/// <param name="prop">Target <see cref="DataProperty"/>.</param>
		/// <param name="value">Value that is to be set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
			case 10:
				if (prop == BackgroundProperty)
				{
					Background = (Color)value;
					return;
				}
				break;
			case 11:
				if (prop == BorderColorProperty)
				{
					BorderColor = (Color)value;
					return;
				}
				if (prop == OtherItemIdProperty)
				{
					OtherItemId = (string)value;
					return;
				}
				break;
			case 15:
				if (prop == BorderThicknessProperty)
				{
					BorderThickness = (double)value;
					return;
				}
				break;
			default:
				break;
			}

			base.SetValue(prop, value);
		}

		#endregion // Type Registration

		#region Initialize
		void Initialize()
		{
			this.Background = Colors.White;
			this.BorderColor = Color.FromArgb(255, 185, 185, 185);
			this.BorderThickness = 0;
			this.OtherItemId = "";
		}
		#endregion // Initialize

		#region Public properties
		
		public Color Background
		{
			get
			{
				return this._background;
			}
			set
			{
				if (this._background != value)
				{
					DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
				}
			}
		}
		
		public Color BorderColor
		{
			get
			{
				return this._borderColor;
			}
			set
			{
				if (this._borderColor != value)
				{
					DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref this._borderColor);
				}
			}
		}
		
		public double BorderThickness
		{
			get
			{
				return this._borderThickness;
			}
			set
			{
				if (this._borderThickness != value)
				{
					DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref this._borderThickness);
				}
			}
		}
		
		public string OtherItemId
		{
			get
			{
				return this._otherItemId;
			}
			set
			{
				if (this._otherItemId != value)
				{
					DataObjectImpl.ValidateStringValue(value, "OtherItemId");
					DataObjectImpl.SetValue(this, OtherItemIdProperty, value, null, ref this._otherItemId);
				}
			}
		}
		
		#endregion // Public properties
		

		#region Member variables

		private Color _background;
		private Color _borderColor;
		private double _borderThickness;
		private string _otherItemId;
		

		#endregion

	}


}
