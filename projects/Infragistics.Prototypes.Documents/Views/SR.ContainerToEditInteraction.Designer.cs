namespace Infragistics.Prototypes.Documents.Views
{
	using System;
	
	
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
	public partial class SR
	{
		/// <summary>
		///   Looks up a localized string similar to Touch here select different elements...
		/// </summary>
		internal static string ContainerEditionTipCheckBoxText
		{
			get
			{
				return ResourceManager.GetString("ContainerEditionTipCheckBoxText", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Double-click/tap in the container in edition mode to select which elements are part of the FixIt-Once group.
		/// </summary>
		internal static string ContainerEditionTipDescription
		{
			get
			{
				return ResourceManager.GetString("ContainerEditionTipDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to What are FixIt-Once Groups?.
		/// </summary>
		internal static string ContainerEditionTipTitle
		{
			get
			{
				return ResourceManager.GetString("ContainerEditionTipTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to This instance of &apos;{0}&apos; is linked to the ScreenPart screen &apos;{1}&apos;.
		///Changes made on the source Screen will propagate to this instance..
		/// </summary>
		internal static string ContainerScreenPartInstanceTooltip
		{
			get
			{
				return ResourceManager.GetString("ContainerScreenPartInstanceTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Drag to Move.
		/// </summary>
		internal static string ContainerViewboxMove
		{
			get
			{
				return ResourceManager.GetString("ContainerViewboxMove", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add to Screenpart.
		/// </summary>
		internal static string ContextMenuAddToScreenpart
		{
			get
			{
				return ResourceManager.GetString("ContextMenuAddToScreenpart", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add to storyboard.
		/// </summary>
		internal static string ContextMenuAddToStoryboard
		{
			get
			{
				return ResourceManager.GetString("ContextMenuAddToStoryboard", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Click to close.
		/// </summary>
		internal static string ContextMenuCloseToolTip
		{
			get
			{
				return ResourceManager.GetString("ContextMenuCloseToolTip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Delete.
		/// </summary>
		internal static string ContextMenuDelete
		{
			get
			{
				return ResourceManager.GetString("ContextMenuDelete", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Extract ...
		/// </summary>
		internal static string ContextMenuExtractToScreen
		{
			get
			{
				return ResourceManager.GetString("ContextMenuExtractToScreen", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Open.
		/// </summary>
		internal static string ContextMenuOpen
		{
			get
			{
				return ResourceManager.GetString("ContextMenuOpen", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Rename.
		/// </summary>
		internal static string ContextMenuRename
		{
			get
			{
				return ResourceManager.GetString("ContextMenuRename", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Run.
		/// </summary>
		internal static string ContextMenuRun
		{
			get
			{
				return ResourceManager.GetString("ContextMenuRun", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add Interaction.
		/// </summary>
		internal static string ControlPropertyEditorAddInteraction
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorAddInteraction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Interactions define what happens when a control is touched in the app..
		/// </summary>
		internal static string ControlPropertyEditorAddInteractionHint
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorAddInteractionHint", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add Interaction.
		/// </summary>
		internal static string ControlPropertyEditorAddInteractionSmall
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorAddInteractionSmall", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control Actions.
		/// </summary>
		internal static string ControlPropertyEditorControlActionsTitle
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorControlActionsTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control Interactions.
		/// </summary>
		internal static string ControlPropertyEditorControlInteractionsTitle
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorControlInteractionsTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Control Properties.
		/// </summary>
		internal static string ControlPropertyEditorControlPropertiesTitle
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorControlPropertiesTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Delete Interaction.
		/// </summary>
		internal static string ControlPropertyEditorDeleteInteraction
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorDeleteInteraction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Interaction.
		/// </summary>
		internal static string ControlPropertyEditorEditInteraction
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorEditInteraction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remove Everywhere.
		/// </summary>
		internal static string ControlPropertyEditorRemoveEverywhereButton
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorRemoveEverywhereButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remove Everywhere will remove all interactions in this storyboard..
		/// </summary>
		internal static string ControlPropertyEditorRemoveEverywhereDescription
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorRemoveEverywhereDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remove Just Here.
		/// </summary>
		internal static string ControlPropertyEditorRemoveHereButton
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorRemoveHereButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Removing &quot;{0}&quot; will remove all interactions connected with {1} when the app is in the same state as it is now..
		/// </summary>
		internal static string ControlPropertyEditorRemoveWarningDescriptionSameState
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorRemoveWarningDescriptionSameState", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Are You Sure?.
		/// </summary>
		internal static string ControlPropertyEditorRemoveWarningTitle
		{
			get
			{
				return ResourceManager.GetString("ControlPropertyEditorRemoveWarningTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Custom Shape.
		/// </summary>
		internal static string ConvertToCustomShape
		{
			get
			{
				return ResourceManager.GetString("ConvertToCustomShape", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Convert to ScreenPart.
		/// </summary>
		internal static string ConvertToScreenPartAction
		{
			get
			{
				return ResourceManager.GetString("ConvertToScreenPartAction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Keep selected new elements in view.
		/// </summary>
		internal static string CopyPasteCrossScreenTipCheckBoxText
		{
			get
			{
				return ResourceManager.GetString("CopyPasteCrossScreenTipCheckBoxText", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to 1. Collapse viewer
		///2. Swipe down and pinch to zoom out your app. This opens a screen view that lets you see lots of apps
		///3. Select where to copy and paste element
		///4. Select the element you want to copy
		///5. Once you paste the element, it is now linked to the original . NOTE: only the original will save any changes you make..
		/// </summary>
		internal static string CopyPasteCrossScreenTipDescription
		{
			get
			{
				return ResourceManager.GetString("CopyPasteCrossScreenTipDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to /Assets/images/cross-screen-copy-and-paste-tip.png.
		/// </summary>
		internal static string CopyPasteCrossScreenTipImageUri
		{
			get
			{
				return ResourceManager.GetString("CopyPasteCrossScreenTipImageUri", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to OK, HIDE THIS.
		/// </summary>
		internal static string CopyPasteCrossScreenTipOkButtonText
		{
			get
			{
				return ResourceManager.GetString("CopyPasteCrossScreenTipOkButtonText", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to How do I copy and paste between screens?.
		/// </summary>
		internal static string CopyPasteCrossScreenTipTitle
		{
			get
			{
				return ResourceManager.GetString("CopyPasteCrossScreenTipTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Create a new {0}.
		/// </summary>
		internal static string CreateItemAdornerTooltip
		{
			get
			{
				return ResourceManager.GetString("CreateItemAdornerTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Archive.
		/// </summary>
		internal static string Ctx_ScreenPartToolboxArchive
		{
			get
			{
				return ResourceManager.GetString("Ctx_ScreenPartToolboxArchive", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Source.
		/// </summary>
		internal static string Ctx_ScreenPartToolboxEditSource
		{
			get
			{
				return ResourceManager.GetString("Ctx_ScreenPartToolboxEditSource", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Open Folder (Mac OS X).
		/// </summary>
		internal static string Ctx_ScreenPartToolboxOpenFolderMac
		{
			get
			{
				return ResourceManager.GetString("Ctx_ScreenPartToolboxOpenFolderMac", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Open in Explorer....
		/// </summary>
		internal static string Ctx_ScreenPartToolboxOpenFolderWin
		{
			get
			{
				return ResourceManager.GetString("Ctx_ScreenPartToolboxOpenFolderWin", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remove from groups.
		/// </summary>
		internal static string Ctx_ScreenPartToolboxRemoveFromGroups
		{
			get
			{
				return ResourceManager.GetString("Ctx_ScreenPartToolboxRemoveFromGroups", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Rename....
		/// </summary>
		internal static string Ctx_ScreenPartToolboxRename
		{
			get
			{
				return ResourceManager.GetString("Ctx_ScreenPartToolboxRename", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add another {0}.
		/// </summary>
		internal static string CtxPanelAddItemTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelAddItemTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Alternate row color.
		/// </summary>
		internal static string CtxPanelAlternateRowColorCaption
		{
			get
			{
				return ResourceManager.GetString("CtxPanelAlternateRowColorCaption", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Alternating Row Color.
		/// </summary>
		internal static string CtxPanelAlternateRowColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelAlternateRowColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Background.
		/// </summary>
		internal static string CtxPanelBackgroundTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelBackgroundTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Bold text.
		/// </summary>
		internal static string CtxPanelBoldTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelBoldTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Border Color.
		/// </summary>
		internal static string CtxPanelBorderColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelBorderColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to First Day of Week.
		/// </summary>
		internal static string CtxPanelCalWeekStartTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelCalWeekStartTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Element Color.
		/// </summary>
		internal static string CtxPanelColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Customize Shape.
		/// </summary>
		internal static string CtxPanelCustomizeShapeTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelCustomizeShapeTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Default Date.
		/// </summary>
		internal static string CtxPanelDateDefaultTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDateDefaultTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Latest Date.
		/// </summary>
		internal static string CtxPanelDateMaxTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDateMaxTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Earliest Date.
		/// </summary>
		internal static string CtxPanelDateMinTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDateMinTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Calendar Options.
		/// </summary>
		internal static string CtxPanelDatePickerOptionsTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDatePickerOptionsTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Disable this element until a certain action occurs?.
		/// </summary>
		internal static string CtxPanelDisableTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDisableTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Every time you expand the list, your app will scroll up to show the first item in the list..
		/// </summary>
		internal static string CtxPanelDropDownExpandedTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDropDownExpandedTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to If you set this option, &quot;Choose one...&quot; is the first option selectable from the list. It is also the text that appears if nothing is selected..
		/// </summary>
		internal static string CtxPanelDropDownHintTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDropDownHintTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Your app will always scroll to show the item you select, if it is not already in view..
		/// </summary>
		internal static string CtxPanelDropDownSelectedTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDropDownSelectedTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Drop Shadow.
		/// </summary>
		internal static string CtxPanelDropShadowTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelDropShadowTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Collection Template.
		/// </summary>
		internal static string CtxPanelEditItemsControlTemplateTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelEditItemsControlTemplateTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Item Template. NOTE: only the original will save any changes you make..
		/// </summary>
		internal static string CtxPanelEditItemTemplateOnScreenpartInstanceDisabledTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelEditItemTemplateOnScreenpartInstanceDisabledTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Item Template.
		/// </summary>
		internal static string CtxPanelEditItemTemplateTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelEditItemTemplateTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Fill.
		/// </summary>
		internal static string CtxPanelFillTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelFillTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Filter By.
		/// </summary>
		internal static string CtxPanelFilteringTypeTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelFilteringTypeTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Text Alignment.
		/// </summary>
		internal static string CtxPanelFontAlignmentTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelFontAlignmentTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Text Color.
		/// </summary>
		internal static string CtxPanelFontColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelFontColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Font size.
		/// </summary>
		internal static string CtxPanelFontSizeTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelFontSizeTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Font Family.
		/// </summary>
		internal static string CtxPanelFontTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelFontTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Foreground.
		/// </summary>
		internal static string CtxPanelForegroundTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelForegroundTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Group selected elements into a container.
		/// </summary>
		internal static string CtxPanelGroupTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelGroupTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Visibility.
		/// </summary>
		internal static string CtxPanelHideTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelHideTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Horizontal Alignment.
		/// </summary>
		internal static string CtxPanelHorizontalAlignmentTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelHorizontalAlignmentTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Set a random icon for every item in this collection.
		/// </summary>
		internal static string CtxPanelIconPickRandomTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelIconPickRandomTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to This journey is scoped to the screen. It cannot be edited within a ScreenPart-type screen..
		/// </summary>
		internal static string CtxPanelIxCannotBeEditedInTemplate
		{
			get
			{
				return ResourceManager.GetString("CtxPanelIxCannotBeEditedInTemplate", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Crop Image.
		/// </summary>
		internal static string CtxPanelImageCropTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelImageCropTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Slice Image.
		/// </summary>
		internal static string CtxPanelImageSliceTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelImageSliceTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to This appears above the list but is not selectable..
		/// </summary>
		internal static string CtxPanelInfoTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelInfoTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The text to show when the element is empty..
		/// </summary>
		internal static string CtxPanelInputHintTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelInputHintTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Italic text.
		/// </summary>
		internal static string CtxPanelItalicTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelItalicTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Delete this journey.
		/// </summary>
		internal static string CtxPanelIxDeleteTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelIxDeleteTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit this journey.
		/// </summary>
		internal static string CtxPanelIxEditTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelIxEditTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Enable this journey.
		/// </summary>
		internal static string CtxPanelIxEnableTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelIxEnableTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to When action occurs for: {0}.
		/// </summary>
		internal static string CtxPanelIxTriggerTooltipBottom
		{
			get
			{
				return ResourceManager.GetString("CtxPanelIxTriggerTooltipBottom", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Layering.
		/// </summary>
		internal static string CtxPanelLayeringTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelLayeringTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Default Icons.
		/// </summary>
		internal static string CtxPanelListDefaultIconPickTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListDefaultIconPickTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Icon Orientation.
		/// </summary>
		internal static string CtxPanelListDirectionTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListDirectionTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Icon Color.
		/// </summary>
		internal static string CtxPanelListIconColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListIconColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Insert after item.
		/// </summary>
		internal static string CtxPanelListInsertAfterItemTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListInsertAfterItemTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Insert before item.
		/// </summary>
		internal static string CtxPanelListInsertBeforeItemTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListInsertBeforeItemTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No Icons.
		/// </summary>
		internal static string CtxPanelListNoIconsTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListNoIconsTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to None.
		/// </summary>
		internal static string CtxPanelListNoIconTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListNoIconTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Choose Icon.
		/// </summary>
		internal static string CtxPanelListPickIconTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListPickIconTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Default.
		/// </summary>
		internal static string CtxPanelListUseDefaultIconTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelListUseDefaultIconTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Lock.
		/// </summary>
		internal static string CtxPanelLockingTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelLockingTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Page size.
		/// </summary>
		internal static string CtxPanelPageSizeTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelPageSizeTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Paging location.
		/// </summary>
		internal static string CtxPanelPagingLocationTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelPagingLocationTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Choose Image.
		/// </summary>
		internal static string CtxPanelPickImageTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelPickImageTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Position.
		/// </summary>
		internal static string CtxPanelPositionTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelPositionTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Progress Bar Color.
		/// </summary>
		internal static string CtxPanelProgressColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelProgressColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Orientation.
		/// </summary>
		internal static string CtxPanelRadioOrientationTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelRadioOrientationTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remove item.
		/// </summary>
		internal static string CtxPanelRemoveItemTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelRemoveItemTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Reset Template.
		/// </summary>
		internal static string CtxPanelResetItemTemplateTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelResetItemTemplateTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Screen Interactions.
		/// </summary>
		internal static string CtxPanelScreenInteractions
		{
			get
			{
				return ResourceManager.GetString("CtxPanelScreenInteractions", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Resize.
		/// </summary>
		internal static string CtxPanelSizeTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelSizeTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Size element to fit text.
		/// </summary>
		internal static string CtxPanelSizeToTextTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelSizeToTextTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Snap Ticks.
		/// </summary>
		internal static string CtxPanelSliderSnapTicksTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelSliderSnapTicksTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tick Marks.
		/// </summary>
		internal static string CtxPanelSliderTickmarksTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelSliderTickmarksTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tab Colors.
		/// </summary>
		internal static string CtxPanelTabColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelTabColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tab Location.
		/// </summary>
		internal static string CtxPanelTabLocationTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelTabLocationTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Appearance.
		/// </summary>
		internal static string CtxPanelTabLookTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelTabLookTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Fill with Placeholder.
		/// </summary>
		internal static string CtxPanelTextFillWithPlaceholderTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelTextFillWithPlaceholderTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Border Thickness.
		/// </summary>
		internal static string CtxPanelThicknessTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelThicknessTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Padding.
		/// </summary>
		internal static string CtxPanelPaddingTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelPaddingTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Undo library selection?.
		/// </summary>
		internal static string Error_MergeLibraryUndoImport
		{
			get
			{
				return ResourceManager.GetString("Error_MergeLibraryUndoImport", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Track Thumb.
		/// </summary>
		internal static string CtxPanelThumbBackgroundColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelThumbBackgroundColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Tooltip.
		/// </summary>
		internal static string CtxPanelTooltipTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelTooltipTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Track Background.
		/// </summary>
		internal static string CtxPanelTrackBackgroundColorTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelTrackBackgroundColorTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Underline text.
		/// </summary>
		internal static string CtxPanelUnderlineTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelUnderlineTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Ungroup selected container.
		/// </summary>
		internal static string CtxPanelUngroupTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelUngroupTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Vertical Alignment.
		/// </summary>
		internal static string CtxPanelVerticalAlignmentTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelVerticalAlignmentTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Visibility.
		/// </summary>
		internal static string CtxPanelVisibilityTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxPanelVisibilityTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Allow to scroll.
		/// </summary>
		internal static string CtxScrollTooltip
		{
			get
			{
				return ResourceManager.GetString("CtxScrollTooltip", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to this file.
		/// </summary>
		internal static string CurrentFile
		{
			get
			{
				return ResourceManager.GetString("CurrentFile", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Custom.
		/// </summary>
		internal static string Custom
		{
			get
			{
				return ResourceManager.GetString("Custom", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Custom.
		/// </summary>
		internal static string CustomControls
		{
			get
			{
				return ResourceManager.GetString("CustomControls", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Default.
		/// </summary>
		internal static string DefaultCategory
		{
			get
			{
				return ResourceManager.GetString("DefaultCategory", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Default Icons.
		/// </summary>
		internal static string DefaultIconCategory
		{
			get
			{
				return ResourceManager.GetString("DefaultIconCategory", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Deselect Icon.
		/// </summary>
		internal static string DeselectIconAction
		{
			get
			{
				return ResourceManager.GetString("DeselectIconAction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Landscape.
		/// </summary>
		internal static string DeviceOrientationLandscape
		{
			get
			{
				return ResourceManager.GetString("DeviceOrientationLandscape", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Portrait.
		/// </summary>
		internal static string DeviceOrientationPortrait
		{
			get
			{
				return ResourceManager.GetString("DeviceOrientationPortrait", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up the localized address of the device sizes page.
		/// </summary>
		internal static string DeviceSizesUrl
		{
			get
			{
				return ResourceManager.GetString("DeviceSizesUrl", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Disable.
		/// </summary>
		internal static string DisableAllInteractions
		{
			get
			{
				return ResourceManager.GetString("DisableAllInteractions", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to (Disabled).
		/// </summary>
		internal static string DisabledInParentheses
		{
			get
			{
				return ResourceManager.GetString("DisabledInParentheses", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Element Visibility.
		/// </summary>
		internal static string DisabledVisibility
		{
			get
			{
				return ResourceManager.GetString("DisabledVisibility", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Position Lock.
		/// </summary>
		internal static string DisabledLock
		{
			get
			{
				return ResourceManager.GetString("DisabledLock", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cancel.
		/// </summary>
		internal static string DisableInteractionsNoticeCancelText
		{
			get
			{
				return ResourceManager.GetString("DisableInteractionsNoticeCancelText", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to This action will disable this event action permanently.
		///Are you sure you want to disable this interaction?.
		/// </summary>
		internal static string DisableInteractionsNoticeDescription
		{
			get
			{
				return ResourceManager.GetString("DisableInteractionsNoticeDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Proceed.
		/// </summary>
		internal static string DisableInteractionsNoticeOkText
		{
			get
			{
				return ResourceManager.GetString("DisableInteractionsNoticeOkText", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Distribute.
		/// </summary>
		internal static string Distribute
		{
			get
			{
				return ResourceManager.GetString("Distribute", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Distribute Horizontally.
		/// </summary>
		internal static string DistributeHorizontally
		{
			get
			{
				return ResourceManager.GetString("DistributeHorizontally", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Distribute Vertically.
		/// </summary>
		internal static string DistributeVertically
		{
			get
			{
				return ResourceManager.GetString("DistributeVertically", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Can&apos;t fix the Document.
		/// </summary>
		internal static string DocumentFixerDocumentCantBeFixedTitle
		{
			get
			{
				return ResourceManager.GetString("DocumentFixerDocumentCantBeFixedTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to The document contains error{0}:.
		/// </summary>
		internal static string DocumentFixerDocumentFixedDescription
		{
			get
			{
				return ResourceManager.GetString("DocumentFixerDocumentFixedDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Small tap to edit.
		/// </summary>
		internal static string DoubleClickToEdit
		{
			get
			{
				return ResourceManager.GetString("DoubleClickToEdit", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Double tap to edit.
		/// </summary>
		internal static string DoubleClickToEditContent
		{
			get
			{
				return ResourceManager.GetString("DoubleClickToEditContent", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Small tap to edit column.
		/// </summary>
		internal static string DoubleClickToEditBootstrapColumn
		{
			get
			{
				return ResourceManager.GetString("DoubleClickToEditBootstrapColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Small tap to edit item.
		/// </summary>
		internal static string DoubleClickToEditItem
		{
			get
			{
				return ResourceManager.GetString("DoubleClickToEditItem", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Down.
		/// </summary>
		internal static string Down
		{
			get
			{
				return ResourceManager.GetString("Down", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Drag in Elements....
		/// </summary>
		internal static string DragInElements
		{
			get
			{
				return ResourceManager.GetString("DragInElements", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Duplicate.
		/// </summary>
		internal static string DuplicateState
		{
			get
			{
				return ResourceManager.GetString("DuplicateState", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Content.
		/// </summary>
		internal static string EditContainerContent
		{
			get
			{
				return ResourceManager.GetString("EditContainerContent", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add elements to a FixIt-Once group....
		/// </summary>
		internal static string EditGroupElements
		{
			get
			{
				return ResourceManager.GetString("EditGroupElements", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Interaction.
		/// </summary>
		internal static string EditInteraction
		{
			get
			{
				return ResourceManager.GetString("EditInteraction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add Event.
		/// </summary>
		internal static string EditInteractionAdd
		{
			get
			{
				return ResourceManager.GetString("EditInteractionAdd", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add Interaction.
		/// </summary>
		internal static string EditInteractionAddInteraction
		{
			get
			{
				return ResourceManager.GetString("EditInteractionAddInteraction", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to OK.
		/// </summary>
		internal static string EditInteractionBackButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionBackButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cancel.
		/// </summary>
		internal static string EditInteractionCancel
		{
			get
			{
				return ResourceManager.GetString("EditInteractionCancel", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Click to Change.
		/// </summary>
		internal static string EditInteractionClickToChange
		{
			get
			{
				return ResourceManager.GetString("EditInteractionClickToChange", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Click to navigate:.
		/// </summary>
		internal static string EditInteractionClickToNavigateLabel
		{
			get
			{
				return ResourceManager.GetString("EditInteractionClickToNavigateLabel", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to OK.
		/// </summary>
		internal static string EditInteractionDone
		{
			get
			{
				return ResourceManager.GetString("EditInteractionDone", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add more events by clicking on the elements in this screen..
		/// </summary>
		internal static string EditInteractionEditDefaultDescription
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditDefaultDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Add events to your design by clicking on elements.
		///When the app is running, these interactions will take place when the selected event occurs..
		/// </summary>
		internal static string EditInteractionEditDefaultSubtitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditDefaultSubtitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Interaction.
		/// </summary>
		internal static string EditInteractionEditDefaultTitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditDefaultTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Here.
		/// </summary>
		internal static string EditInteractionEditHereButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditHereButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit Different State.
		/// </summary>
		internal static string EditInteractionEditOnDifferentStateWarningButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditOnDifferentStateWarningButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to When editing interactions, you must stay on the intended state..
		/// </summary>
		internal static string EditInteractionEditOnDifferentStateWarningDescription
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditOnDifferentStateWarningDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit on {0}.
		/// </summary>
		internal static string EditInteractionEditOnSourceStateButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditOnSourceStateButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Edit &quot;{0}&quot;.
		/// </summary>
		internal static string EditInteractionEditRedefineTitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEditRedefineTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error involving the new screen {0}:.
		/// </summary>
		internal static string EditInteractionErrorOpeningNewScreen
		{
			get
			{
				return ResourceManager.GetString("EditInteractionErrorOpeningNewScreen", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Event.
		/// </summary>
		internal static string EditInteractionEventComboTitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionEventComboTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to A file named &quot;{0}&quot; already exists. Please choose a different filename.
		///.
		/// </summary>
		internal static string EditInteractionFileNameAlreadyExists
		{
			get
			{
				return ResourceManager.GetString("EditInteractionFileNameAlreadyExists", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Go back to {0}.
		/// </summary>
		internal static string EditInteractionGoBackLabel
		{
			get
			{
				return ResourceManager.GetString("EditInteractionGoBackLabel", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Interaction has been added..
		/// </summary>
		internal static string EditInteractionInteractionAddedPopup
		{
			get
			{
				return ResourceManager.GetString("EditInteractionInteractionAddedPopup", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Interaction has been modified..
		/// </summary>
		internal static string EditInteractionInteractionModifiedPopup
		{
			get
			{
				return ResourceManager.GetString("EditInteractionInteractionModifiedPopup", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Interaction has been overridden..
		/// </summary>
		internal static string EditInteractionInteractionOverridenPopup
		{
			get
			{
				return ResourceManager.GetString("EditInteractionInteractionOverridenPopup", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Please select another child screen and try again..
		/// </summary>
		internal static string EditInteractionMissingScreenErrorDescription
		{
			get
			{
				return ResourceManager.GetString("EditInteractionMissingScreenErrorDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Couldn&apos;t find the underlying screen ...
		/// </summary>
		internal static string EditInteractionMissingScreenErrorTitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionMissingScreenErrorTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Couldn&apos;t resolve the underlying screen state. The next-state chooser will be empty..
		/// </summary>
		internal static string EditInteractionMissingStateErrorTitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionMissingStateErrorTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Navigate to change.
		/// </summary>
		internal static string EditInteractionNavigateToChangeButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNavigateToChangeButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Choose your screen and target state. Your app will automatically navigate to that screen when the event occurs..
		/// </summary>
		internal static string EditInteractionNavigateToDescription
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNavigateToDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Navigate to.
		/// </summary>
		internal static string EditInteractionNavigateToLabel
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNavigateToLabel", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Choose other elements for quicker editing..
		/// </summary>
		internal static string EditInteractionNavigationDescription
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNavigationDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to New Screen....
		/// </summary>
		internal static string EditInteractionNewScreen
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNewScreen", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to New State....
		/// </summary>
		internal static string EditInteractionNewState
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNewState", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Go to:.
		/// </summary>
		internal static string EditInteractionNextStateTransitionDescription
		{
			get
			{
				return ResourceManager.GetString("EditInteractionNextStateTransitionDescription", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Preview the Event.
		/// </summary>
		internal static string EditInteractionOpenTestUrlButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionOpenTestUrlButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Options....
		/// </summary>
		internal static string EditInteractionOptionsButton
		{
			get
			{
				return ResourceManager.GetString("EditInteractionOptionsButton", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Redefining {0} workflow like {1}..
		/// </summary>
		internal static string EditInteractionRedefineSubtitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionRedefineSubtitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Redefine Interaction.
		/// </summary>
		internal static string EditInteractionRedefineTitle
		{
			get
			{
				return ResourceManager.GetString("EditInteractionRedefineTitle", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Results in ....
		/// </summary>
		internal static string EditInteractionResultInEllipsis
		{
			get
			{
				return ResourceManager.GetString("EditInteractionResultInEllipsis", _resourceCulture);
			}
		}
	}
}
