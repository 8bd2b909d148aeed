/*
 * Gives the toolbox metadata helper factory methods that each build a preconfigured property
 * editor control, plus static categories that place control properties in the property editor
 * relative to the built-in Layout and Shape categories. Every factory call constructs a new
 * control, so no editor instance is shared between properties. The factories come in repeated
 * groups with identical settings, such as the padding, margin and plate variants, so changing one
 * group's look means editing each copy.
 */
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Controls.Design;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    
    /// <summary>
    /// This class serves as a meta data provider for Controls with the identiifed <see cref="ControlTypeAttribute"/>
    /// </summary>
    public partial class ToolboxMetadataHelper
    {
        /// <summary>
        /// Builds a captioned ThicknessEditor(200); CreatePageMarginEditor,
        /// CreatePlatePaddingEditor and CreatePlateCornerRadiusEditor build the same configuration.
        /// </summary>
        static PropertyEditorControl CreatePaddingEditor()
        {
            return new ThicknessEditor(200)
                       {
                           ShowCaption = true
                       };
        }
        /// <summary>
        /// Builds a captioned RoundingEditor, configured identically to the page and plate rounding
        /// factories below.
        /// </summary>
        static PropertyEditorControl CreateCornerRadiusEditor()
        {
            return new RoundingEditor()
                       {
                           ShowCaption = true
                       };
        }
        /// <summary>
        /// Same construction as CreatePaddingEditor but also sets a tooltip taken from the resource
        /// strings.
        /// </summary>
        static PropertyEditorControl CreateCtxPanelPaddingEditor()
        {
            return new ThicknessEditor(200)
                       {
                           ShowCaption = true,
                           ControlTooltip = SR.CtxPanelPaddingTooltip
                       };
        }
        
        /// <summary>
        /// Limits opacity to 0 through 1 with two decimal places. Both step sizes are 0.2, so a
        /// small or large change from 0.4 lands on 0.6 either way.
        /// </summary>
        static PropertyEditorControl CreateOpacityEditor()
        {
            return new SliderEditor(true)
                       {
                           MinValue = 0,
                           MaxValue = 1,
                           Precision = 2,
                           SmallChange = 0.2,
                           LargeChange = 0.2
                       };
        }
        /// <summary>
        /// Uses an editable combo box instead of a fixed editor, labelled with the thickness
        /// tooltip string.
        /// </summary>
        static PropertyEditorControl CreateThicknessEditor()
        {
            return new EditableComboBoxEditor(SR.CtxPanelThicknessTooltip);
        }
        /// <summary>
        /// Identical to CreateThicknessEditor, including the tooltip string it passes.
        /// </summary>
        static PropertyEditorControl CreateRoundRectThicknessEditor()
        {
            return new EditableComboBoxEditor(SR.CtxPanelThicknessTooltip);
        }
        static PropertyEditorControl CreatePageMarginEditor()
        {
            return new ThicknessEditor(200)
                        {
                            ShowCaption = true
                        };
        }
        static PropertyEditorControl CreatePageCornerRadiusEditor()
        {
            return new RoundingEditor()
                        {
                            ShowCaption = true
                        };
        }
        /// <summary>
        /// Despite the corner-radius name, this returns the same captioned ThicknessEditor(200)
        /// that the padding factories build.
        /// </summary>
        static PropertyEditorControl CreatePlateCornerRadiusEditor()
        {
            return new ThicknessEditor(200)
                        {
                            ShowCaption = true
                        };
        }
        static PropertyEditorControl CreatePlateCornerRadiusrEditor()
        {
            return new RoundingEditor()
                        {
                            ShowCaption = true
                        };
        }
        /// <summary>
        /// Uses the same range, precision and step sizes as CreateOpacityEditor.
        /// </summary>
        static PropertyEditorControl CreatePlateOpacityEditor()
        {
            return new SliderEditor(true)
                       {
                           MinValue = 0,
                           MaxValue = 1,
                           Precision = 2,
                           SmallChange = 0.2,
                           LargeChange = 0.2
                       };
        }

        static PropertyEditorControl CreatePlatePaddingEditor()
        {
                        return new ThicknessEditor(200)
                        {
                            ShowCaption = true
                        };
        }

        static PropertyEditorControl CreatePlateCornerRaduisEditor()
        {
            return new RoundingEditor()
            {
                ShowCaption = true
            };
        }

        /// <summary>
        /// These five categories, together with BehaviorCategory below, all get Layout.Index - 1 so
        /// they sort just ahead of Layout. Because their indices are equal, Index does not order
        /// them among themselves.
        /// </summary>
        public static readonly EditablePropertyCategory StackItemsCategory = new EditablePropertyCategory() { Name = SR.StackItemsCategory, Index = PropertyEditorCategories.Layout.Index - 1 };
        public static readonly EditablePropertyCategory TypeCategory = new EditablePropertyCategory() { Name = SR.TypeCategory, Index = PropertyEditorCategories.Layout.Index - 1 };
        public static readonly EditablePropertyCategory IconCategory = new EditablePropertyCategory() { Name = SR.IconCategory, Index = PropertyEditorCategories.Layout.Index - 1 };
        public static readonly EditablePropertyCategory DefaultIconCategory = new EditablePropertyCategory() { Name = SR.DefaultIconCategory, Index = PropertyEditorCategories.Layout.Index - 1 };
        public static readonly EditablePropertyCategory ShowTabsOnCategory = new EditablePropertyCategory() { Name = SR.ShowTabsOnCategory, Index = PropertyEditorCategories.Layout.Index - 1 };

        /// <summary>
        /// Title and Hint sit one and two places after Shape, so Title precedes Hint. For example,
        /// with a Shape index of 5 they would get 6 and 7.
        /// </summary>
        public static readonly EditablePropertyCategory TitleCategory = new EditablePropertyCategory() { Name = SR.TitleCategory, Index = PropertyEditorCategories.Shape.Index + 1 };
        public static readonly EditablePropertyCategory HintCategory = new EditablePropertyCategory() { Name = SR.HintCategory, Index = PropertyEditorCategories.Shape.Index + 2 };
        public static readonly EditablePropertyCategory BehaviorCategory = new EditablePropertyCategory() { Name = SR.BehaviorCategory, Index = PropertyEditorCategories.Layout.Index - 1 };
        /// <summary>
        /// Reuses the Hint display name but takes a fixed Index of 50 rather than one derived from
        /// the built-in categories, so its position does not follow changes to Layout or Shape.
        /// </summary>
        public static readonly EditablePropertyCategory WatermarkCategory = new EditablePropertyCategory() { Name = SR.HintCategory, Index = 50 };

    }
}
