using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Adapters;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// A custom TextItemsControal control, which defines PageControlButtons.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class PageControlButtons : TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>, IButtonBar, ICompositeControlPart
	{

		private ContainerList _container;

		public ContainerList Container 
		{
			get 
			{
				if(null == _container && null != CompositeParts)
					_container = CompositeParts.OfType<ContainerList>().FirstOrDefault(); 
				return _container;
			}
		}

		public IEnumerable<Control> CompositeParts { get; set; }

		public bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements)
		{
			var key = CompositeControl.GetKey(this);
			var result = elements.Any(element => CompositeControl.GetKey((DataObject)element) == key && element is ContainerList);
			return result;
		}
		

		public override void OnUserRemove()
		{
			if( null == this.Container)
				return;

			var containerParent = Container.ParentElement as IContainer;

			if(null != containerParent)
				containerParent.Remove(this.Container);
		}


		#region Type

		/// <summary>
		/// Defines the type of the PageControlButtons.
		/// </summary>
		/// <remarks>
		/// <para>You can use this field to either get a reference to the type or to invoke a static/virtual function on the type, e.g. PageControlButtons.DataTypeInstance.</para>
		/// </remarks>
		public static readonly DataType DataTypeInstance =
			new DataType("Infragistics.Prototypes.IOS.Model", "PageControlButtons", DataTypeKind.Concrete,
			typeof(Infragistics.Prototypes.IOS.Model.PageControlButtons),
			typeof(Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>),
			null,
			t => new PageControlButtons(),
			LoadTypeMembers, null);

		#endregion //Type


		/// <summary>
		/// Initializes a new instance of the <see cref="PageControlButtons"/> class.
		/// </summary>
		public PageControlButtons()
			: base()
		{
			Initialize();
		}

		/// <summary>
		/// Loads the default data associated with the type.
		/// </summary>
		/// <param name="type">The type whose default data will be loaded.</param>
		/// <param name="collection">The collection of data that belongs to the type. Do not cache this collection instance.</param>
		static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(ButtonsColorProperty);
		}

		/// <summary>
		/// Gets the type of this instance.
		/// </summary>
		/// <returns>The type that represents the type of this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes the values of this instance using the specified writer.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> instance.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(ButtonsColorProperty, this._buttonsColor);

			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value for the specified property.
		/// </summary>
		/// <param name="prop">The property to return.</param>
		/// <param name="createDefaultInstance">True if the property has no value and should be initialized with default instance; otherwise false.</param>
		/// <returns>The current value of the property.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			int name_length = prop.Name.Length;
	
			if (name_length == 12 && prop == ButtonsColorProperty)
			{ return this.ButtonsColor; }
	
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the specified property to the specified value.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value to assign to the property.</param>
		/// <exception cref="InvalidOperationException"><paramref name="value"/> is null and property type doesn't allow null.</exception>
		protected override void SetValue(DataProperty prop, object value)
		{
			int name_length = prop.Name.Length;
	
			if (name_length == 12 && prop == ButtonsColorProperty)
			{
				this.ButtonsColor = (System.Windows.Media.Color)value;
			}
			else
			{ base.SetValue(prop, value); }
					
		}

	
		#region Properties

		#region ButtonsColor

		/// <summary>
		/// Identifies the ButtonsColor property.
		/// </summary>
		public static readonly DataProperty ButtonsColorProperty =
			DataProperty.Create<PageControlButtons, System.Windows.Media.Color>(DataTypeInstance, "ButtonsColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance
				, obj => GetDefaultButtonsColorFor(obj));

		private static System.Windows.Media.Color GetDefaultButtonsColorFor(PageControlButtons obj)
		{
			return obj.GetDefaultButtonsColor();
		}

		private System.Windows.Media.Color _buttonsColor;



		private void Initialize()
		{
			this.ButtonsColor = this.GetDefaultButtonsColor();
		}

		/// <summary>
		/// Gets or sets the value for the ButtonsColor property.
		/// </summary>
		public System.Windows.Media.Color ButtonsColor
		{
			get
			{
				return this._buttonsColor;
			}
			set
			{
				if (this._buttonsColor != value)
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue<System.Windows.Media.Color>(this, ButtonsColorProperty, value, null, ref this._buttonsColor);
				}
			}
		}

		#endregion //ButtonsColor

		#endregion //Properties




		static PageControlButtons()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);


			#region PageControlButtons Metadata

			var _PageControlButtonsMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata
			{
				
				Width = Double.NaN,
				Height = Double.NaN,
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None,
				DisplayInToolbox = false,
				
				ControlName = SR.PageControl,
				
			};

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, _PageControlButtonsMetadata);
			#endregion //PageControlButtons Metadata



			#region ButtonsColorProperty Metadata

			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ButtonsColorProperty, 1);
			var _ButtonsColorPropertyMetadata = new PropertyDesignMetadata
			{
				Description = SR.ButtonsColor,
			};
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(ButtonsColorProperty, _ButtonsColorPropertyMetadata);
			#endregion //ButtonsColorProperty Metadata
		}



		#region Virtual Members

		public virtual ButtonBarItem CreateItem(string content, bool isSelected)
		{
			return new PageControlItem() { Text = content, IsSelected = isSelected };
		}

		public virtual void AddItem(ButtonBarItem bbi)
		{
			var casted = bbi as PageControlItem;
			if (casted != null)
				Items.Add(casted);
		}

		public virtual void Remove(ButtonBarItem bbi)
		{
			Items.Remove(bbi as PageControlItem);
		}

		public ButtonBarItem ElementAt(int index)
		{
			return Items[index];
		}

		public ButtonBarItem FindItem(Func<ButtonBarItem, bool> condition)
		{
			return Items.FirstOrDefault(condition);
		}

		protected override ButtonBarItemEventArgs CreateItemEventArgs(ButtonBarItem item)
		{
			return new ButtonBarItemEventArgs(item);
		}

		protected override void OnItemAdded(ButtonBarItem item)
		{
			if (!(item is PageControlItem))
			{
				throw new Exception("Wrong item type for PageControlButtons, it should be " + typeof(PageControlItem).Name);
			}
			base.OnItemAdded(item);
		}

		protected override void CustomCopyFrom(DataObject source, CloneContext context)
		{
			base.CustomCopyFrom(source, context);
			CompositeControl.CustomCopyFrom(source, this, context);
		}

		protected virtual System.Windows.Media.Color GetDefaultButtonsColor()
		{
			return System.Windows.Media.Color.FromArgb(255, 86, 94, 104);
		}

		void IButtonBar.SelectItem(ButtonBarItem t)
		{
			this.SelectItem(t);
		}

		#endregion //Virtual Members	
	}
}
