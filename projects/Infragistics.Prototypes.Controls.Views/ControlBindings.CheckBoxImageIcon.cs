/*
 * Builds and caches three binding groups that carry values from prototype model controls (check
 * box, image, icon) onto matching custom view controls. Each group is an array of SourceToTarget
 * definitions wrapped in a DataBindingGroup. Each definition pairs a reader on the model with a
 * getter and a setter on the view control. Each property getter builds its group the first time it
 * is read and returns that same instance afterwards.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.Controls.Views.Bindings
{
	/// <summary>
	/// Provides data binding groups for defining how types of <see cref="Infragistics.Prototypes.Model.Views.Control" /> models and view models should
	/// be bound together.
	/// </summary>
	public static partial class ControlBindings
	{
		/// <summary>
		/// Gets a binding group which defines the binding behaviors between <see cref="CheckBox" /> instances and <see cref="CustomCheckBox" /> instances.
		/// </summary>
		public static DataBindingGroup<CheckBox, CustomCheckBox> CheckBoxContent
		{
			// The group is built lazily, so nothing is allocated until a caller first asks for
			// check box bindings.
			get
			{
				// Once the backing field is set, this branch is skipped and every later read gets
				// the same group object.
				if (_checkBoxContent == null)
				{
					// In each definition, the null casts only fix the model and control types the
					// lambdas are typed against. The first lambda reads the model after passing it
					// through RegisterDependency with the property name, the second reads the
					// control, and the third passes the control through RegisterBoundProperty with
					// the target name before assigning. Some names change on the way: model Text
					// feeds Content, TextPosition feeds ContentPosition and IsTextVisible feeds
					// ContentVisibility. For example, a model Text of "Accept" is written to the
					// control's Content.
					var bindingDefinitions = new DataBindingDefinition[]
					{
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "Style").Style, (c) => c.Style, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "Style").Style = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "Text").Text, (c) => c.Content, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "Content").Content = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "IsChecked").IsChecked, (c) => c.IsChecked, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "IsChecked").IsChecked = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "Foreground").Foreground, (c) => c.Foreground, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "Foreground").Foreground = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "FontSize").FontSize, (c) => c.FontSize, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "FontSize").FontSize = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "FontFamily").FontFamily, (c) => c.FontFamily, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "FontFamily").FontFamily = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "FontStyle").FontStyle, (c) => c.FontWeight, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "FontWeight").FontWeight = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "FontStyle").FontStyle, (c) => c.FontStyle, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "FontStyle").FontStyle = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "TextPosition").TextPosition, (c) => c.ContentPosition, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "ContentPosition").ContentPosition = v, null, null),
						DataBindingDefinition.SourceToTarget((CheckBox)null, (CustomCheckBox)null, (m, e) => e.RegisterDependency<CheckBox>(m, "IsTextVisible").IsTextVisible, (c) => c.ContentVisibility, (c, e, v) => e.RegisterBoundProperty<CustomCheckBox>(c, null, "ContentVisibility").ContentVisibility = v, null, null)
					};

					// The group receives the ten definitions in the order listed above.
					_checkBoxContent = new DataBindingGroup<CheckBox, CustomCheckBox>(bindingDefinitions);
				}

				// Returns the cached group, whether it was built just now or earlier.
				return _checkBoxContent;
			}
		}

		/// <summary>
		/// Gets a binding group which defines the binding behaviors between <see cref="Image" /> instances and <see cref="CustomImage" /> instances.
		/// </summary>
		public static DataBindingGroup<Image, CustomImage> ImageContent
		{
			// Same lazy pattern as the check box group, with its own backing field.
			get
			{
				if (_imageContent == null)
				{
					// OriginalSource has no single model counterpart. It is computed by
					// GetImageSource from the model itself plus SourceFile and SourcePath, and
					// both properties are registered as dependencies. SourcePath is also copied
					// unchanged into ImagePath, so one model value feeds two control properties.
					var bindingDefinitions = new DataBindingDefinition[]
					{
						DataBindingDefinition.SourceToTarget((Image)null, (CustomImage)null, (m, e) => e.RegisterDependency<Image>(m, "Style").Style, (c) => c.Style, (c, e, v) => e.RegisterBoundProperty<CustomImage>(c, null, "Style").Style = v, null, null),
						DataBindingDefinition.SourceToTarget((Image)null, (CustomImage)null, (m, e) => GetImageSource(m, e.RegisterDependency<Image>(m, "SourceFile").SourceFile, e.RegisterDependency<Image>(m, "SourcePath").SourcePath), (c) => c.OriginalSource, (c, e, v) => e.RegisterBoundProperty<CustomImage>(c, null, "OriginalSource").OriginalSource = v, null, null),
						DataBindingDefinition.SourceToTarget((Image)null, (CustomImage)null, (m, e) => e.RegisterDependency<Image>(m, "SourcePath").SourcePath, (c) => c.ImagePath, (c, e, v) => e.RegisterBoundProperty<CustomImage>(c, null, "ImagePath").ImagePath = v, null, null)
					};

					// Wraps the three image definitions in a group typed to Image and CustomImage.
					_imageContent = new DataBindingGroup<Image, CustomImage>(bindingDefinitions);
				}

				// Later reads skip construction and return this instance.
				return _imageContent;
			}
		}

		/// <summary>
		/// Gets a binding group which defines the binding behaviors between <see cref="Icon" /> instances and <see cref="CustomIcon" /> instances.
		/// </summary>
		public static DataBindingGroup<Icon, CustomIcon> IconContent
		{
			// Built on first access and cached, like the other two groups.
			get
			{
				if (_iconContent == null)
				{
					// PathData is derived by GetIconPath from CatalogId, Path and IsSelected, and
					// all three are registered as dependencies. The model's Color is written to
					// the control's Fill. CatalogId feeds both PathData and the control's own
					// CatalogId.
					var bindingDefinitions = new DataBindingDefinition[]
					{
						DataBindingDefinition.SourceToTarget((Icon)null, (CustomIcon)null, (m, e) => e.RegisterDependency<Icon>(m, "Style").Style, (c) => c.Style, (c, e, v) => e.RegisterBoundProperty<CustomIcon>(c, null, "Style").Style = v, null, null),
						DataBindingDefinition.SourceToTarget((Icon)null, (CustomIcon)null, (m, e) => GetIconPath(e.RegisterDependency<Icon>(m, "CatalogId").CatalogId, e.RegisterDependency<Icon>(m, "Path").Path, e.RegisterDependency<Icon>(m, "IsSelected").IsSelected), (c) => c.PathData, (c, e, v) => e.RegisterBoundProperty<CustomIcon>(c, null, "PathData").PathData = v, null, null),
						DataBindingDefinition.SourceToTarget((Icon)null, (CustomIcon)null, (m, e) => e.RegisterDependency<Icon>(m, "Color").Color, (c) => c.Fill, (c, e, v) => e.RegisterBoundProperty<CustomIcon>(c, null, "Fill").Fill = v, null, null),
						DataBindingDefinition.SourceToTarget((Icon)null, (CustomIcon)null, (m, e) => e.RegisterDependency<Icon>(m, "CatalogId").CatalogId, (c) => c.CatalogId, (c, e, v) => e.RegisterBoundProperty<CustomIcon>(c, null, "CatalogId").CatalogId = v, null, null)
					};

					// Stores the four icon definitions as one group in the backing field.
					_iconContent = new DataBindingGroup<Icon, CustomIcon>(bindingDefinitions);
				}

				// Returns the single cached icon group.
				return _iconContent;
			}
		}
	}
}
