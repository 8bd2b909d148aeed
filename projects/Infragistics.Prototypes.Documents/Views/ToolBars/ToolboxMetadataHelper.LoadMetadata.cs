/*
 * Registers property-editor metadata for the prototype model's controls, shapes, containers and
 * views with the metadata service handed to LoadMetadata. The method runs top to bottom and builds
 * one new metadata object per property, passing each to AddPropertyMetadata in a fixed order. Some
 * groups come from the helper calls AddTextProperties and LoadMultilineButtonProps. Each entry
 * pairs a declaring type with a property name and may add a category, grid position, caption,
 * description, string key and editor. The editor is given as a type, a factory lambda or a
 * creation method. environmentServices is read only near the end, to build the Show Guides caption
 * with its keyboard shortcut.
 */
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Views.Editors;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ColorEditor = Infragistics.Prototypes.Controls.Design.Editors.ColorEditor;
using TextAlignEditor = Infragistics.Prototypes.Controls.Design.Editors.TextAlignEditor;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	using Controls = Infragistics.Prototypes.Model.Views.Controls;

	/// <summary>
	/// Class that populates IMetadataService with PropertyEditors metadata for specific controls.
	/// </summary>
	public partial class ToolboxMetadataHelper
	{
		/// <summary>
		/// Loads the metadata into the IMetadataService.
		/// </summary>
		/// <param name="metadataService">The metadata service.</param>
		/// <param name="environmentServices">The environment services.</param>
		public void LoadMetadata(IMetadataService metadataService, IEnvironmentServices environmentServices)
		{
			// Each AddPropertyMetadata call pairs a DeclaringType with a property Name. An entry
			// with IsBrowsable false carries only those two (plus a key where set) and hides that
			// property for that type. The chart entry reads through ((MockBase)o).MockType, so any
			// object handed to that accessor that is not a MockBase makes the cast throw
			// InvalidCastException. metadataService is first dereferenced here, so a null argument
			// throws before anything is registered.
			metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(o => ((Controls.MockBase)o).MockType)
			{
				// Definitions is set twice from the same ChartMock.ElementList: once on the
				// editable property and once on the ElementTypeEditor the factory builds. The
				// factory lambda is not run here. Each time it is invoked it constructs a fresh
				// ElementTypeEditor, so no editor instance is shared between invocations.
				DeclaringType = typeof(Controls.ChartMock),
				Definitions = Controls.ChartMock.ElementList,
				Name = Controls.ChartMock.MockTypeProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
				Category = TypeCategory,
				Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickChartToolip) { Definitions = Controls.ChartMock.ElementList })
			});

			// Gauge
			metadataService.AddPropertyMetadata(new ElementAssignmentsEditableProperty(o => ((Controls.MockBase)o).MockType)
			{
				// Same shape as the chart entry: values are read through the MockBase cast, and
				// the entry spans ten columns at Row 3.
				DeclaringType = typeof(Controls.GaugeMock),
				Definitions = Controls.GaugeMock.ElementList,
				Name = Controls.GaugeMock.MockTypeProperty.Name,
				IsBrowsable = true,
				Category = TypeCategory,
				Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
				Editor = new EditorAttribute(() => new ElementTypeEditor(SR.PickGaugeToolip) { Definitions = Controls.GaugeMock.ElementList })
			});


			// AddTextProperties is called for ten types in this method. Text, Tree, Tabs, ListBox,
			// ComboBox, OptionGroup and ButtonBar pass false as the last argument. Label,
			// EditableText and Link pass true.
			AddTextProperties(metadataService, typeof(Controls.Text), false);

			// Note 
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Note),
				Name = Controls.Note.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 1 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// Align uses the same grid cell as Note's Background (Column 2, Row 1) but sits in the
			// Text category instead of Shape. Its TextAlignEditor is given with no string key,
			// which also holds for Label. TextBox's Align passes an explicit key.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Note),
				Name = Controls.Note.AlignProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 1 },
				Category = PropertyEditorCategories.Text,
				Editor = new EditorAttribute(typeof(TextAlignEditor))
			});

			// Callout
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Callout),
				Name = Controls.Note.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 1 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});
			// The Tree text properties are added before the Tree-specific entries below. The Tree
			// icon entry that follows has a literal string Name instead of a dependency property
			// name.
			AddTextProperties(metadataService, typeof(Controls.Tree), false);

			// Tree
			metadataService.AddPropertyMetadata(new TreeIconEditableProperty()
			{
				DeclaringType = typeof(Controls.Tree),
				Name = "TreeIconEditableProperty",
				IsBrowsable = true,
				Category = DefaultIconCategory,
				Position = new GridPosition { Column = 0, Row = 3, ColumnSpan = 10 },
				Editor = new EditorAttribute(() => new TreeIconEditor())
			});

			// bg
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tree),
				Name = Controls.Tree.BackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tree),
				Name = Controls.Tree.BorderColorProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tree),
				Name = Controls.Tree.BorderThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor"),
				Caption = "Thickness"
			});

			// rounding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tree),
				Name = Controls.Tree.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			});

			// TreeItem
			metadataService.AddPropertyMetadata(new ContextualPropertyEditor.TreeItemIconEditableProperty()
			{
				DeclaringType = typeof(Controls.TreeItem),
				Name = "TreeItemIconEditableProperty",
				IsBrowsable = true,
				Category = IconCategory,
				Position = new GridPosition { Column = 0, Row = 2, ColumnSpan = 10 },
				Editor = new EditorAttribute(() => new TreeItemIconEditor())
			});

			// bounds
			metadataService.AddPropertyMetadata(new BoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(Controls.TreeItem),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = false
			});

			// Tabs
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tabs),
				Name = Controls.Tabs.TabStripPlacementProperty.Name,
				IsBrowsable = true,
				Category = ShowTabsOnCategory,
				Editor = new EditorAttribute(() => new ReadOnlyComboBoxEditorControl(), "ReadonlyComboBoxEditor")
			});

			// bg
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tabs),
				Name = Controls.Tabs.BackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// tabBackground
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tabs),
				Name = Controls.Tabs.TabBackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "TabBackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tabs),
				Name = Controls.Tabs.BorderColorProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 2, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Tabs),
				Name = Controls.Tabs.BorderThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 3 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreateThicknessEditor, "SingleBorderThicknessSizeEditor")
			});

			// TabItem
			metadataService.AddPropertyMetadata(new BoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(Controls.TabItem),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = false
			});

			// Tabs gets its text properties only after the Tabs and TabItem entries above, unlike
			// Tree, where the call comes first.
			AddTextProperties(metadataService, typeof(Controls.Tabs), false);

			// textbox
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextBox),
				Name = Controls.TextBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextBox),
				Name = Controls.TextBox.BorderProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 1, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// The watermark entry has the same Column 0 / Row 0 coordinates as the TextBox
			// background, but it lives in WatermarkCategory and spans two columns. Its editor is a
			// TextEditor built per invocation of the lambda, keyed "SingleLineTextEditor".
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextBox),
				Name = Controls.TextBox.WatermarkTextProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
				Description = SR.TypeHint,
				Category = WatermarkCategory,
				Editor = new EditorAttribute(() => new TextEditor(), "SingleLineTextEditor")
			});

			// IsEnabled entries take their name from Control.IsEnabledProperty, not from a member
			// of the declaring type. They carry no Category. The same block, with Column 2, Row 0,
			// Top/Stretch alignment, caption SR.DisableThis and key "IsEnabledCheckBoxEditor", is
			// repeated for eleven types: TextBox, PasswordBox, TextArea, Button, Link, ComboBox,
			// Icon, Option, Slider, Image and CheckBox.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextBox),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// TextBox is the only Align entry here whose TextAlignEditor gets the
			// "TextAlignEditorCenterAlignmentButtonDisabled" key. Note and Label pass no key, and
			// TextArea registers Align hidden.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextBox),
				Name = Controls.TextBox.AlignProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 1 },
				Category = PropertyEditorCategories.Text,
				Editor = new EditorAttribute(typeof(TextAlignEditor), "TextAlignEditorCenterAlignmentButtonDisabled")
			});

			// password box
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.PasswordBox),
				Name = Controls.PasswordBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.PasswordBox),
				Name = Controls.PasswordBox.BorderProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 1, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// The PasswordBox watermark mirrors the TextBox entry field for field. Only
			// DeclaringType and the source of the property name differ.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.PasswordBox),
				Name = Controls.PasswordBox.WatermarkTextProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0, ColumnSpan = 2 },
				Description = SR.TypeHint,
				Category = WatermarkCategory,
				Editor = new EditorAttribute(() => new TextEditor(), "SingleLineTextEditor")
			});

			// This is one of the eleven identical IsEnabled registrations; apart from
			// DeclaringType, it matches the TextBox one.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.PasswordBox),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// textarea
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextArea),
				Name = Controls.TextBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextArea),
				Name = Controls.TextBox.BorderProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 1, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// The TextArea entries take their names from Controls.TextBox properties (Background,
			// Border, Align), while DeclaringType is TextArea.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextArea),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// The Align name is registered for TextArea with IsBrowsable false and no editor.
			// TextArea gets no watermark entry in this method, unlike TextBox and PasswordBox.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.TextArea),
				Name = Controls.TextBox.AlignProperty.Name,
				IsBrowsable = false,
			});

			// searchbox
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.SearchBox),
				Name = Controls.TextBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// SL only properties on Text
			AddTextProperties(metadataService, typeof(Controls.Label), true);

			// Label
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Label),
				Name = Controls.Label.AlignProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 1 },
				Category = PropertyEditorCategories.Text,
				Editor = new EditorAttribute(typeof(TextAlignEditor))
			});

			// SL only properties on Text
			AddTextProperties(metadataService, typeof(Controls.EditableText), true);

			// EditableText
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.EditableText),
				Name = Controls.EditableText.WatermarkProperty.Name,
				IsBrowsable = true,
			});

			// Button 
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Button),
				Name = Controls.Button.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Button),
				Name = Controls.Button.BorderColorProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Button),
				Name = Controls.Button.BorderThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor"),
				Caption = SR.Thickness
			});

			// rounding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Button),
				Name = Controls.Button.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			});

			// The IsEnabled entry for Button shares Column 2 / Row 0 with the Button thickness
			// entry above. That thickness entry is in the Shape category, while this one has no
			// category.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Button),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// Link is the third type passed true to AddTextProperties, after Label and
			// EditableText.
			AddTextProperties(metadataService, typeof(Controls.Link), true);

			// Link gets only its text properties and this IsEnabled entry. This method registers
			// no colour or border entries for it.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Link),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});


			// LoadMultilineButtonProps adds its registrations at this point in the sequence,
			// between the Link and List entries, and is passed the same metadataService.
			LoadMultilineButtonProps(metadataService);

			// layout radio buttons
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.List),
				Name = Controls.List.DirectionProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 0, VerticalAlignment = VerticalAlignment.Top },
				Category = PropertyEditorCategories.Layout,
				Editor = new EditorAttribute(() => new ReadOnlyComboBoxEditorControl(), "ReadonlyComboBoxEditor")
			});

			// bg
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.List),
				Name = Controls.List.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 0, VerticalAlignment = VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.List),
				Name = Controls.List.BorderColorProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 1, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.List),
				Name = Controls.List.ThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor"),
			});

			// rounding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.List),
				Name = Controls.List.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 3, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			});

			// ListBox
			AddTextProperties(metadataService, typeof(Controls.ListBox), false);

			// bg
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ListBox),
				Name = Controls.ListBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ListBox),
				Name = Controls.ListBox.BorderColorProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ListBox),
				Name = Controls.ListBox.BorderThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor"),
				Caption = "Thickness"
			});

			// rounding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ListBox),
				Name = Controls.ListBox.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			});

			// ComboBox
			AddTextProperties(metadataService, typeof(Controls.ComboBox), false);

			// bg
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ComboBox),
				Name = Controls.ComboBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ComboBox),
				Name = Controls.ComboBox.BorderColorProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// ComboBox gets background, border colour and IsEnabled here but no thickness or
			// rounding. ListBox, registered just above, has both.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ComboBox),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// Icon
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Icon),
				Name = Controls.Icon.ColorProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 1, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});
			// For Icon, this IsEnabled entry sits at Column 2. The Icon Color entry above and the
			// IsSelected entry near the end both use Column 1 / Row 0 in the Shape category.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Icon),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// Option
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Option),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// option bounds
			metadataService.AddPropertyMetadata(new BoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(Controls.Option),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = false,
			});

			// OptionGroup
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.OptionGroup),
				Name = Controls.OptionGroup.OrientationProperty.Name,
				IsBrowsable = true,
				Category = StackItemsCategory,
				Editor = new EditorAttribute(() => new ReadOnlyComboBoxEditorControl(), "ReadonlyComboBoxEditor")
			});

			AddTextProperties(metadataService, typeof(Controls.OptionGroup), false);

			// Expander
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Expander),
				Name = Controls.Expander.IsExpandedProperty.Name,
				IsBrowsable = true,
				Caption = SR.Opened
			});

			// DateChooser
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.DateChooser),
				Name = Controls.DateChooser.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// Slider
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Slider),
				Name = Controls.Slider.ThumbBackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 0, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "ThumbBackgroundPropertyColorControl")
			});
			// Track background sits at Column 1 beside the thumb background at Column 0. Both are
			// in the Shape category, and each has its own editor key.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Slider),
				Name = Controls.Slider.TrackBackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "TrackBackgroundPropertyColorControl")
			});
			// Slider Value sets no Editor. Its Column 0 / Row 0 position matches the thumb
			// background, but it sits in BehaviorCategory rather than Shape.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Slider),
				Name = Controls.Slider.ValueProperty.Name,
				IsBrowsable = true,
				Category = BehaviorCategory,
				Description = SR.Value,
				Position = new GridPosition { Column = 0, Row = 0 },
			});
			// This IsEnabled entry for Slider matches the other ten IsEnabled registrations except
			// for DeclaringType.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Slider),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// ProgressBar
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ProgressBar),
				Name = Controls.ProgressBar.ForegroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 0, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "ProgressColorPropertyControl")
			});
			// For ProgressBar, Foreground is at Column 0 with key "ProgressColorPropertyControl"
			// and Background at Column 1 with the shared "BackgroundPropertyColorControl" key.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ProgressBar),
				Name = Controls.ProgressBar.BackgroundProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.Shape,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});
			// Value, like Slider's, has no Editor and uses BehaviorCategory with SR.Value as its
			// description. The IsIndeterminate editor below reads Application.Current.Resources
			// and casts to Style only when its factory lambda runs, so registering it touches no
			// application resources.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ProgressBar),
				Name = Controls.ProgressBar.ValueProperty.Name,
				IsBrowsable = true,
				Category = BehaviorCategory,
				Position = new GridPosition { Column = 0, Row = 0 },
				Description = SR.Value
			});
			// IsIndeterminate is edited with true/false radio buttons in the ProgressTypeEditor
			// style, with the ProgressType caption, in Column 1 beside Value.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ProgressBar),
				Name = Controls.ProgressBar.IsIndeterminateProperty.Name,
				IsBrowsable = true,
				Category = BehaviorCategory,
				Position = new GridPosition { Column = 1, Row = 0 },
				Editor = new EditorAttribute(() => new RadioButtonEditor
				{
					RadioButtonStyle = (Style)Application.Current.Resources["ProgressTypeEditorRadioButton"],
					Values = new Collection<object> { true, false }
				}, "ProgressTypeEditor"),
				Caption = SR.ProgressType
			});

			// calendar
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Calendar),
				Name = Controls.Calendar.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 0, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// ContainerBox
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ContainerBox),
				Name = Controls.ContainerBox.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 0, HorizontalAlignment = System.Windows.HorizontalAlignment.Left },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ContainerBox),
				Name = Controls.ContainerBox.ColorProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 0, HorizontalAlignment = System.Windows.HorizontalAlignment.Left },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});


			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ContainerBox),
				Name = Controls.ContainerBox.ThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor")
			});

			// rounding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ContainerBox),
				Name = Controls.ContainerBox.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 1, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			});

			// padding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.ContainerBox),
				Name = Controls.ContainerBox.PaddingProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Padding,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor"),
			});

			// This Opacity entry is declared on the Control type itself with no Category. Later
			// entries register the same Control.OpacityProperty name with IsBrowsable false for
			// HotSpot and Viewbox. The editor is given as the CreateOpacityEditor method group, so
			// that method is not called here.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Control),
				Name = Control.OpacityProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 1,
					Row = 0
				},
				Editor = new EditorAttribute(CreateOpacityEditor),
				Description = SR.Transparency
			});

			// Control size 
			BoundsEditableProperty controlBoundsPropertyEditor = new BoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(Control),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.SizeAndPosition,
				Position = new GridPosition
				{
					Column = 0,
					Row = 0,
					ColumnSpan = 5,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch
				},
				HasCustomContainer = false,
				Editor = new EditorAttribute(typeof(ControlSizeEditor))
			};

			// This browsable Bounds entry for Control uses ControlSizeEditor at Row 0, spanning
			// five columns. The same Panel.BoundsExtensionProperty name is registered with
			// IsBrowsable false for TreeItem, TabItem, Option, Viewbox and Item. For
			// BorderedContent, ScreenPartInstanceBoundsEditableProperty is used instead.
			metadataService.AddPropertyMetadata(controlBoundsPropertyEditor);

			// Tooltip goes in Row 1 directly under the Bounds editor, with the same five-column
			// span. Viewbox registers this name hidden further down.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Control),
				Name = Control.TooltipProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 0,
					Row = 1,
					ColumnSpan = 5,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left
				},
				Description = SR.Tooltip,
				Editor = new EditorAttribute(typeof(TextEditor), "TooltipEditor"),
			});

			// shape

			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Shape),
				Name = Shape.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition
				{
					Row = 0,
					Column = 0
				},
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});
			// The shape border colour spans two rows (RowSpan 2) at Column 1 and is aligned
			// top-right. The background entry takes Column 0 / Row 0 of the same Shape category.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Shape),
				Name = Shape.ColorProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition
				{
					Row = 0,
					Column = 1,
					RowSpan = 2,
					VerticalAlignment = System.Windows.VerticalAlignment.Top,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Right
				},
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});

			// Polyline's thickness uses CreateThicknessEditor with key
			// "SingleBorderThicknessSizeEditor", passed as a method group and not invoked during
			// registration. Tabs and Ellipse use the same pair.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Polyline),
				Name = Polyline.ThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreateThicknessEditor, "SingleBorderThicknessSizeEditor"),
			});

			// For Arrow, the Polyline thickness name and the shape Background name are both
			// registered with IsBrowsable false, so each name has a hidden entry for that type.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Arrow),
				Name = Polyline.ThicknessProperty.Name,
				IsBrowsable = false
			});

			// Background for Arrow is hidden using the name from Shape.BackgroundProperty.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Arrow),
				Name = Shape.BackgroundProperty.Name,
				IsBrowsable = false
			});

			// Unlike the Rectangle entry below, Ellipse takes its property name from its own
			// Ellipse.ThicknessProperty.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Ellipse),
				Name = Ellipse.ThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 2 },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreateThicknessEditor, "SingleBorderThicknessSizeEditor"),
			});

			// The name is taken from Polyline.ThicknessProperty. Rectangle uses
			// ThicknessEditor, while Polyline and Ellipse use the
			// SingleBorderThicknessSizeEditor combo box.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Rectangle),
				Name = Polyline.ThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 2, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Right },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor"),
			});

			// Rectangle rounding sits at Column 3 beside the thickness at Column 2. This mirrors
			// the Tree, Button and ListBox layouts, which also put thickness at Column 2 and
			// rounding at Column 3.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Rectangle),
				Name = Rectangle.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 3, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor")
			});

			// For Line, this method hides only Background. It does not hide the Shape Color entry.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Line),
				Name = Shape.BackgroundProperty.Name,
				IsBrowsable = false
			});

			// HotSpot
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(HotSpot),
				Name = Control.OpacityProperty.Name,
				IsBrowsable = false
			});

			// HotSpot has four hidden entries: Opacity, Polyline thickness, Shape Color and Shape
			// Background. None of the four carries an editor or position.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(HotSpot),
				Name = Polyline.ThicknessProperty.Name,
				IsBrowsable = false
			});

			// This entry hides the Shape colour name for HotSpot, alongside its hidden Opacity,
			// thickness and Background.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(HotSpot),
				Name = Shape.ColorProperty.Name,
				IsBrowsable = false
			});

			// Background is the last of the four hidden HotSpot names.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(HotSpot),
				Name = Shape.BackgroundProperty.Name,
				IsBrowsable = false
			});

			// Image
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Image),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// CheckBox
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.CheckBox),
				Name = Control.IsEnabledProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 2, Row = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch },
				Caption = SR.DisableThis,
				Editor = new EditorAttribute(typeof(CheckBoxEditor), "IsEnabledCheckBoxEditor"),
			});

			// Canvas size
			CanvasSizeEditor.CanvasSizeEditableProperty canvasSizePropertyEditor = new CanvasSizeEditor.CanvasSizeEditableProperty() // Width/Height of Screenpart/Content
			{
				DeclaringType = typeof(Content),
				Name = "CanvasSizeEditableProperty",
				PropertyDependendcies = new[] { "Width", "Height" },
				IsBrowsable = true,
				PropertyEditorKey = CanvasSizePropertyEditorKey,
			};

			// The canvas size entry for Content has a literal Name instead of a dependency
			// property name. PropertyDependendcies lists "Width" and "Height", and the entry is
			// tagged with CanvasSizePropertyEditorKey. No Editor is set here, unlike the
			// BorderedContent canvas size entry further down.
			metadataService.AddPropertyMetadata(canvasSizePropertyEditor);

			// Background editor
			EditableProperty canvasBackgroundPropertyEditor = new EditableProperty()
			{
				DeclaringType = typeof(Content),
				Name = Content.BackgroundProperty.Name,
				IsBrowsable = true,
				PropertyEditorKey = CanvasBackgroundPropertyEditorKey,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			};

			// Content's background is registered only under CanvasBackgroundPropertyEditorKey.
			// BorderedContent later registers the same Content.BackgroundProperty name both
			// without a key and with ScreenpartEditorKey.
			metadataService.AddPropertyMetadata(canvasBackgroundPropertyEditor);

			// Viewbox property editor
			ViewportSizeEditor.ViewportSizeEditableProperty viewboxPropertyEditor = new ViewportSizeEditor.ViewportSizeEditableProperty
			{
				DeclaringType = typeof(Viewbox),
				Name = "ViewportSizeEditableProperty",
				PropertyDependendcies = new[] { "Size" },
				IsBrowsable = true,
				PropertyEditorKey = ViewboxSizePropertyEditorKey,
			};

			// The viewport entry, like the canvas size entry, has a literal Name, a
			// PropertyDependendcies list and no Editor. It depends on the single name "Size" and
			// is keyed by ViewboxSizePropertyEditorKey.
			metadataService.AddPropertyMetadata(viewboxPropertyEditor);

			// Opacity
			DesignTimeOpacitySliderEditor.EditableProperty viewPropertyEditor = new DesignTimeOpacitySliderEditor.EditableProperty()
			{
				DeclaringType = typeof(Viewbox),
				Name = Design.DesignTimeOpacityExtensionProperty.Name,
				IsBrowsable = true,
				PropertyEditorKey = DesignTimeOpacityEditorKey,
				Description = SR.Transparency
			};

			// For Viewbox, this design-time opacity entry is browsable and keyed by
			// DesignTimeOpacityEditorKey. The regular Control.OpacityProperty name is registered
			// hidden for Viewbox right after it.
			metadataService.AddPropertyMetadata(viewPropertyEditor);

			// This entry hides the base Control Opacity name for Viewbox; the design-time opacity
			// entry above remains browsable.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Viewbox),
				Name = Control.OpacityProperty.Name,
				IsBrowsable = false
			});

			// Tooltip is hidden for Viewbox, and so is Bounds just below.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Viewbox),
				Name = Control.TooltipProperty.Name,
				IsBrowsable = false
			});

			// Viewbox and Item both get a Bounds entry with IsBrowsable false and no category or
			// editor.
			BoundsEditableProperty viewBoundsPropertyEditor = new BoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(Viewbox),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = false
			};

			// The Viewbox bounds object is stored in a local variable before registration,
			// following the same pattern as the Item entry below.
			metadataService.AddPropertyMetadata(viewBoundsPropertyEditor);
			
			// Item's bounds entry matches the Viewbox one except for DeclaringType.
			BoundsEditableProperty viewItemBoundsPropertyEditor = new BoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(Item),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = false
			};

			// This is the last bounds entry that is not BorderedContent's; the remaining ones in
			// this method use ScreenPartInstanceBoundsEditableProperty.
			metadataService.AddPropertyMetadata(viewItemBoundsPropertyEditor);

			// Icon's IsSelected entry uses Column 1 / Row 0 in the Shape category, the same
			// coordinates as the Icon Color entry above. Its editor type is fully qualified and
			// shares the "GenericCheckBoxEditor" key with the Show Guides entry.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(Controls.Icon),
				Name = Controls.Icon.IsSelectedProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Column = 1, Row = 0 },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.InvertIconColor,
				Editor = new EditorAttribute(typeof(Infragistics.Prototypes.Documents.Views.Editors.IconSelectedCheckboxEditor), "GenericCheckBoxEditor")
			});

			// video player
			VideoUrlEditor.VideoUrlEditableProperty videoUrlEditor = new VideoUrlEditor.VideoUrlEditableProperty
			{
				DeclaringType = typeof(VideoPlayer),
				Name = VideoPlayer.VideoUrlProperty.Name,
				IsBrowsable = true,
				Category = new EditablePropertyCategory
				{
					Name = SR.VideoUrl,
					Index = PropertyEditorCategories.Layout.Index - 1,
					StyleKey = "VideoPropertyGroupPanel"
				},
				Editor = new EditorAttribute(typeof(VideoUrlEditor), "VideoUrlEditor")
			};

			// The video URL entry builds its own category, with Index set to
			// PropertyEditorCategories.Layout.Index minus one: if Layout's index were 4, this
			// category would get 3. The maps entry below computes its Index the same way, so both
			// categories share that value and differ in Name and StyleKey.
			metadataService.AddPropertyMetadata(videoUrlEditor);

			// maps
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(MapMock),
				Name = MapMock.EmbedCodeProperty.Name,
				IsBrowsable = true,
				Category = new EditablePropertyCategory
				{
					Name = SR.MapEmbedCode,
					Index = PropertyEditorCategories.Layout.Index - 1,
					StyleKey = "MapsPropertyGroupPanel"
				},
				Editor = new EditorAttribute(typeof(MapEmbedCodeEditor), "MapEmbedCodeEditor")
			});

			// BorderedContent
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(BorderedContent),
				Name = Content.BackgroundProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 0, HorizontalAlignment = System.Windows.HorizontalAlignment.Left },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			});

			// border
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.BorderColorProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 0, Column = 0, HorizontalAlignment = System.Windows.HorizontalAlignment.Left },
				Category = PropertyEditorCategories.Shape,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			});


			// thickness
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.BorderThicknessProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 0, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Thickness,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor")
			});

			// rounding
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.CornerRadiusProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition { Row = 1, Column = 1, VerticalAlignment = System.Windows.VerticalAlignment.Top },
				Category = PropertyEditorCategories.Shape,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			});

			// opacity slider
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.OpacityProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 1,
					Row = 0
				},
				Editor = new EditorAttribute(CreateOpacityEditor),
				Description = SR.Transparency
			});

			// ScreenpartInstance bounds
			ScreenPartInstanceBoundsEditableProperty screenPartBoundsPropertyEditor = new ScreenPartInstanceBoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(BorderedContent),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = true,
				Category = PropertyEditorCategories.SizeAndPosition,
				Position = new GridPosition
				{
					Column = 0,
					Row = 0,
					ColumnSpan = 5,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch
				},
				HasCustomContainer = false,
				Editor = new EditorAttribute(typeof(ControlSizeEditor))
			};

			// This browsable Bounds entry for BorderedContent has no PropertyEditorKey. A second
			// ScreenPartInstanceBoundsEditableProperty for the same type and name is registered
			// below with ScreenpartEditorKey and IsBrowsable false.
			metadataService.AddPropertyMetadata(screenPartBoundsPropertyEditor);

			// Width/Height of ScreenpartInstance
			CanvasSizeEditor.CanvasSizeEditableProperty screenPartCanvasSIzePropertyEditor = new CanvasSizeEditor.CanvasSizeEditableProperty()
			{
				DeclaringType = typeof(BorderedContent),
				Name = "CanvasSizeEditableProperty",
				PropertyDependendcies = new[] { "Width", "Height" },
				IsBrowsable = true,
				PropertyEditorKey = ScreenpartEditorKey,
				Editor = new EditorAttribute(typeof(CanvasSizeEditor), "ScreenpartCanvasSize")
			};

			// Unlike Content's canvas size entry, this one sets an explicit CanvasSizeEditor with
			// key "ScreenpartCanvasSize" and is tagged with ScreenpartEditorKey.
			metadataService.AddPropertyMetadata(screenPartCanvasSIzePropertyEditor);

			// Under ScreenpartEditorKey, BorderedContent's Opacity is hidden. The unkeyed
			// BorderedContent opacity entry earlier is browsable with the opacity editor.
			metadataService.AddPropertyMetadata(new EditableProperty
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.OpacityProperty.Name,
				IsBrowsable = false,
				PropertyEditorKey = ScreenpartEditorKey
			});

			// Background editor
			EditableProperty screenPartBackgroundPropertyEditor = new EditableProperty()
			{
				DeclaringType = typeof(BorderedContent),
				Name = Content.BackgroundProperty.Name,
				IsBrowsable = true,
				PropertyEditorKey = ScreenpartEditorKey,
				Position = new GridPosition
				{
					Row = 0,
					Column = 0,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left
				},
				Category = PropertyEditorCategories.Canvas,
				Editor = new EditorAttribute(typeof(ColorEditor), "BackgroundPropertyColorControl")
			};

			// The keyed background repeats the unkeyed BorderedContent background's position and
			// editor but uses the Canvas category instead of Shape.
			metadataService.AddPropertyMetadata(screenPartBackgroundPropertyEditor);

			// border
			EditableProperty screenPartBorderColorPropertyEditor = new EditableProperty()
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.BorderColorProperty.Name,
				IsBrowsable = true,
				PropertyEditorKey = ScreenpartEditorKey,
				Position = new GridPosition
				{
					Row = 0,
					Column = 0,
					HorizontalAlignment = System.Windows.HorizontalAlignment.Left
				},
				Category = PropertyEditorCategories.Canvas,
				Editor = new EditorAttribute(typeof(ColorEditor), "BorderPropertyColorControl")
			};

			// The keyed border colour has the same Row 0 / Column 0 / Left position as the keyed
			// background. It uses the Canvas category instead of Shape.
			metadataService.AddPropertyMetadata(screenPartBorderColorPropertyEditor);


			// thickness
			EditableProperty screenPartBorderThicknessPropertyEditor = new EditableProperty()
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.BorderThicknessProperty.Name,
				IsBrowsable = true,
				PropertyEditorKey = ScreenpartEditorKey,
				Position = new GridPosition
				{
					Row = 1,
					Column = 0,
					VerticalAlignment = System.Windows.VerticalAlignment.Top
				},
				Category = PropertyEditorCategories.Canvas,
				Caption = SR.Thickness,
				Editor = new EditorAttribute(CreatePaddingEditor, "ThicknessEditor")
			};

			// The keyed thickness sits in Row 1, Column 0, using CreatePaddingEditor with the
			// "ThicknessEditor" key like the unkeyed entry, but in the Canvas category.
			metadataService.AddPropertyMetadata(screenPartBorderThicknessPropertyEditor);

			// rounding
			EditableProperty screenPartRoundingPropertyEditor = new EditableProperty()
			{
				DeclaringType = typeof(BorderedContent),
				Name = BorderedContent.CornerRadiusProperty.Name,
				IsBrowsable = true,
				PropertyEditorKey = ScreenpartEditorKey,
				Position = new GridPosition
				{
					Row = 1,
					Column = 1,
					VerticalAlignment = System.Windows.VerticalAlignment.Top
				},
				Category = PropertyEditorCategories.Canvas,
				Caption = SR.Rounding,
				Editor = new EditorAttribute(CreateCornerRadiusEditor, "RoundingEditor"),
			};

			// The keyed rounding, at Row 1, Column 1 in the Canvas category, finishes the
			// ScreenpartEditorKey set of background, border, thickness and rounding.
			metadataService.AddPropertyMetadata(screenPartRoundingPropertyEditor);

			// ScreenpartInstance bounds
			ScreenPartInstanceBoundsEditableProperty screenPartViewportBoundsPropertyEditor = new ScreenPartInstanceBoundsEditableProperty("Bounds")
			{
				DeclaringType = typeof(BorderedContent),
				Name = Panel.BoundsExtensionProperty.Name,
				IsBrowsable = false,
				PropertyEditorKey = ScreenpartEditorKey
			};

			// This keyed bounds entry for BorderedContent is registered hidden, while the unkeyed
			// bounds entry above is browsable.
			metadataService.AddPropertyMetadata(screenPartViewportBoundsPropertyEditor);

			// ButtonBar
			AddTextProperties(metadataService, typeof(ButtonBar), false);

			// This is the first use of environmentServices. A null environmentServices or
			// ActionManager throws here, after every earlier entry has already been registered.
			// The shortcut text for ToggleGuideLineOverlay is passed into SR.ShowGuides to build
			// the caption string.
			string showGuidesCationShortcut = SR.ShowGuides(environmentServices.ActionManager.ShortcutActionToString(ShortcutAction.ToggleGuideLineOverlay));
			// All controls: Show Guides

			ShowGuidesEditor.EditableProperty showGuidesProperty = new ShowGuidesEditor.EditableProperty()
			{
				DeclaringType = typeof(Model.Views.View),
				Name = Design.ShowGuidesExtensionProperty.Name,
				IsBrowsable = true,
				Position = new GridPosition
				{
					Column = 0,
					Row = 0,
					ColumnSpan = 3
				},
				Caption = showGuidesCationShortcut,
				Editor = new EditorAttribute(typeof(ShowGuidesEditor), "GenericCheckBoxEditor")
			};

			// The Show Guides entry is the final registration. It is declared on Model.Views.View,
			// spans three columns at Row 0 and shows the shortcut-bearing caption built above.
			metadataService.AddPropertyMetadata(showGuidesProperty);
		}
	}
}
