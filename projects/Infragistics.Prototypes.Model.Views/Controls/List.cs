using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Templated list whose items each wrap a SharedPart as content. Every data property is reached
	/// three ways (field, GetValue/SetValue switch, WriteValues), so a new property must be added
	/// to all three and to LoadTypeMembers.
	/// </summary>
	public class List : ItemsControl<ListItem, ListItemEventArgs>, ITemplatedItemsControl, IContainerCustomBounds
	{
		#region Class Metadata

		#region Static Fields

		/// <summary>
		/// Gets the <see cref="DataType"/> for the <see cref="List"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType
		(
			ns: "Infragistics.Prototypes.Model.Views.Controls",
			name: "List",
			kind: DataTypeKind.Concrete,
			instanceType: typeof(List),
			baseType: typeof(ItemsControl<ListItem, ListItemEventArgs>),
			typeArguments: null,
			createInstanceFunc: t => new List(),
			loadMembersAction: LoadTypeMembers,
			serializer: null
		);

		/// <summary>
		/// Identifies the <see cref="Direction"/> property.
		/// </summary>
		public static readonly DataProperty DirectionProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "Direction",
			dataType: ListDirectionDataType.Instance,
			defaultValue: ListDirection.Vertical,
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="BorderColor"/> property.
		/// </summary>
		public static readonly DataProperty BorderColorProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "BorderColor",
			dataType: ColorDataType.Instance,
			defaultValue: System.Windows.Media.Color.FromArgb(255, 102, 102, 102),
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="Background"/> property.
		/// </summary>
		public static readonly DataProperty BackgroundProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "Background",
			dataType: ColorDataType.Instance,
			defaultValue: System.Windows.Media.Colors.White,
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="Thickness"/> property.
		/// </summary>
		public static readonly DataProperty ThicknessProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "Thickness",
			dataType: ThicknessDataType.Instance,
			defaultValue: CreateThicknessPropertyDefaultValue(),
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> property.
		/// </summary>
		public static readonly DataProperty CornerRadiusProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "CornerRadius",
			dataType: CornerRadiusDataType.Instance,
			defaultValue: CreateCornerRadiusPropertyDefaultValue(),
			flags: DataPropertyFlags.None
		);

		/// <summary>
		/// Identifies the <see cref="Template"/> property.
		/// </summary>
		public static readonly DataProperty TemplateProperty = DataProperty.Create
		(
			ownerDataType: DataTypeInstance,
			name: "Template",
			instanceType: typeof(Template),
			defaultValue: CreateDefaultTemplate(),
			flags: DataPropertyFlags.NotSetParent
		);

		/// <summary>
		/// Identifies the <see cref="ItemDoubleClick" /> event.
		/// </summary>
		public static readonly DataEvent ItemDoubleClickEvent = DataEvent.Create<ListItemEventArgs>(DataTypeInstance, "ItemDoubleClick");

		/// <summary>
		/// Identifies the <see cref="DoItemDoubleClick" /> action.
		/// </summary>
		public static readonly DataAction DoItemDoubleClickAction = new DataAction(DataTypeInstance, "DoItemDoubleClick", new Type[] { typeof(ListItem) }, invoke: (t, args) => ((List)t).PerformDoItemDoubleClick((ListItem)args[0]), associatedEvent: ItemDoubleClickEvent);


		#endregion  //Static Fields

		#region Methods

		/// <summary>
		/// Content area is the control bounds shrunk by the border thickness on each side.
		/// Fractional thickness is truncated, so a Thickness of 1.5 insets by 1.
		/// </summary>
		Bounds IContainerCustomBounds.GetContentBounds()
		{
			var bounds = BoundsHelper.GetBounds(this);
			// Left and top grow inward by positive amounts and right and bottom by negated ones;
			// with Thickness(2) a 0..240 wide box yields content from 2 to 238.
			return bounds.ResizeBy((int)this.Thickness.Left, (int)this.Thickness.Top, -(int)this.Thickness.Right, -(int)this.Thickness.Bottom);
		}

		/// <summary>
		/// Returns null for any item that is not a ListItem or whose content is not a SharedPart.
		/// </summary>
		SharedPart ITemplatedItemsControl.GetSharedPart(IContentItem item)
        {
			var listItem = item as ListItem;
			if (listItem != null)
				return listItem.Content as SharedPart;
			return null;
        }

		/// <summary>
		/// A supplied id is kept so a caller can recreate an item with a known identity; a null id
		/// gets a fresh one from ViewElement.NewId.
		/// </summary>
		public IContentItem CreateTemplatedItem(string id = null)
		{
			return new ListItem { Content = new SharedPart { Id = id ?? ViewElement.NewId() } };
		}

		/// <summary>
		/// A copy of the item at index with new ids, whose shared part takes the given id (or a new one). The ids of the
		/// template's elements map to themselves, so the customizations of the copy still refer to them.
		/// </summary>
		public IContentItem CopyItem(int index, string id = null)
		{
			var writer = new MappingCloneWriter();
			this.AddTemplateMap(this.Template, new HashSet<Template>(), writer);
			if (id != null)
				writer.SetId(this.Items[index].Content.Id, id);
			return Infragistics.Models.Data.Clone.CloneExtensions.Clone(this.Items[index], writer);
		}

		protected override ListItemEventArgs CreateItemEventArgs(ListItem item)
		{
			return new ListItemEventArgs(item);
		}

		/// <summary>
		/// Builds a new template on each call, so the property default and each instance never
		/// share one Template object, which matters because a template may have only one owner.
		/// </summary>
		private static Template CreateDefaultTemplate()
		{
			var template = new Template();

			var item = new ListItemContent();
			item.Thickness = new Thickness(0);
			// Stretch layout with bounds of zero offset and no upper limit lets the item content
			// fill whatever space the list gives each item.
			Panel.SetLayout(item, Layout.Stretch);
			Panel.SetBounds(item, Bounds.Create(0, 0, 0, 0, 0, int.MaxValue, 0, int.MaxValue, true, true));
			Panel.SetBounds(item.Content, Bounds.Create(0, 0, 0, 0, 0, int.MaxValue, 0, int.MaxValue, true, true));

			template.Content = item;
			return template;
		}

		/// <summary>
		/// Enforces single ownership: a template can be attached to at most one list. Detaching the
		/// old one first lets the same template be reassigned after it is released.
		/// </summary>
		private void OnTemplatePropertyChanged(Template oldTemplate, Template newTemplate)
		{
			if (oldTemplate != null)
			{
				// Throws if the outgoing template was claimed by another owner, as that would mean
				// the ownership state is out of sync.
				if (oldTemplate.TemplateOwner != this)
					throw DataContract.RaiseArgumentException("oldTemplate", "Old Template assigned to a different template owner.");

				oldTemplate.TemplateOwner = null;
			}

			if (newTemplate != null)
			{
				// Assigning a template still owned by another list throws instead of silently
				// stealing it.
				if (newTemplate.TemplateOwner != null)
					throw DataContract.RaiseArgumentException("newTemplate", "New Template assigned to a different template owner.");

				newTemplate.TemplateOwner = this;
			}
		}

		/// <summary>
		/// The seen set keeps each template from being mapped twice when several paths reach it.
		/// </summary>
		private void AddTemplateMap(Template template, HashSet<Template> seen, MappingCloneWriter writer)
		{
			if (seen.Add(template))
			{
				// Walks calculated properties and shared control instances and maps each view
				// element id to itself, so those ids stay unchanged in the clone.
				foreach (var viewElement in DataVisitor.GetObjects(template, p => p.IsCalculated || p == SharedControl.InstanceProperty).OfType<ViewElement>())
				{
					writer.SetId(viewElement.Id, viewElement.Id);
				}
			}
		}

		#endregion  //Methods

		#endregion	//Class Metadata

		#region Members

		private ListDirection		_direction;
		private System.Windows.Media.Color		_borderColor;
		private System.Windows.Media.Color		_background;
		private System.Windows.Thickness		_thickness;
		private System.Windows.CornerRadius		_cornerRadius;
		private Template _template;
        #endregion  //Members

        #region Constructor

		/// <summary>
		/// Registers toolbox and property-grid metadata once per type. Capacities match the number
		/// of AddMetadata calls that follow: two for the type, one per property.
		/// </summary>
		static List()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);

			var controlMetadata = new ControlDesignMetadata();
			controlMetadata.Width = 240;
			controlMetadata.Height = 300;
			controlMetadata.Index = 10;
			controlMetadata.Category = ControlCategory.ListsPickers;
			controlMetadata.ControlName = SR.ListControlName;
			var searchTerms = controlMetadata.SearchTerms;
			searchTerms.Capacity = 3;
			searchTerms.Add("Templated List");
			searchTerms.Add("List View");
			searchTerms.Add("Stack");
			// Fixed, auto-sizing in both directions and blocking selection behind it are designer
			// behaviours for the toolbox entry.
			controlMetadata.Fixed = true;
			controlMetadata.HasHorizontalAutoSize = true;
			controlMetadata.HasVerticalAutoSize = true;
			controlMetadata.BlocksSelectionBehind = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

			var itemsMetadata = new ItemsControlDesignMetadata();
			itemsMetadata.Direction = ItemDirection.Vertical;
			DataObjectImpl.AddMetadata(DataTypeInstance, itemsMetadata);

			DataObjectImpl.SetMetadataCapacity(ThicknessProperty, 1);
			var thicknessMetadata = new PropertyDesignMetadata();
			thicknessMetadata.Description = SR.BorderThickness;
			DataObjectImpl.AddMetadata(ThicknessProperty, thicknessMetadata);

			DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
			var cornerRadiusMetadata = new PropertyDesignMetadata();
			cornerRadiusMetadata.Description = SR.CornerRounding;
			DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusMetadata);
		}

        /// <summary>
        /// Initializes a new instance of <see cref="List"/>
        /// </summary>
        public List()
		{
			// Explicitly assigns every default, including a fresh template, so each instance owns
			// its template through the Template setter.
			this.Initialize();
		}
		#endregion  //Constructor

		#region Base class overrides

			#region DoItemDoubleClick

		/// <summary>
		/// Performs notify the control that an item has been double clicked.
		/// </summary>
		public void DoItemDoubleClick(ListItem item)
		{
			// Routes through the data action so the invocation can be recorded and
			// ItemDoubleClickEvent is raised via PerformDoItemDoubleClick.
			DataObjectImpl.Invoke(this, DoItemDoubleClickAction, PerformDoItemDoubleClick, item);
		}

			#endregion //DoItemDoubleClick	
    
			#region LoadTypeMembers

			/// <summary>
			/// Populates the collection with the members of the associated data type.
			/// </summary>
			private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
			{
				// Capacity matches the eight members added below: six properties, one action and
				// one event.
				collection.Capacity = 8;
				collection.Add(DirectionProperty);
				collection.Add(BorderColorProperty);
				collection.Add(BackgroundProperty);
				collection.Add(ThicknessProperty);
				collection.Add(CornerRadiusProperty);
				collection.Add(TemplateProperty);
				collection.Add(DoItemDoubleClickAction);
				collection.Add(ItemDoubleClickEvent);
			}

			#endregion //LoadTypeMembers	
    
			#region GetDataType

		/// <summary>
		/// Returns the <see cref="DataType"/> of the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

			#endregion //GetDataType	
    
			#region WriteValues

		/// <summary>
		/// Populates the specified data writer with the values of each property of the current instance.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// Enums are written with their data type flags; the template is written as a data
			// object so its own graph is serialized; base values come last.
			writer.WriteEnum		(DirectionProperty,		_direction,		ListDirectionDataType.Instance.Flags);
			writer.WriteObject		(BorderColorProperty,	_borderColor	);
			writer.WriteObject		(BackgroundProperty,	_background		);
			writer.WriteObject		(ThicknessProperty,		_thickness		);
			writer.WriteObject		(CornerRadiusProperty,	_cornerRadius	);
			writer.WriteDataObject	(TemplateProperty,		_template		);
			base.WriteValues(writer);
		}

			#endregion //WriteValues	
    
			#region GetValue

		/// <summary>
		/// Gets the value of the specified data property.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Switches on name length first to cut comparisons; lengths are Template 8, Direction
			// and Thickness 9, Background 10, BorderColor 11, CornerRadius 12. Renaming a property
			// requires updating its case here and in SetValue.
			switch (prop.Name.Length)
			{
				case 8:
					if (prop == TemplateProperty)
						return this.Template;
					break;
				case 9:
					if (prop == DirectionProperty)
						return Direction;
					if (prop == ThicknessProperty)
						return Thickness;
					break;
				case 10:
					if (prop == BackgroundProperty)
						return Background;
					break;
				case 11:
					if (prop == BorderColorProperty)
						return BorderColor;
					break;
				case 12:
					if (prop == CornerRadiusProperty)
						return CornerRadius;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

			#endregion //GetValue	
    
 			#region SetValue

		/// <summary>
		/// Sets the value of the specified data property.
		/// </summary>
		protected override void SetValue(DataProperty prop, object value)
		{
			// Same length dispatch as GetValue; unmatched properties fall to the base class.
			switch (prop.Name.Length)
			{
				case 8:
					if (prop == TemplateProperty)
					{
						// A null value here reaches the setter too; the property's flags don't refuse it.
						this.Template = (Template)value;
						return;
					}
					break;
				case 9:
					if (prop == DirectionProperty)
					{
						this.Direction = (ListDirection)value;
						return;
					}
					if (prop == ThicknessProperty)
					{
						this.Thickness = (System.Windows.Thickness)value;
						return;
					}
					break;
				case 10:
					if (prop == BackgroundProperty)
					{
						this.Background = (System.Windows.Media.Color)value;
						return;
					}
					break;
				case 11:
					if (prop == BorderColorProperty)
					{
						this.BorderColor = (System.Windows.Media.Color)value;
						return;
					}
					break;
				case 12:
					if (prop == CornerRadiusProperty)
					{
						this.CornerRadius = (System.Windows.CornerRadius)value;
						return;
					}
					break;
			}
			
			base.SetValue(prop, value);
		}

			#endregion //SetValue	
    
		#endregion //Base class overrides

		#region Instance Methods

			#region PerformDoItemDoubleClick

		private void PerformDoItemDoubleClick(ListItem item)
		{
			this.Raise(
				ItemDoubleClickEvent
				, new ListItemEventArgs( item )
				);
		}

			#endregion			
    
			#region Initialize

		/// <summary>
		/// Values mirror the property defaults declared above; changing one requires changing the
		/// other to keep serialized defaults consistent.
		/// </summary>
		private void Initialize()
		{
			var defaultThickness = new System.Windows.Thickness(1);
			var defaultCornerRadius = new System.Windows.CornerRadius(0);

			// Initialize Values
			this.BorderColor = System.Windows.Media.Color.FromArgb(255, 102, 102, 102);
			this.Background = System.Windows.Media.Colors.White;
			this.Thickness = defaultThickness;
			this.CornerRadius = defaultCornerRadius;
			this.Template = CreateDefaultTemplate();
		}

		#endregion //Initialize	
    
			#region CreateThicknessPropertyDefaultValue

		private static System.Windows.Thickness CreateThicknessPropertyDefaultValue()
		{
			var	newValue = new System.Windows.Thickness(1);
			return newValue;
		}

			#endregion //CreateThicknessPropertyDefaultValue	
    
			#region CreateCornerRadiusPropertyDefaultValue

		private static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			var	newValue = new System.Windows.CornerRadius(0);
			return newValue;
		}

			#endregion //CreateCornerRadiusPropertyDefaultValue	
    
		#endregion //Instance Methods

		#region Properties

			#region Direction

		/// <summary>
		/// Gets/sets the value which can be used to determine how items are placed in relation to in each other
		/// </summary>
		public ListDirection Direction
		{
			get { return _direction; }
			set
			{
				// Equal values return early so no change notification is raised; the same guard is
				// on every setter.
				if (_direction == value) return;

				DataObjectImpl.SetValue(this, DirectionProperty, value, null, ref _direction);
			}
		}

			#endregion //Direction	
    
			#region BorderColor

		/// <summary>
		/// Gets/sets the value which will be used to display the border surrounding the item
		/// </summary>
		public System.Windows.Media.Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				if (_borderColor == value) return;

				DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref _borderColor);
			}
		}

			#endregion //BorderColor	
    
			#region Background

		/// <summary>
		/// Gets/sets the value which will be used to determine the color behind the content of the item
		/// </summary>
		public System.Windows.Media.Color Background
		{
			get { return _background; }
			set
			{
				if (_background == value) return;

				DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
			}
		}

			#endregion //Background	
    
			#region Thickness

		/// <summary>
		/// Gets/sets the value which will be used to determine the border thickness of the item
		/// </summary>
		public System.Windows.Thickness Thickness
		{
			get { return _thickness; }
			set
			{
				if (_thickness == value) return;

				DataObjectImpl.SetValue(this, ThicknessProperty, value, null, ref _thickness);
			}
		}

			#endregion //Thickness	
    
			#region CornerRadius

		/// <summary>
		/// Gets/sets the value which will be used to determine the corner radius of the item
		/// </summary>
		public System.Windows.CornerRadius CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				if (_cornerRadius == value) return;

				DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref _cornerRadius);
			}
		}

			#endregion //CornerRadius	
    
			#region Template

		/// <summary>
		/// Gets/sets the value which will be used to determine how items will look in the list
		/// </summary>
		public Template Template
		{
			get { return _template; }
			set
			{
				// Reference inequality check; the callback runs the ownership transfer from old to
				// new template.
				if (_template != value)
					DataObjectImpl.SetDataObjectValue(this, TemplateProperty, value, (o, n) =>
						{
							this.OnTemplatePropertyChanged(o, n);
						}, ref _template);
			}
		}

			#endregion //Template	
    
			#region ItemDoubleClick

		/// <summary>
		/// Notifies the control that an item has been double clicked.
		/// </summary>
		public event EventHandler<ListItemEventArgs> ItemDoubleClick
		{
			add { DataObjectImpl.Subscribe(this, ItemDoubleClickEvent, value); }
			// Removal passes only the handler, not the event identifier.
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}

			#endregion //ItemDoubleClick	
    
		#endregion //Properties
	}
}
