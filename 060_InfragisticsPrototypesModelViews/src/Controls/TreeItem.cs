using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Utilities;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Model representing a <see cref="Control"/> to be used inside a <c>Tree</c> control.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class TreeItem : HierarchicalItemBase<TreeItem>
    {
        /// <summary>
        /// Gets the type instance of the <see cref="TreeItem"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType
            (@"Infragistics.Prototypes.Model.Views.Controls", @"TreeItem", DataTypeKind.DataObject, typeof(TreeItem),
                typeof(HierarchicalItemBase<TreeItem>), null,
                t => new TreeItem(), 
                LoadTypeMembers
            );

        /// <summary>
        /// Gets a definition of the <c>Text</c> property.
        /// </summary>
        public static readonly DataProperty TextProperty =
            DataProperty.Create(DataTypeInstance, @"Text", typeof(string), string.Empty);

        /// <summary>
        /// Gets a definition of the <c>Icon</c> property.
        /// </summary>
        public static readonly DataProperty IconProperty =
            DataProperty.Create(DataTypeInstance, @"Icon", typeof(Icon), null);

        /// <summary>
        /// Gets a definition of the <c>ShowIcon</c> property.
        /// </summary>
        public static readonly DataProperty ShowIconProperty =
            DataProperty.Create(DataTypeInstance, @"ShowIcon", typeof(bool), true);

        /// <summary>
        /// Gets a definition of the <c>CustomContent</c> property.
        /// </summary>
        public static readonly DataProperty CustomContentProperty =
            DataProperty.Create(DataTypeInstance, @"CustomContent", typeof(Control), null);

        /// <summary>
        /// Gets a definition of the <c>IsExpanded</c> property.
        /// </summary>
        public static readonly DataProperty IsExpandedProperty =
            DataProperty.Create(DataTypeInstance, @"IsExpanded", typeof(bool), true);

        /// <summary>
        /// Gets a definition of the <c>Foreground</c> property.
        /// </summary>
        public static readonly DataProperty ForegroundProperty =
            DataProperty.Create(DataTypeInstance, @"Foreground", ColorDataType.Instance, Colors.Black);

        #region Fields

        private string _text;
        private Icon _icon;
        private bool _showIcon;
        private Control _customContent;
        private bool _isExpanded;
        private Color _foreground;

        #endregion

        /// <summary>
        /// Gets a value indicating the <see cref="Tree"/> on which this item is hosted, or <see langword="null"/> if the item is not in the visual tree.
        /// </summary>
        public Tree Tree
        {
            get
            {
                for (TreeItem item = this; item != null; item = item.ParentControl as TreeItem)
                {
                    Tree tree = item.ParentControl as Tree;
                    if (tree != null)
                        return tree;
                }

                return null;
            }
        }

        private void OnIsExpandedPropertyChanged(bool oldValue, bool newValue)
        {
            if (newValue)
            {
                Tree tree = this.Tree;
                if (tree != null)
                    tree.NotifyItemExpanded(this);
            }
            else
            {
                Tree tree = this.Tree;
                if (tree != null)
                    tree.NotifyItemCollapsed(this);
            }
        }
    }

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class TreeItem
    {
        #region Constructors

        static TreeItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 2);
            DataObjectImpl.AddMetadata(DataTypeInstance, new SerializationMetadata
            {
                Content = ChildrenProperty,
            });
            DataObjectImpl.AddMetadata(DataTypeInstance, new DesignMetadata
            {
                DisplayInToolbox = false,
                IsMovable = false,
                ResizeDirection = ResizeDirections.None,
                ControlName = SR.TreeItemControlName,
                TextProperty = TextProperty,
                IsSubSelectable = true,
                IsCollapsable = false,
                IsSelectable = false,
                HideInPropertyEditorTitlePath = true,
            });

            DataObjectImpl.SetMetadataCapacity(IconProperty, 1);
            DataObjectImpl.AddMetadata(IconProperty, new DesignMetadata
            {
                InVisualTree = false,
            });

            DataObjectImpl.SetMetadataCapacity(IsExpandedProperty, 1);
            DataObjectImpl.AddMetadata(IsExpandedProperty, new PropertyDesignMetadata
            {
                Description = SR.Expanded,
            });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeItem"/> class.
        /// </summary>
        public TreeItem()
        {
            this.Initialize();
        }

        #endregion

        #region Type Construction

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;

            collection.Add(TextProperty);
            collection.Add(IconProperty);
            collection.Add(ShowIconProperty);
            collection.Add(CustomContentProperty);
            collection.Add(IsExpandedProperty);
            collection.Add(ForegroundProperty);
        }
        #endregion

        #region Methods

        #region Public

        #region GetType

        /// <summary>
        /// Returns the <see cref="DataType"/> for this instance.
        /// </summary>
        /// <returns>The <see cref="DataType"/> for this instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion
        #endregion

        #region Protected

        #region WriteValues

        /// <summary>
        /// Virtual method supporting serialization of model data through an <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer">The writer object that can be used to record DataObject properties.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, _text);
            writer.WriteDataObject(IconProperty, _icon);
            writer.WriteBool(ShowIconProperty, _showIcon);
            writer.WriteDataObject(CustomContentProperty, _customContent);
            writer.WriteBool(IsExpandedProperty, _isExpanded);
			writer.WriteObject(ForegroundProperty, _foreground);
            base.WriteValues(writer);
        }
        #endregion

        #region GetValue
        /// <summary>
        /// Gets the value of a specific data property.
        /// </summary>
        /// <param name="prop">The property definition to be located.</param>
        /// <param name="createDefaultInstance"><c>true</c> if a default 'DataValue' object should be created if no value 
        /// is currently stored in the specified property, or <c>false</c> if no default 'DataValue' should be automatically created.</param>
        /// <returns>The value of a specific data property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                {
					if (prop == TextProperty)
						return this.Text;
					if (prop == IconProperty)
						return this.Icon;
					break;
				}
                case 8:
                {
					if (prop == ShowIconProperty)
						return this.ShowIcon;
					break;
				}
                case 10:
                {
					if (prop == IsExpandedProperty)
						return this.IsExpanded;
					if (prop == ForegroundProperty)
						return this.Foreground;
					break;
				}
                case 13:
                {
					if (prop == CustomContentProperty)
						return this.CustomContent;
					break;
				}
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion

        #region SetValue
        /// <summary>
        /// Sets the value of a specific data property.
        /// </summary>
        /// <param name="prop">The property definition to be set.</param>
        /// <param name="value">The new value to set, which is verified to reference the appropriate type.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                {
					if (prop == TextProperty)
						this.Text = (string)value;
					else if (prop == IconProperty)
						this.Icon = (Icon)value;
					else
						break;
					return;
				}
                case 8:
                {
					if (prop == ShowIconProperty)
						this.ShowIcon = (bool)value;
					else
						break;
					return;
				}
                case 10:
                {
					if (prop == IsExpandedProperty)
						this.IsExpanded = (bool)value;
					else if (prop == ForegroundProperty)
						this.Foreground = (Color)value;
					else
						break;
					return;
				}
                case 13:
                {
					if (prop == CustomContentProperty)
						this.CustomContent = (Control)value;
					else
						break;
					return;
				}
            }
            base.SetValue(prop, value);
        }
        #endregion
        #endregion

        #region Private

        private void Initialize()
        {
            this.Text = string.Empty;
            this.ShowIcon = true;
            this.IsExpanded = true;
            this.Foreground = Colors.Black;
        }
        #endregion
        #endregion

		#region Properties

        #region Text

        /// <summary>
        /// Gets or sets the text of the item.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Text"/> property is of type <see cref="String"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="Text"/> property is represented by the member <see cref="TextProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public string Text
		{
			get { return _text; }
			set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, @"Text");

                    DataObjectImpl.SetValue(this, TextProperty, value, ref _text);
                }
            }
		}
        #endregion // Text

        #region Icon

        /// <summary>
        /// Gets or sets a value indicating the icon to be displayed when <see cref="ShowIcon"/> is <c>true</c>.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Icon"/> property is of type <see cref="Icon"/>.
        /// </para>
        /// <para class="body">
        /// This property supports containment semantics where the object's parent may be implicitly changed without notification among
        /// other <see cref="DataObject"/> properties.
        /// </para>
        /// <para class="body">
        /// The <see cref="Icon"/> property is represented by the member <see cref="IconProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public Icon Icon
		{
			get { return _icon; }
			set
            {
                if (_icon != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, IconProperty, value, ref _icon);
                }
            }
		}
        #endregion // Icon

        #region ShowIcon

        /// <summary>
        /// Gets or sets a value indicating whether to show the <see cref="Icon"/>.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="ShowIcon"/> property is of type <see cref="bool"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="ShowIcon"/> property is represented by the member <see cref="ShowIconProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public bool ShowIcon
		{
			get { return _showIcon; }
			set
            {
                if (_showIcon != value)
                {
                    DataObjectImpl.SetValue(this, ShowIconProperty, value, ref _showIcon);
                }
            }
		}
        #endregion // ShowIcon

        #region CustomContent

        /// <summary>
        /// Gets or sets a custom content for the current item, rather than just text.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="CustomContent"/> property is of type <see cref="Control"/>.
        /// </para>
        /// <para class="body">
        /// This property supports containment semantics where the object's parent may be implicitly changed without notification among
        /// other <see cref="DataObject"/> properties.
        /// </para>
        /// <para class="body">
        /// The <see cref="CustomContent"/> property is represented by the member <see cref="CustomContentProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public Control CustomContent
		{
			get { return _customContent; }
			set
            {
                if (_customContent != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, CustomContentProperty, value, ref _customContent);
                }
            }
		}
        #endregion // CustomContent

        #region IsExpanded

        /// <summary>
        /// Gets or sets a value indicating whether this item is expanded.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="IsExpanded"/> property is of type <see cref="bool"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="IsExpanded"/> property is represented by the member <see cref="IsExpandedProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public bool IsExpanded
		{
			get { return _isExpanded; }
			set
            {
                if (_isExpanded != value)
                {
                    DataObjectImpl.SetValue(this, IsExpandedProperty, value, OnIsExpandedPropertyChanged, ref _isExpanded);
                }
            }
		}
        #endregion // IsExpanded

        #region Foreground

        /// <summary>
        /// Gets or sets the <see cref="Color"/> used for the foreground of the item.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="Foreground"/> property is of type <see cref="Color"/>.
        /// </para>
        /// <para class="body">
        /// The <see cref="Foreground"/> property is represented by the member <see cref="ForegroundProperty"/>, which is of type <see cref="DataProperty"/> and
        /// provides type-specific information about the property.
        /// </para>
        /// <para class="body">
        /// All properties can be accessed by their names using the <see cref="O:DataObject.GetValue"/> and <see cref="O:DataObject.SetValue"/>
        /// methods.
        /// </para>
        /// </remarks>
        public Color Foreground
		{
			get { return _foreground; }
			set
            {
                if (_foreground != value)
                {
                    DataObjectImpl.SetValue(this, ForegroundProperty, value, ref _foreground);
                }
            }
		}
        #endregion // Foreground
        #endregion // Properties

    }
}
