using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Events;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Control that represents a tree.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Tree : TextItemsControl<TreeItem, TreeItemEventArgs>
	{
		/// <summary>
		/// The <see cref="DataType"/> instance representing the data type of the object.
		/// </summary>
		public static readonly DataType DataTypeInstance = 
			new DataType("Infragistics.Prototypes.Model.Views.Controls", "Tree", DataTypeKind.Class, typeof(Tree), 
				typeof(TextItemsControl<TreeItem, TreeItemEventArgs>), null,
				
				/* Type Factory */
				delegate(DataType t)
				{
					return new Tree();
				},
				
				/* Load Type Members */
				LoadTypeMembers,
				
				/* Serializer */	
				null);
		
		#region Common Metadata
		
		static Tree()
		{
			const DataPropertyFlags F = default(DataPropertyFlags);
			
			ItemsIconProperty = DataProperty.Create(DataTypeInstance, "ItemsIcon", typeof(Icon), null, F);

			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Colors.White, F);
			BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(255, 185, 185, 185), F);
			CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue(), F);
			BorderThicknessProperty = DataProperty.Create(DataTypeInstance, "BorderThickness", ThicknessDataType.Instance, CreateBorderThicknessPropertyDefaultValue(), F);
			ItemDoubleClickEvent = DataEvent.Create<TreeItemEventArgs>(DataTypeInstance, "ItemDoubleClick");
			ItemExpandedEvent = DataEvent.Create<TreeItemEventArgs>(DataTypeInstance, "ItemExpanded");
			ItemCollapsedEvent = DataEvent.Create<TreeItemEventArgs>(DataTypeInstance, "ItemCollapsed");
			DoubleClickItemAction = new DataAction(DataTypeInstance, "DoubleClickItem", new Type[] { typeof(TreeItem) }, delegate(DataObject t, object[] args) { ((Tree)t).PerformDoubleClickItem((TreeItem)args[0]); }, ItemDoubleClickEvent);
			CollapseItemAction = new DataAction(DataTypeInstance, "CollapseItem", new Type[] { typeof(TreeItem) }, delegate(DataObject t, object[] args) { ((Tree)t).PerformCollapseItem((TreeItem)args[0]); });
			ExpandItemAction = new DataAction(DataTypeInstance, "ExpandItem", new Type[] { typeof(TreeItem) }, delegate(DataObject t, object[] args) { ((Tree)t).PerformExpandItem((TreeItem)args[0]); });
			
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			ControlDesignMetadata metadata = 
				new ControlDesignMetadata()
				{
					Width = 150,
					Height = 200,
					Index = 8,
					Category = ControlCategory.Layout,
					LoadDefault = LoadDefault,
				};
			var searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 4;
			searchTerms.Add("Hierarchy");
			searchTerms.Add("Finder");
			searchTerms.Add("Explorer");
			searchTerms.Add("Navigation");
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
			
			
			DataObjectImpl.SetMetadataCapacity(ItemsIconProperty, 1);
			{
				DesignMetadata propertyMetadata =
					new DesignMetadata()
					{
						InVisualTree = false,
					};
				DataObjectImpl.AddMetadata(ItemsIconProperty, propertyMetadata);
			}

			
			
			
			DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
			{
				string description = SR.CornerRounding;
				PropertyDesignMetadata propertyMetadata =
					new PropertyDesignMetadata()
					{
						Description = description,
					};
				DataObjectImpl.AddMetadata(CornerRadiusProperty, propertyMetadata);
			}

			DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
			{
				string description = SR.BorderThickness;
				PropertyDesignMetadata propertyMetadata =
					new PropertyDesignMetadata()
					{
						Description = description,
					};
				DataObjectImpl.AddMetadata(BorderThicknessProperty, propertyMetadata);
			}
		}
		
		public Tree()
		{
			this.Initialize();
		}
		
		public void DoubleClickItem(TreeItem item)
		{
			DataObjectImpl.Invoke<TreeItem>(this, DoubleClickItemAction, this.PerformDoubleClickItem, item);
		}
		
		public void CollapseItem(TreeItem item)
		{
			DataObjectImpl.Invoke<TreeItem>(this, CollapseItemAction, this.PerformCollapseItem, item);
		}
		
		public void ExpandItem(TreeItem item)
		{
			DataObjectImpl.Invoke<TreeItem>(this, ExpandItemAction, this.PerformExpandItem, item);
		}

		static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			DataCollection<DataMember> members = collection;
			members.Capacity = 11;
			
			members.Add(ItemsIconProperty);
			
			members.Add(BackgroundProperty);
			members.Add(BorderColorProperty);
			members.Add(CornerRadiusProperty);
			members.Add(BorderThicknessProperty);
			members.Add(DoubleClickItemAction);
			members.Add(CollapseItemAction);
			members.Add(ExpandItemAction);
			members.Add(ItemDoubleClickEvent);
			members.Add(ItemExpandedEvent);
			members.Add(ItemCollapsedEvent);
			
		}
		
		#endregion
		#region Control<Tree> Members
		#region ItemsIcon

		private Icon _itemsIcon;

		
		/// <summary>
		/// Gets the <see cref="DataProperty"/> corresponding to the <see cref="ItemsIcon"/> property.
		/// </summary>
		public static readonly DataProperty ItemsIconProperty;
		
		/// <summary>
		/// Gets or sets the <see cref="Icon"/> value for <see cref="Tree.ItemsIcon"/>.
		/// </summary>
		public Icon ItemsIcon
		{
			get
			{
				return _itemsIcon;
			}
			set
			{
				Icon oldValue = _itemsIcon;
				if (oldValue != value)
				{
					DataObjectImpl.SetDataObjectValue(this, ItemsIconProperty, value, null, ref _itemsIcon);
				}
			}
		}
		
		#endregion // ItemsIcon


		#region ItemDoubleClick

		/// <summary>
		/// Gets the <see cref="DataEvent"/> corresponding to <see cref="ItemDoubleClick"/>.
		/// </summary>
		public static readonly DataEvent ItemDoubleClickEvent;

		/// <summary>
		/// Occurs when ItemDoubleClick
		/// </summary>
		public event EventHandler<TreeItemEventArgs> ItemDoubleClick
		{
			add		{ DataObjectImpl.Subscribe(this, ItemDoubleClickEvent, value); }
			remove	{ DataObjectImpl.Unsubscribe(this, value); }
		}

		#endregion // ItemDoubleClick
		#region ItemExpanded

		/// <summary>
		/// Gets the <see cref="DataEvent"/> corresponding to <see cref="ItemExpanded"/>.
		/// </summary>
		public static readonly DataEvent ItemExpandedEvent;

		/// <summary>
		/// Occurs when ItemExpanded
		/// </summary>
		public event EventHandler<TreeItemEventArgs> ItemExpanded
		{
			add		{ DataObjectImpl.Subscribe(this, ItemExpandedEvent, value); }
			remove	{ DataObjectImpl.Unsubscribe(this, value); }
		}
		
		internal void NotifyItemExpanded(TreeItem item)
		{
			this.Raise(ItemExpandedEvent, new TreeItemEventArgs(item));
		}

		#endregion // ItemExpanded
		#region ItemCollapsed

		/// <summary>
		/// Gets the <see cref="DataEvent"/> corresponding to <see cref="ItemCollapsed"/>.
		/// </summary>
		public static readonly DataEvent ItemCollapsedEvent;

		/// <summary>
		/// Occurs when ItemCollapsed
		/// </summary>
		public event EventHandler<TreeItemEventArgs> ItemCollapsed
		{
			add		{ DataObjectImpl.Subscribe(this, ItemCollapsedEvent, value); }
			remove	{ DataObjectImpl.Unsubscribe(this, value); }
		}
		
		internal void NotifyItemCollapsed(TreeItem item)
		{
			this.Raise(ItemCollapsedEvent, new TreeItemEventArgs(item));
		}

		#endregion // ItemCollapsed

		/// <summary>
		/// Gets the <see cref="DataAction"/> corresponding to the <see cref="Tree.DoubleClickItem"/> method.
		/// </summary>
		public static readonly DataAction DoubleClickItemAction;
		
		/// <summary>
		/// Gets the <see cref="DataAction"/> corresponding to the <see cref="Tree.CollapseItem"/> method.
		/// </summary>
		public static readonly DataAction CollapseItemAction;
		
		/// <summary>
		/// Gets the <see cref="DataAction"/> corresponding to the <see cref="Tree.ExpandItem"/> method.
		/// </summary>
		public static readonly DataAction ExpandItemAction;

		
		
		protected override TreeItemEventArgs CreateItemEventArgs(TreeItem item)
		{
			return new TreeItemEventArgs(item);
		}
		
		protected override void OnItemAdded(TreeItem item)
		{
			this.SubscribeItemCollectionChanged(item.Children);
			base.OnItemAdded(item);
		}
		protected override void OnItemRemoved(TreeItem item)
		{
			this.UnsubscribeItemCollectionChanged(item.Children);
			base.OnItemRemoved(item);
		}
		
		protected override void OnSelectingItem(TreeItem item)
		{
			base.OnSelectingItem(item);
			
			var parent = item.ParentControl as TreeItem;
			if (parent != null)
				this.ExpandItem(parent);
		}
		
		private static void LoadDefault(DataObject obj)
		{
			var tree = (Tree)obj;
			TreeItem t1 = new TreeItem { Text = "Item 1" };
			TreeItem t2 = new TreeItem { Text = "Item 2" };
			TreeItem t3 = new TreeItem { Text = "Item 3" };
			t2.Children.Add(t3);
			tree.Items.Add(t1);
			tree.Items.Add(t2);
		}
		
		#region Methods
		
		private void PerformDoubleClickItem(TreeItem item)
		{
			this.Raise(ItemDoubleClickEvent, new TreeItemEventArgs(item));
		}
		
		
		private void PerformExpandItem(TreeItem item)
		{
			var parent = item.ParentControl as TreeItem;
			if (parent != null)
				this.ExpandItem(parent);
			
			item.IsExpanded = true;
		}
		
		private void PerformCollapseItem(TreeItem item)
		{
			item.IsExpanded = false;
		}
		
		/// <summary>
		/// Returns the data type of the object.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance; 
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(ItemsIconProperty, _itemsIcon);
			
			writer.WriteObject(BackgroundProperty, _background);
			writer.WriteObject(BorderColorProperty, _borderColor);
			writer.WriteObject(CornerRadiusProperty, _cornerRadius);
			writer.WriteObject(BorderThicknessProperty, _borderThickness);
			
			base.WriteValues(writer);
		}
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				#region ItemsIcon
				case 9:
				if (prop == ItemsIconProperty)
				{
					return this.ItemsIcon;
				}
				break;
				#endregion // ItemsIcon
				
				#region Background
				case 10:
				if (prop == BackgroundProperty)
				{
					return this.Background;
				}
				break;
				#endregion // Background
				#region BorderColor
				case 11:
				if (prop == BorderColorProperty)
				{
					return this.BorderColor;
				}
				break;
				#endregion // BorderColor
				#region CornerRadius
				case 12:
				if (prop == CornerRadiusProperty)
				{
					return this.CornerRadius;
				}
				break;
				#endregion // CornerRadius
				#region BorderThickness
				case 15:
				if (prop == BorderThicknessProperty)
				{
					return this.BorderThickness;
				}
				break;
				#endregion // BorderThickness
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				#region ItemsIcon
				case 9:
				if (prop == ItemsIconProperty)
				{
					this.ItemsIcon = (Icon)value;
					
					return;
				}
				break;
				#endregion // ItemsIcon
				
				#region Background
				case 10:
				if (prop == BackgroundProperty)
				{
					this.Background = (Color)value;
					
					return;
				}
				break;
				#endregion // Background
				#region BorderColor
				case 11:
				if (prop == BorderColorProperty)
				{
					this.BorderColor = (Color)value;
					
					return;
				}
				break;
				#endregion // BorderColor
				#region CornerRadius
				case 12:
				if (prop == CornerRadiusProperty)
				{
					this.CornerRadius = (CornerRadius)value;
					
					return;
				}
				break;
				#endregion // CornerRadius
				#region BorderThickness
				case 15:
				if (prop == BorderThicknessProperty)
				{
					this.BorderThickness = (Thickness)value;
					
					return;
				}
				break;
				#endregion // BorderThickness
			}
			base.SetValue(prop, value);
		}
		
		/// <summary>
		/// Initializes the object to its default values.
		/// </summary>
		private void Initialize()
		{
			var cacheCornerRadius = new CornerRadius(0);
			var cacheBorderThickness = new Thickness(1);
			Background = Colors.White;
			BorderColor = Color.FromArgb(255, 185, 185, 185);
			CornerRadius = cacheCornerRadius;
			BorderThickness = cacheBorderThickness;
		}
		#endregion
		#region Background

		/// <summary>
		/// Gets the <see cref="DataProperty"/> corresponding to the <see cref="Background"/> property.
		/// </summary>
		public static readonly DataProperty BackgroundProperty;
		
		private Color _background;

		/// <summary>
		/// Gets or sets the <see cref="Color"/> value for <see cref="Tree.Background"/>.
		/// </summary>
		public Color Background
		{
			get
			{
				return _background;
			}
			set
			{
				Color oldValue = _background;
				if (oldValue != value)
				{
					DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
				}
			}
		}

		#endregion // Background
		#region BorderColor

		/// <summary>
		/// Gets the <see cref="DataProperty"/> corresponding to the <see cref="BorderColor"/> property.
		/// </summary>
		public static readonly DataProperty BorderColorProperty;
		
		private Color _borderColor;

		/// <summary>
		/// Gets or sets the <see cref="Color"/> value for <see cref="Tree.BorderColor"/>.
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				Color oldValue = _borderColor;
				if (oldValue != value)
				{
					DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref _borderColor);
				}
			}
		}

		#endregion // BorderColor
		#region CornerRadius

		private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			var cacheValue = new CornerRadius(0);
			return cacheValue;
		}
		
		private CornerRadius _cornerRadius;

		/// <summary>
		/// Gets the <see cref="DataProperty"/> corresponding to the <see cref="CornerRadius"/> property.
		/// </summary>
		public static readonly DataProperty CornerRadiusProperty;
		
		
		/// <summary>
		/// Gets or sets the <see cref="CornerRadius"/> value for <see cref="Tree.CornerRadius"/>.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				CornerRadius oldValue = _cornerRadius;
				if (oldValue != value)
				{
					DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
				}
			}
		}
		
		#endregion // CornerRadius
		#region BorderThickness

		private static Thickness CreateBorderThicknessPropertyDefaultValue()
		{
			var cacheValue = new Thickness(1);
			return cacheValue;
		}
		
		private Thickness _borderThickness;

		/// <summary>
		/// Gets the <see cref="DataProperty"/> corresponding to the <see cref="BorderThickness"/> property.
		/// </summary>
		public static readonly DataProperty BorderThicknessProperty;
		
		
		/// <summary>
		/// Gets or sets the <see cref="Thickness"/> value for <see cref="Tree.BorderThickness"/>.
		/// </summary>
		public Thickness BorderThickness
		{
			get
			{
				return _borderThickness;
			}
			set
			{
				Thickness oldValue = _borderThickness;
				if (oldValue != value)
				{
					DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref _borderThickness);
				}
			}
		}
		
		#endregion // BorderThickness

		#endregion
	}
}
