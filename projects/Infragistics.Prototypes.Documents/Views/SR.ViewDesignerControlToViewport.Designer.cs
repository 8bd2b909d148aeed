namespace Infragistics.Prototypes.Documents.Views {
    using System;
    
    
    public partial class SR {
        
        internal static string ViewDesignerControlRemoveInteraction {
            get {
                return ResourceManager.GetString("ViewDesignerControlRemoveInteraction", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerControlSharedInteraction {
            get {
                return ResourceManager.GetString("ViewDesignerControlSharedInteraction", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerControlSharedInteractionToolTip {
            get {
                return ResourceManager.GetString("ViewDesignerControlSharedInteractionToolTip", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerControlShareInteraction {
            get {
                return ResourceManager.GetString("ViewDesignerControlShareInteraction", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerControlShareInteractionToolTip {
            get {
                return ResourceManager.GetString("ViewDesignerControlShareInteractionToolTip", _resourceCulture);
            }
        }
        
        internal static string DisabledVisibilityInsideBootstrap {
            get {
                return ResourceManager.GetString("DisabledVisibilityInsideBootstrap", _resourceCulture);
            }
        }
        
        internal static string XItems(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("XItems", _resourceCulture), arg0);
        }
        
        internal static string ShowGuides(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ShowGuides", _resourceCulture), arg0);
        }
        
        internal static string ViewDesignerControlThatResultsIn {
            get {
                return ResourceManager.GetString("ViewDesignerControlThatResultsIn", _resourceCulture);
            }
        }
        
        internal static string PickBackgroundImage {
            get {
                return ResourceManager.GetString("PickBackgroundImage", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerToolboxHeaderScreenParts {
            get {
                return ResourceManager.GetString("ViewDesignerToolboxHeaderScreenParts", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerToolboxHeaderScreenPartsTooltip {
            get {
                return ResourceManager.GetString("ViewDesignerToolboxHeaderScreenPartsTooltip", _resourceCulture);
            }
        }
        
        internal static string ViewDesignerToolboxHeaderToolbox {
            get {
                return ResourceManager.GetString("ViewDesignerToolboxHeaderToolbox", _resourceCulture);
            }
        }
        
        internal static string VisibleArea {
            get {
                return ResourceManager.GetString("VisibleArea", _resourceCulture);
            }
        }
        
        internal static string WhenPressedKeyIsEllipsis {
            get {
                return ResourceManager.GetString("WhenPressedKeyIsEllipsis", _resourceCulture);
            }
        }
        
        internal static string WhenUser {
            get {
                return ResourceManager.GetString("WhenUser", _resourceCulture);
            }
        }
        
        internal static string Width {
            get {
                return ResourceManager.GetString("Width", _resourceCulture);
            }
        }
        
        internal static string YouCantDropThisHere {
            get {
                return ResourceManager.GetString("YouCantDropThisHere", _resourceCulture);
            }
        }
        
        internal static string ZeroSeconds {
            get {
                return ResourceManager.GetString("ZeroSeconds", _resourceCulture);
            }
        }
        
        internal static string TypeHint {
            get {
                return ResourceManager.GetString("TypeHint", _resourceCulture);
            }
        }
        
        internal static string MapEmbedCode {
            get {
                return ResourceManager.GetString("MapEmbedCode", _resourceCulture);
            }
        }



        internal static string AddInteractionAddHereButton(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionAddHereButton", _resourceCulture), arg0);
        }
        
        internal static string PositionMustBeBetween0AndSize(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("PositionMustBeBetween0AndSize", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionAddOnDifferentStateWarningDescription(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionAddOnDifferentStateWarningDescription", _resourceCulture), arg0, arg1);
        }
        
        internal static string AddInteractionAddOnSourceStateButton(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionAddOnSourceStateButton", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionErrorDocumentNameCharsNotValid(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionErrorDocumentNameCharsNotValid", _resourceCulture), arg0);
        }

        internal static string AddInteractionErrorDocumentNameWordsNotValid(object arg0)
        {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionErrorDocumentNameWordsNotValid", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionOriginalDuration(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionOriginalDuration", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionReverseWithDifferentEventHint(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionReverseWithDifferentEventHint", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionToggleButtonDifferentEvent(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionToggleButtonDifferentEvent", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionToggleDifferentEventCheckBoxTooltip(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionToggleDifferentEventCheckBoxTooltip", _resourceCulture), arg0);
        }
        
        internal static string AddInteractionWhenEventLabel(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddInteractionWhenEventLabel", _resourceCulture), arg0);
        }
        
        internal static string AddToContainerAction(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AddToContainerAction", _resourceCulture), arg0);
        }
        
        internal static string AmountElementsSelected(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("AmountElementsSelected", _resourceCulture), arg0);
        }
        
        internal static string BackToState(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("BackToState", _resourceCulture), arg0);
        }
        
        internal static string BracketedString(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("BracketedString", _resourceCulture), arg0);
        }
        
        internal static string ContainerScreenPartInstanceMissingTooltip(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ContainerScreenPartInstanceMissingTooltip", _resourceCulture), arg0);
        }
        
        internal static string Content(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("Content", _resourceCulture), arg0);
        }
        
        internal static string ControlPropertyEditorRemoveWarningDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ControlPropertyEditorRemoveWarningDescription", _resourceCulture), arg0);
        }
        
        internal static string ControlTypeAndNameDisplayInTimeline(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ControlTypeAndNameDisplayInTimeline", _resourceCulture), arg0, arg1);
        }
        
        internal static string ControlTypeDisplayInTimeline(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ControlTypeDisplayInTimeline", _resourceCulture), arg0);
        }
        
        internal static string CtxPanelBackgroundColorTooltip(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("CtxPanelBackgroundColorTooltip", _resourceCulture), arg0);
        }
        
        internal static string CtxPanelCurrentSizeTooltip(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("CtxPanelCurrentSizeTooltip", _resourceCulture), arg0, arg1);
        }
        
        internal static string CtxPanelIxTriggerTooltipTop(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("CtxPanelIxTriggerTooltipTop", _resourceCulture), arg0, arg1);
        }
        
        internal static string CtxPanelTransparencyTooltip(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("CtxPanelTransparencyTooltip", _resourceCulture), arg0);
        }
        
        internal static string CtxPanelUpFromItemTooltip(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("CtxPanelUpFromItemTooltip", _resourceCulture), arg0);
        }
        
        internal static string DocumentFixerDocumentCantBeFixedDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("DocumentFixerDocumentCantBeFixedDescription", _resourceCulture), arg0);
        }
        
        internal static string EditingState(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("EditingState", _resourceCulture), arg0);
        }
        
        internal static string EditingTransition(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("EditingTransition", _resourceCulture), arg0);
        }
        
        internal static string EditInteractionMissingStateErrorDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("EditInteractionMissingStateErrorDescription", _resourceCulture), arg0);
        }
        
        internal static string EditInteractionRedefineDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("EditInteractionRedefineDescription", _resourceCulture), arg0);
        }
        
        internal static string ForwardToState(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ForwardToState", _resourceCulture), arg0);
        }
        
        internal static string InvalidAnimationAndStartTimeDuration(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("InvalidAnimationAndStartTimeDuration", _resourceCulture), arg0);
        }
        
        internal static string MoveTo(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("MoveTo", _resourceCulture), arg0);
        }
        
        internal static string NoticeInvalidOperationsOperationsOn(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("NoticeInvalidOperationsOperationsOn", _resourceCulture), arg0);
        }
        
        internal static string OnlyImagesFilesAllowed(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("OnlyImagesFilesAllowed", _resourceCulture), arg0);
        }
        
        internal static string RemoveFromContainerAction(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("RemoveFromContainerAction", _resourceCulture), arg0);
        }
        
        internal static string ReturnToOriginalStateOnEventColon(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ReturnToOriginalStateOnEventColon", _resourceCulture), arg0);
        }
        
        internal static string Seconds(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("Seconds", _resourceCulture), arg0);
        }
        
        internal static string SelectInteractionTargetAutoRevertDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("SelectInteractionTargetAutoRevertDescription", _resourceCulture), arg0);
        }
        
        internal static string SelectInteractionTargetInteractionLabel(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("SelectInteractionTargetInteractionLabel", _resourceCulture), arg0);
        }
        
        internal static string StatesExplorerTitle(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesExplorerTitle", _resourceCulture), arg0);
        }
        
        internal static string StatesFlowInteractionsCount(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesFlowInteractionsCount", _resourceCulture), arg0);
        }

        internal static string StatesFlowRightClickToEditWhenTrimmed(object arg0)
        {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesFlowRightClickToEditWhenTrimmed", _resourceCulture), arg0);
        }

        internal static string StatesPeekerDesignButtonToolTip(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesPeekerDesignButtonToolTip", _resourceCulture), arg0, arg1);
        }
        
        internal static string StatesPeekerOpenButtonToolTip(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesPeekerOpenButtonToolTip", _resourceCulture), arg0);
        }
        
        internal static string StatesPreviewAddedPopup(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesPreviewAddedPopup", _resourceCulture), arg0);
        }
        
        internal static string StatesPreviewNavigatedToPopup(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesPreviewNavigatedToPopup", _resourceCulture), arg0);
        }
        
        internal static string StatesPreviewOpenUrlPopup(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesPreviewOpenUrlPopup", _resourceCulture), arg0);
        }
        
        internal static string StatesPreviewSwitchToPopup(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("StatesPreviewSwitchToPopup", _resourceCulture), arg0);
        }
        
        internal static string TargetInfoBoxMissingStateErrorDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TargetInfoBoxMissingStateErrorDescription", _resourceCulture), arg0);
        }
        
        internal static string TemplateEditorEditTemplateOnAnotherStateWarningDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TemplateEditorEditTemplateOnAnotherStateWarningDescription", _resourceCulture), arg0);
        }
        
        internal static string TemplateEditorEditTemplateWarningDescription(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TemplateEditorEditTemplateWarningDescription", _resourceCulture), arg0);
        }
        
        internal static string TimeInSeconds(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TimeInSeconds", _resourceCulture), arg0);
        }
        
        internal static string TimelineActionBarTooltip(object arg0, object arg1, object arg2, object arg3) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TimelineActionBarTooltip", _resourceCulture), arg0, arg1, arg2, arg3);
        }
        
        internal static string TimeRulerAddKeyFrameTooltip(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TimeRulerAddKeyFrameTooltip", _resourceCulture), arg0, arg1);
        }
        
        internal static string Toolbox_DocNameAlreadyInUse(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("Toolbox_DocNameAlreadyInUse", _resourceCulture), arg0, arg1);
        }
        
        internal static string Toolbox_DocNameNotValid(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("Toolbox_DocNameNotValid", _resourceCulture), arg0);
        }
        
        internal static string Toolbox_DocNameRequired(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("Toolbox_DocNameRequired", _resourceCulture), arg0);
        }
        
        internal static string ToolboxScreenpartCategoriesTipDescriptionBottom(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ToolboxScreenpartCategoriesTipDescriptionBottom", _resourceCulture), arg0);
        }
        
        internal static string TooltipPositionDescription(object arg0, object arg1, object arg2) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TooltipPositionDescription", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string TooltipPositionDescriptionWithoutParent(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TooltipPositionDescriptionWithoutParent", _resourceCulture), arg0, arg1);
        }
        
        internal static string TooltipWidthAndHeight(object arg0, object arg1) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TooltipWidthAndHeight", _resourceCulture), arg0, arg1);
        }

        internal static string TransactionEditProperty(object arg0)
        {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TransactionEditProperty", _resourceCulture), arg0);
        }

        internal static string TransactionRemoveState(object arg0)
        {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("TransactionRemoveState", _resourceCulture), arg0);
        }
        
        internal static string ViewportHeightTooSmall(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ViewportHeightTooSmall", _resourceCulture), arg0);
        }
        
        internal static string ViewportWidthTooSmall(object arg0) {
            return string.Format((System.IFormatProvider)_resourceCulture, ResourceManager.GetString("ViewportWidthTooSmall", _resourceCulture), arg0);
        }
    }
}
