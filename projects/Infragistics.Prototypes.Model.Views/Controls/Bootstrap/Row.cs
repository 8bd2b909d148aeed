using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Represents a row in a bootstrap grid.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Row : Panel, IHierarchicalItem, IItem, IItemsControl<Column>, IItemsControl, IContainer
	{
		/// <summary>
		/// Data model type instance for <see cref="Row"/>.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="Background"/>.
		/// </summary>
		public static readonly DataProperty BackgroundProperty;

		/// <summary>
		/// Stores the dependency property metadata for <see cref="Padding"/>.
		/// </summary>
		public static readonly DataProperty PaddingProperty;

		private Color _background;
		private Thickness _padding;

		Control IItem.Control
		{
			get { return this; }
		}

		IContainer IItem.ParentContainer
		{
			get
			{
				return (ParentElement as BootstrapContainer)?.ParentElement as BootstrapBox;
			}
		}

		bool IItemsControl.AcceptsChild(DataObject child)
		{
			return child is Column;
		}

		void IItemsControl.UpdateDependenciesForSelected()
		{
		}

		Control IItem.UnwrapChild()
		{
			return this;
		}

		IDataCollection IHierarchicalItem.Children
		{
			get { return this.Children; }
		}

		static Row()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls.Bootstrap", "Row", DataTypeKind.Concrete, typeof(Row), typeof(Panel), null, (t) => new Row(), LoadTypeMembers, null);

			BackgroundProperty = DataProperty.Create(Row.DataTypeInstance, "Background", ColorDataType.Instance, Colors.Transparent);
			PaddingProperty = DataProperty.Create(Row.DataTypeInstance, "Padding", ThicknessDataType.Instance, CreatePaddingPropertyDefaultValue());

			DataObjectImpl.SetMetadataCapacity(Row.DataTypeInstance, 1);
			ContainerDesignMetadata containerDesignMetadata = new ContainerDesignMetadata();
			containerDesignMetadata.Width = double.NaN;
			containerDesignMetadata.HasVerticalAutoSize = true;
			containerDesignMetadata.DisplayInToolbox = false;
			containerDesignMetadata.IsCollapsable = false;
			containerDesignMetadata.Scrollable = false;
			containerDesignMetadata.IsMovable = false;
			containerDesignMetadata.IsCopyable = false;
			containerDesignMetadata.ResizeDirection = ResizeDirections.None;
			containerDesignMetadata.IsSelectable = false;
			containerDesignMetadata.Scrollable = false;
			containerDesignMetadata.IsSubSelectable = true;
			containerDesignMetadata.CanBeGrouped = false;
			containerDesignMetadata.IsSelectableAcrossEditMode = true;
			containerDesignMetadata.CanBeAddedToScreenpart = false;
			DataObjectImpl.AddMetadata(Row.DataTypeInstance, containerDesignMetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Row"/> class.
		/// </summary>
		public Row()
		{
			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(BackgroundProperty);
			collection.Add(PaddingProperty);
		}

		/// <summary>
		/// Gets static type instance describing this object at runtime.
		/// </summary>
		/// <returns>An instance of <see cref="Infragistics.Models.Data.DataType"/> that describes the type.</returns>
		public override DataType GetDataType()
		{
			return Row.DataTypeInstance;
		}

		/// <summary>
		/// Serializes property values for the object using the specified dependency property writer.
		/// </summary>
		/// <param name="writer">Dependency property writer to use for serialization output.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(Row.BackgroundProperty, this._background);
			writer.WriteObject(Row.PaddingProperty, this._padding);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Retrieves a dependency property value for the object.
		/// </summary>
		/// <param name="prop">Data model of dependency property to retrieve.</param>
		/// <param name="createDefaultInstance">Indicates whether to create a default instance if needed.</param>
		/// <returns>The value of the dependency property, or the property default value.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 7:
					if (object.ReferenceEquals(prop, Row.PaddingProperty))
						return this.Padding;
					break;
				case 10:
					if (object.ReferenceEquals(prop, Row.BackgroundProperty))
						return this.Background;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of a dependency property for the object.
		/// </summary>
		/// <param name="prop">Data model of dependency property to set.</param>
		/// <param name="value">The value to assign to the property.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 7:
					if (object.ReferenceEquals(prop, Row.PaddingProperty))
					{
						this.Padding = (System.Windows.Thickness)value;
						return;
					}
					break;
				case 10:
					if (object.ReferenceEquals(prop, Row.BackgroundProperty))
					{
						this.Background = (Color)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			System.Windows.Thickness defPaddingValue = new System.Windows.Thickness(0, 0, 0, 15);
			this.Background = Colors.Transparent;
			this.Padding = defPaddingValue;
		}

		private static System.Windows.Thickness CreatePaddingPropertyDefaultValue()
		{
			System.Windows.Thickness sharedPropertyInstance = new System.Windows.Thickness(0, 0, 0, 15);

			return sharedPropertyInstance;
		}

		/// <summary>
		/// Gets or sets the color of the <c>Background</c> property.
		/// </summary>
		public Color Background
		{
			get { return _background; }
			set
			{
				if (this._background != value)
				{
					DataObjectImpl.SetValue(this, Row.BackgroundProperty, value, null, ref this._background);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the <c>Padding</c> property.
		/// </summary>
		public Thickness Padding
		{
			get { return _padding; }
			set
			{
				if (this._padding != value)
				{
					DataObjectImpl.SetValue(this, Row.PaddingProperty, value, null, ref this._padding);
				}
			}
		}

	}
}
