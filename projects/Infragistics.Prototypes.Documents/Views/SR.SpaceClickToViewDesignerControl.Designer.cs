namespace Infragistics.Prototypes.Documents.Views {
    public partial class SR {
        
        internal static string SpaceClickToQiuckEditElements {
            get {
                return ResourceManager.GetString("SpaceClickToQiuckEditElements", _resourceCulture);
            }
        }

        internal static string SpaceClickToSelectElementsInside {
            get {
                return ResourceManager.GetString("SpaceClickToSelectElementsInside", _resourceCulture);
            }
        }

        internal static string StackItemsCategory {
            get {
                return ResourceManager.GetString("StackItemsCategory", _resourceCulture);
            }
        }

        internal static string StartSmoothly {
            get {
                return ResourceManager.GetString("StartSmoothly", _resourceCulture);
            }
        }

        internal static string StateDeleted {
            get {
                return ResourceManager.GetString("StateDeleted", _resourceCulture);
            }
        }

        internal static string StateFlowBrokenLink {
            get {
                return ResourceManager.GetString("StateFlowBrokenLink", _resourceCulture);
            }
        }

        internal static string StateFlowLoadingState {
            get {
                return ResourceManager.GetString("StateFlowLoadingState", _resourceCulture);
            }
        }

        internal static string StateFlowStateDeleted {
            get {
                return ResourceManager.GetString("StateFlowStateDeleted", _resourceCulture);
            }
        }

        internal static string StateFlowStateInteractionsTitle {
            get {
                return ResourceManager.GetString("StateFlowStateInteractionsTitle", _resourceCulture);
            }
        }

        internal static string StateFlowUnableToOpenSelectedScreen {
            get {
                return ResourceManager.GetString("StateFlowUnableToOpenSelectedScreen", _resourceCulture);
            }
        }

        internal static string StateHasNoMoreWrongOperations {
            get {
                return ResourceManager.GetString("StateHasNoMoreWrongOperations", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorAddAnimationGroupTooltip {
            get {
                return ResourceManager.GetString("StatePhaseEditorAddAnimationGroupTooltip", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorAddedAnimationGroup {
            get {
                return ResourceManager.GetString("StatePhaseEditorAddedAnimationGroup", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorAddedAnimationGroupHint {
            get {
                return ResourceManager.GetString("StatePhaseEditorAddedAnimationGroupHint", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorAddTransitionAtTheEndOfTimelineLabel {
            get {
                return ResourceManager.GetString("StatePhaseEditorAddTransitionAtTheEndOfTimelineLabel", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorAnimationGroupAreaTooltip {
            get {
                return ResourceManager.GetString("StatePhaseEditorAnimationGroupAreaTooltip", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorAnimationGroupThumbTooltip {
            get {
                return ResourceManager.GetString("StatePhaseEditorAnimationGroupThumbTooltip", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorInvalidOperationWarning {
            get {
                return ResourceManager.GetString("StatePhaseEditorInvalidOperationWarning", _resourceCulture);
            }
        }

        internal static string StatePhaseEditorTimelineWatermark {
            get {
                return ResourceManager.GetString("StatePhaseEditorTimelineWatermark", _resourceCulture);
            }
        }

        internal static string StatePicker_AddANewScreenPartLink {
            get {
                return ResourceManager.GetString("StatePicker_AddANewScreenPartLink", _resourceCulture);
            }
        }

        internal static string StatePicker_PickStateTitleOr {
            get {
                return ResourceManager.GetString("StatePicker_PickStateTitleOr", _resourceCulture);
            }
        }

        internal static string StatePicker_PickStateTitleStart {
            get {
                return ResourceManager.GetString("StatePicker_PickStateTitleStart", _resourceCulture);
            }
        }

        internal static string States {
            get {
                return ResourceManager.GetString("States", _resourceCulture);
            }
        }

        internal static string StatesChooserCancelButton {
            get {
                return ResourceManager.GetString("StatesChooserCancelButton", _resourceCulture);
            }
        }

        internal static string StatesChooserDoneButton {
            get {
                return ResourceManager.GetString("StatesChooserDoneButton", _resourceCulture);
            }
        }

        internal static string StatesDrawerShowAllInteractions {
            get {
                return ResourceManager.GetString("StatesDrawerShowAllInteractions", _resourceCulture);
            }
        }

        internal static string StatesExplorerCloseButton {
            get {
                return ResourceManager.GetString("StatesExplorerCloseButton", _resourceCulture);
            }
        }

        internal static string StatesExplorerDeleteSelectedItemsToolTip {
            get {
                return ResourceManager.GetString("StatesExplorerDeleteSelectedItemsToolTip", _resourceCulture);
            }
        }

        internal static string StatesExplorerExportToStoryboard {
            get {
                return ResourceManager.GetString("StatesExplorerExportToStoryboard", _resourceCulture);
            }
        }

        internal static string StatesExplorerHideLegendTooltip {
            get {
                return ResourceManager.GetString("StatesExplorerHideLegendTooltip", _resourceCulture);
            }
        }

        internal static string StatesExplorerHideUserActionsToolTip {
            get {
                return ResourceManager.GetString("StatesExplorerHideUserActionsToolTip", _resourceCulture);
            }
        }

        internal static string StatesExplorerLegendToggleButton {
            get {
                return ResourceManager.GetString("StatesExplorerLegendToggleButton", _resourceCulture);
            }
        }

        internal static string StatesExplorerShowAllGroupedInteractions {
            get {
                return ResourceManager.GetString("StatesExplorerShowAllGroupedInteractions", _resourceCulture);
            }
        }

        internal static string StatesExplorerShowLegendTooltip {
            get {
                return ResourceManager.GetString("StatesExplorerShowLegendTooltip", _resourceCulture);
            }
        }

        internal static string StatesExplorerShowUserActionsToolTip {
            get {
                return ResourceManager.GetString("StatesExplorerShowUserActionsToolTip", _resourceCulture);
            }
        }

        internal static string StatesExporerExportSelectedToStoryboard {
            get {
                return ResourceManager.GetString("StatesExporerExportSelectedToStoryboard", _resourceCulture);
            }
        }

        internal static string StatesFlowBack {
            get {
                return ResourceManager.GetString("StatesFlowBack", _resourceCulture);
            }
        }

        internal static string StatesFlowBackLabel {
            get {
                return ResourceManager.GetString("StatesFlowBackLabel", _resourceCulture);
            }
        }

        internal static string StatesFlowChangeToStateLabel {
            get {
                return ResourceManager.GetString("StatesFlowChangeToStateLabel", _resourceCulture);
            }
        }

        internal static string StatesFlowCloseLabel {
            get {
                return ResourceManager.GetString("StatesFlowCloseLabel", _resourceCulture);
            }
        }

        internal static string StatesFlowCurrentState {
            get {
                return ResourceManager.GetString("StatesFlowCurrentState", _resourceCulture);
            }
        }

        internal static string StatesFlowFlowOfChanges {
            get {
                return ResourceManager.GetString("StatesFlowFlowOfChanges", _resourceCulture);
            }
        }

        internal static string StatesFlowFlowOfChangesInto {
            get {
                return ResourceManager.GetString("StatesFlowFlowOfChangesInto", _resourceCulture);
            }
        }

        internal static string StatesFlowFlowOfChangesOut {
            get {
                return ResourceManager.GetString("StatesFlowFlowOfChangesOut", _resourceCulture);
            }
        }

        internal static string StatesFlowInfoBoxInteractionsTitle {
            get {
                return ResourceManager.GetString("StatesFlowInfoBoxInteractionsTitle", _resourceCulture);
            }
        }

        internal static string StatesFlowKindOfInteraction {
            get {
                return ResourceManager.GetString("StatesFlowKindOfInteraction", _resourceCulture);
            }
        }

        internal static string StatesFlowKindOfInteractionNormal {
            get {
                return ResourceManager.GetString("StatesFlowKindOfInteractionNormal", _resourceCulture);
            }
        }

        internal static string StatesFlowKindOfInteractionShared {
            get {
                return ResourceManager.GetString("StatesFlowKindOfInteractionShared", _resourceCulture);
            }
        }

        internal static string StatesFlowLearnMoreButton {
            get {
                return ResourceManager.GetString("StatesFlowLearnMoreButton", _resourceCulture);
            }
        }

        internal static string StatesFlowNavigateTo {
            get {
                return ResourceManager.GetString("StatesFlowNavigateTo", _resourceCulture);
            }
        }

        internal static string StatesFlowNavigateToLabel {
            get {
                return ResourceManager.GetString("StatesFlowNavigateToLabel", _resourceCulture);
            }
        }

        internal static string StatesFlowOpenUrlLabel {
            get {
                return ResourceManager.GetString("StatesFlowOpenUrlLabel", _resourceCulture);
            }
        }

        internal static string StatesFlowRightClickToEdit {
            get {
                return ResourceManager.GetString("StatesFlowRightClickToEdit", _resourceCulture);
            }
        }

        internal static string StatesFlowSingleStateInfoHelp {
            get {
                return ResourceManager.GetString("StatesFlowSingleStateInfoHelp", _resourceCulture);
            }
        }

        internal static string StatesFlowSingleStateInfoLearnMoreButton {
            get {
                return ResourceManager.GetString("StatesFlowSingleStateInfoLearnMoreButton", _resourceCulture);
            }
        }

        internal static string StatesFlowSingleStateScreenPartInfoHelp {
            get {
                return ResourceManager.GetString("StatesFlowSingleStateScreenPartInfoHelp", _resourceCulture);
            }
        }

        internal static string StatesFlowSwitchTo {
            get {
                return ResourceManager.GetString("StatesFlowSwitchTo", _resourceCulture);
            }
        }

        internal static string StatesFlowSwitchToStateLabel {
            get {
                return ResourceManager.GetString("StatesFlowSwitchToStateLabel", _resourceCulture);
            }
        }

        internal static string StatesFlowYouAreHere {
            get {
                return ResourceManager.GetString("StatesFlowYouAreHere", _resourceCulture);
            }
        }

        internal static string StatesNavigatorEndState {
            get {
                return ResourceManager.GetString("StatesNavigatorEndState", _resourceCulture);
            }
        }

        internal static string StatesPeekerAvailableFrom {
            get {
                return ResourceManager.GetString("StatesPeekerAvailableFrom", _resourceCulture);
            }
        }

        internal static string StatesPeekerChangeTo {
            get {
                return ResourceManager.GetString("StatesPeekerChangeTo", _resourceCulture);
            }
        }

        internal static string StatesPeekerDesignButton {
            get {
                return ResourceManager.GetString("StatesPeekerDesignButton", _resourceCulture);
            }
        }

        internal static string StatesPeekerNavigateTo {
            get {
                return ResourceManager.GetString("StatesPeekerNavigateTo", _resourceCulture);
            }
        }

        internal static string StatesPeekerNoInteractionsAvailable {
            get {
                return ResourceManager.GetString("StatesPeekerNoInteractionsAvailable", _resourceCulture);
            }
        }

        internal static string StatesPeekerOpenButton {
            get {
                return ResourceManager.GetString("StatesPeekerOpenButton", _resourceCulture);
            }
        }

        internal static string StatesPeekerOpenScreenButton {
            get {
                return ResourceManager.GetString("StatesPeekerOpenScreenButton", _resourceCulture);
            }
        }

        internal static string StatesPeekerTitle {
            get {
                return ResourceManager.GetString("StatesPeekerTitle", _resourceCulture);
            }
        }

        internal static string StatesPreviewBackPopup {
            get {
                return ResourceManager.GetString("StatesPreviewBackPopup", _resourceCulture);
            }
        }

        internal static string StatesPreviewClickToOpen {
            get {
                return ResourceManager.GetString("StatesPreviewClickToOpen", _resourceCulture);
            }
        }

        internal static string StatesPreviewClosePopup {
            get {
                return ResourceManager.GetString("StatesPreviewClosePopup", _resourceCulture);
            }
        }

        internal static string StatesPreviewCurrentlyDesigning {
            get {
                return ResourceManager.GetString("StatesPreviewCurrentlyDesigning", _resourceCulture);
            }
        }

        internal static string StateWasDeleted {
            get {
                return ResourceManager.GetString("StateWasDeleted", _resourceCulture);
            }
        }

        internal static string StopEditTemplateAdornerStopEdit {
            get {
                return ResourceManager.GetString("StopEditTemplateAdornerStopEdit", _resourceCulture);
            }
        }

        internal static string TabItem {
            get {
                return ResourceManager.GetString("TabItem", _resourceCulture);
            }
        }

        internal static string TargetErrorKindMissingScreen {
            get {
                return ResourceManager.GetString("TargetErrorKindMissingScreen", _resourceCulture);
            }
        }

        internal static string TargetErrorKindMissingState {
            get {
                return ResourceManager.GetString("TargetErrorKindMissingState", _resourceCulture);
            }
        }

        internal static string TargetInfoBoxMissingScreenErrorDescription {
            get {
                return ResourceManager.GetString("TargetInfoBoxMissingScreenErrorDescription", _resourceCulture);
            }
        }

        internal static string TargetInfoBoxMissingScreenErrorTitle {
            get {
                return ResourceManager.GetString("TargetInfoBoxMissingScreenErrorTitle", _resourceCulture);
            }
        }

        internal static string TargetInfoBoxMissingStateErrorTitle {
            get {
                return ResourceManager.GetString("TargetInfoBoxMissingStateErrorTitle", _resourceCulture);
            }
        }

        internal static string TemplatedItemsControlEditTemplateInviteAdornerEditInvite {
            get {
                return ResourceManager.GetString("TemplatedItemsControlEditTemplateInviteAdornerEditInvite", _resourceCulture);
            }
        }

        internal static string TemplateEditAdornerAddInvite {
            get {
                return ResourceManager.GetString("TemplateEditAdornerAddInvite", _resourceCulture);
            }
        }

        internal static string TemplateEditorEditTemplateOnAnotherStateWarningOkLabel {
            get {
                return ResourceManager.GetString("TemplateEditorEditTemplateOnAnotherStateWarningOkLabel", _resourceCulture);
            }
        }

        internal static string TemplateEditorEditTemplateWarningTitle {
            get {
                return ResourceManager.GetString("TemplateEditorEditTemplateWarningTitle", _resourceCulture);
            }
        }

        internal static string TextCategory {
            get {
                return ResourceManager.GetString("TextCategory", _resourceCulture);
            }
        }

        internal static string Thickness {
            get {
                return ResourceManager.GetString("Thickness", _resourceCulture);
            }
        }

        internal static string Timeline_Title {
            get {
                return ResourceManager.GetString("Timeline_Title", _resourceCulture);
            }
        }

        internal static string TimelineContextMenuDefineInitialSetup {
            get {
                return ResourceManager.GetString("TimelineContextMenuDefineInitialSetup", _resourceCulture);
            }
        }

        internal static string TimelineContextMenuMoveToAnimatePhase {
            get {
                return ResourceManager.GetString("TimelineContextMenuMoveToAnimatePhase", _resourceCulture);
            }
        }

        internal static string TimelineContextMenuMoveToSetupPhase {
            get {
                return ResourceManager.GetString("TimelineContextMenuMoveToSetupPhase", _resourceCulture);
            }
        }

        internal static string TimelineContextMenuRecordActionsAfterElementIsAdded {
            get {
                return ResourceManager.GetString("TimelineContextMenuRecordActionsAfterElementIsAdded", _resourceCulture);
            }
        }

        internal static string TimelineContextMenuRemoveFromAnimate {
            get {
                return ResourceManager.GetString("TimelineContextMenuRemoveFromAnimate", _resourceCulture);
            }
        }

        internal static string TimelineContextMenuRemoveFromSetup {
            get {
                return ResourceManager.GetString("TimelineContextMenuRemoveFromSetup", _resourceCulture);
            }
        }

        internal static string TimelinePreview {
            get {
                return ResourceManager.GetString("TimelinePreview", _resourceCulture);
            }
        }

        internal static string TimelinePreviewFromHere {
            get {
                return ResourceManager.GetString("TimelinePreviewFromHere", _resourceCulture);
            }
        }

        internal static string TimelinePreviewFromPreviousState {
            get {
                return ResourceManager.GetString("TimelinePreviewFromPreviousState", _resourceCulture);
            }
        }

        internal static string TimelineStopPreview {
            get {
                return ResourceManager.GetString("TimelineStopPreview", _resourceCulture);
            }
        }

        internal static string TitleCategory {
            get {
                return ResourceManager.GetString("TitleCategory", _resourceCulture);
            }
        }

        internal static string Toolbox {
            get {
                return ResourceManager.GetString("Toolbox", _resourceCulture);
            }
        }

        internal static string ToolboxScreenpartCategoriesTipDescriptionTop {
            get {
                return ResourceManager.GetString("ToolboxScreenpartCategoriesTipDescriptionTop", _resourceCulture);
            }
        }

        internal static string ToolboxScreenpartCategoriesTipTitle {
            get {
                return ResourceManager.GetString("ToolboxScreenpartCategoriesTipTitle", _resourceCulture);
            }
        }

        internal static string ToolSearchQuickAddWatermark {
            get {
                return ResourceManager.GetString("ToolSearchQuickAddWatermark", _resourceCulture);
            }
        }

        internal static string Tooltip {
            get {
                return ResourceManager.GetString("Tooltip", _resourceCulture);
            }
        }

        internal static string DisableThis {
            get {
                return ResourceManager.GetString("DisableThis", _resourceCulture);
            }
        }

        internal static string TooltipKind {
            get {
                return ResourceManager.GetString("TooltipKind", _resourceCulture);
            }
        }

        internal static string TooltipName {
            get {
                return ResourceManager.GetString("TooltipName", _resourceCulture);
            }
        }

        internal static string TooltipPosition {
            get {
                return ResourceManager.GetString("TooltipPosition", _resourceCulture);
            }
        }

        internal static string TooltipSize {
            get {
                return ResourceManager.GetString("TooltipSize", _resourceCulture);
            }
        }

        internal static string TransactionCut {
            get {
                return ResourceManager.GetString("TransactionCut", _resourceCulture);
            }
        }

        internal static string TransactionPaste {
            get {
                return ResourceManager.GetString("TransactionPaste", _resourceCulture);
            }
        }

        internal static string TransactionDuplicate {
            get {
                return ResourceManager.GetString("TransactionDuplicate", _resourceCulture);
            }
        }

        internal static string TransactionAddAction {
            get {
                return ResourceManager.GetString("TransactionAddAction", _resourceCulture);
            }
        }

        internal static string TransactionAddControl {
            get {
                return ResourceManager.GetString("TransactionAddControl", _resourceCulture);
            }
        }

        internal static string TransactionAddElementToContainer {
            get {
                return ResourceManager.GetString("TransactionAddElementToContainer", _resourceCulture);
            }
        }

        internal static string TransactionAddElementToGroup {
            get {
                return ResourceManager.GetString("TransactionAddElementToGroup", _resourceCulture);
            }
        }

        internal static string TransactionAddInteraction {
            get {
                return ResourceManager.GetString("TransactionAddInteraction", _resourceCulture);
            }
        }

        internal static string TransactionAddOpeningAnimation {
            get {
                return ResourceManager.GetString("TransactionAddOpeningAnimation", _resourceCulture);
            }
        }

        internal static string TransactionApplyEffect {
            get {
                return ResourceManager.GetString("TransactionApplyEffect", _resourceCulture);
            }
        }

        internal static string TransactionChangeAutoRevert {
            get {
                return ResourceManager.GetString("TransactionChangeAutoRevert", _resourceCulture);
            }
        }

        internal static string TransactionChangeCanvasSize {
            get {
                return ResourceManager.GetString("TransactionChangeCanvasSize", _resourceCulture);
            }
        }

        internal static string TransactionChangeIcon {
            get {
                return ResourceManager.GetString("TransactionChangeIcon", _resourceCulture);
            }
        }

        internal static string TransactionChangeOrientation {
            get {
                return ResourceManager.GetString("TransactionChangeOrientation", _resourceCulture);
            }
        }

        internal static string TransactionChangePlatform {
            get {
                return ResourceManager.GetString("TransactionChangePlatform", _resourceCulture);
            }
        }

        internal static string TransactionChangeScreenPartState {
            get {
                return ResourceManager.GetString("TransactionChangeScreenPartState", _resourceCulture);
            }
        }

        internal static string TransactionChangeStateRoot {
            get {
                return ResourceManager.GetString("TransactionChangeStateRoot", _resourceCulture);
            }
        }

        internal static string TransactionChangeToggleOption {
            get {
                return ResourceManager.GetString("TransactionChangeToggleOption", _resourceCulture);
            }
        }

        internal static string TransactionChangeViewportSize {
            get {
                return ResourceManager.GetString("TransactionChangeViewportSize", _resourceCulture);
            }
        }

        internal static string TransactionCreateScreenPartFromSelection {
            get {
                return ResourceManager.GetString("TransactionCreateScreenPartFromSelection", _resourceCulture);
            }
        }

        internal static string TransactionDuplicateState {
            get {
                return ResourceManager.GetString("TransactionDuplicateState", _resourceCulture);
            }
        }

        internal static string TransactionEditControlName {
            get {
                return ResourceManager.GetString("TransactionEditControlName", _resourceCulture);
            }
        }

        internal static string TransactionEditStateTitle {
            get {
                return ResourceManager.GetString("TransactionEditStateTitle", _resourceCulture);
            }
        }

        internal static string TransactionExtractBranchAsNewScreen {
            get {
                return ResourceManager.GetString("TransactionExtractBranchAsNewScreen", _resourceCulture);
            }
        }

        internal static string TransactionGroup {
            get {
                return ResourceManager.GetString("TransactionGroup", _resourceCulture);
            }
        }

        internal static string TransactionLockElement {
            get {
                return ResourceManager.GetString("TransactionLockElement", _resourceCulture);
            }
        }

        internal static string TransactionMakeExclusive {
            get {
                return ResourceManager.GetString("TransactionMakeExclusive", _resourceCulture);
            }
        }

        internal static string TransactionMakeShared {
            get {
                return ResourceManager.GetString("TransactionMakeShared", _resourceCulture);
            }
        }

        internal static string TransactionMoveToAnimatePhase {
            get {
                return ResourceManager.GetString("TransactionMoveToAnimatePhase", _resourceCulture);
            }
        }

        internal static string TransactionMoveToSetupPhase {
            get {
                return ResourceManager.GetString("TransactionMoveToSetupPhase", _resourceCulture);
            }
        }

        internal static string TransactionNewKeyFrame {
            get {
                return ResourceManager.GetString("TransactionNewKeyFrame", _resourceCulture);
            }
        }

        internal static string TransactionNewState {
            get {
                return ResourceManager.GetString("TransactionNewState", _resourceCulture);
            }
        }

        internal static string TransactionReenableInteraction {
            get {
                return ResourceManager.GetString("TransactionReenableInteraction", _resourceCulture);
            }
        }

        internal static string TransactionRemoveAction {
            get {
                return ResourceManager.GetString("TransactionRemoveAction", _resourceCulture);
            }
        }

        internal static string TransactionRemoveAllInvalidOperations {
            get {
                return ResourceManager.GetString("TransactionRemoveAllInvalidOperations", _resourceCulture);
            }
        }

        internal static string TransactionRemoveElementFromContainer {
            get {
                return ResourceManager.GetString("TransactionRemoveElementFromContainer", _resourceCulture);
            }
        }

        internal static string TransactionRemoveElementFromGroup {
            get {
                return ResourceManager.GetString("TransactionRemoveElementFromGroup", _resourceCulture);
            }
        }

        internal static string TransactionRemoveElementsFromGroup {
            get {
                return ResourceManager.GetString("TransactionRemoveElementsFromGroup", _resourceCulture);
            }
        }

        internal static string TransactionRemoveInteraction {
            get {
                return ResourceManager.GetString("TransactionRemoveInteraction", _resourceCulture);
            }
        }

        internal static string TransactionRemoveInvalidOperations {
            get {
                return ResourceManager.GetString("TransactionRemoveInvalidOperations", _resourceCulture);
            }
        }

        internal static string TransactionRemoveKeyFrame {
            get {
                return ResourceManager.GetString("TransactionRemoveKeyFrame", _resourceCulture);
            }
        }

        internal static string TransactionRemoveStates {
            get {
                return ResourceManager.GetString("TransactionRemoveStates", _resourceCulture);
            }
        }

        internal static string TransactionReplaceInteraction {
            get {
                return ResourceManager.GetString("TransactionReplaceInteraction", _resourceCulture);
            }
        }

        internal static string TransactionResetItemTemplate {
            get {
                return ResourceManager.GetString("TransactionResetItemTemplate", _resourceCulture);
            }
        }

        internal static string TransactionResizeExplicit {
            get {
                return ResourceManager.GetString("TransactionResizeExplicit", _resourceCulture);
            }
        }

        internal static string TransactionRestoreEventHandler {
            get {
                return ResourceManager.GetString("TransactionRestoreEventHandler", _resourceCulture);
            }
        }

        internal static string TransactionSetPositionAsAbsolute {
            get {
                return ResourceManager.GetString("TransactionSetPositionAsAbsolute", _resourceCulture);
            }
        }

        internal static string TransactionSetPositionAsRelative {
            get {
                return ResourceManager.GetString("TransactionSetPositionAsRelative", _resourceCulture);
            }
        }

        internal static string TransactionSwitchCell {
            get {
                return ResourceManager.GetString("TransactionSwitchCell", _resourceCulture);
            }
        }

        internal static string TransactionUngroup {
            get {
                return ResourceManager.GetString("TransactionUngroup", _resourceCulture);
            }
        }

        internal static string TransactionUnlockElement {
            get {
                return ResourceManager.GetString("TransactionUnlockElement", _resourceCulture);
            }
        }

        internal static string TransitionNotFound {
            get {
                return ResourceManager.GetString("TransitionNotFound", _resourceCulture);
            }
        }

        internal static string Transparency {
            get {
                return ResourceManager.GetString("Transparency", _resourceCulture);
            }
        }

        internal static string TryingToSetAReadonlyProperty {
            get {
                return ResourceManager.GetString("TryingToSetAReadonlyProperty", _resourceCulture);
            }
        }

        internal static string TweakPanelDescription {
            get {
                return ResourceManager.GetString("TweakPanelDescription", _resourceCulture);
            }
        }

        internal static string TypeCategory {
            get {
                return ResourceManager.GetString("TypeCategory", _resourceCulture);
            }
        }

        internal static string UIElements {
            get {
                return ResourceManager.GetString("UIElements", _resourceCulture);
            }
        }

        internal static string UnderstandingHelpDocUrl {
            get {
                return ResourceManager.GetString("UnderstandingHelpDocUrl", _resourceCulture);
            }
        }

        internal static string UngroupAction {
            get {
                return ResourceManager.GetString("UngroupAction", _resourceCulture);
            }
        }

        internal static string UngroupTooltip {
            get {
                return ResourceManager.GetString("UngroupTooltip", _resourceCulture);
            }
        }

        internal static string UnlicensedAdornerDeleteButtonTooltip {
            get {
                return ResourceManager.GetString("UnlicensedAdornerDeleteButtonTooltip", _resourceCulture);
            }
        }

        internal static string UnlicensedAdornerTooltip {
            get {
                return ResourceManager.GetString("UnlicensedAdornerTooltip", _resourceCulture);
            }
        }

        internal static string ResponsiveScreensOnBrowser {
            get {
                return ResourceManager.GetString("ResponsiveScreensOnBrowser", _resourceCulture);
            }
        }

        internal static string Up {
            get {
                return ResourceManager.GetString("Up", _resourceCulture);
            }
        }

        internal static string Value {
            get {
                return ResourceManager.GetString("Value", _resourceCulture);
            }
        }

        internal static string VerticalAlignmentBottom {
            get {
                return ResourceManager.GetString("VerticalAlignmentBottom", _resourceCulture);
            }
        }

        internal static string VerticalAlignmentCenter {
            get {
                return ResourceManager.GetString("VerticalAlignmentCenter", _resourceCulture);
            }
        }

        internal static string VerticalAlignmentTop {
            get {
                return ResourceManager.GetString("VerticalAlignmentTop", _resourceCulture);
            }
        }

        internal static string VerticalScroll {
            get {
                return ResourceManager.GetString("VerticalScroll", _resourceCulture);
            }
        }

        internal static string ViewDesignerControl_RunFromCurrentState {
            get {
                return ResourceManager.GetString("ViewDesignerControl_RunFromCurrentState", _resourceCulture);
            }
        }

        internal static string ViewDesignerControl_RunFromHome {
            get {
                return ResourceManager.GetString("ViewDesignerControl_RunFromHome", _resourceCulture);
            }
        }

        internal static string ViewDesignerControl_RunFromPreviousState {
            get {
                return ResourceManager.GetString("ViewDesignerControl_RunFromPreviousState", _resourceCulture);
            }
        }

        internal static string ViewDesignerControl_RunScreen {
            get {
                return ResourceManager.GetString("ViewDesignerControl_RunScreen", _resourceCulture);
            }
        }

        internal static string ViewDesignerControl_RunScreenInHtmlPlayer {
            get {
                return ResourceManager.GetString("ViewDesignerControl_RunScreenInHtmlPlayer", _resourceCulture);
            }
        }

        internal static string ViewDesignerControl_RunScreenpart {
            get {
                return ResourceManager.GetString("ViewDesignerControl_RunScreenpart", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlAddAnOpeningAnimationButton {
            get {
                return ResourceManager.GetString("ViewDesignerControlAddAnOpeningAnimationButton", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlDesigning {
            get {
                return ResourceManager.GetString("ViewDesignerControlDesigning", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlDesigningChangesFrom {
            get {
                return ResourceManager.GetString("ViewDesignerControlDesigningChangesFrom", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlEditInteraction {
            get {
                return ResourceManager.GetString("ViewDesignerControlEditInteraction", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlHighlightToggleOff {
            get {
                return ResourceManager.GetString("ViewDesignerControlHighlightToggleOff", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlHighlightToggleOn {
            get {
                return ResourceManager.GetString("ViewDesignerControlHighlightToggleOn", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlInteractionFlowToggle {
            get {
                return ResourceManager.GetString("ViewDesignerControlInteractionFlowToggle", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlOpeningAnimation {
            get {
                return ResourceManager.GetString("ViewDesignerControlOpeningAnimation", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlOpenSourceStateButton {
            get {
                return ResourceManager.GetString("ViewDesignerControlOpenSourceStateButton", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlPreviewFromCurrentState {
            get {
                return ResourceManager.GetString("ViewDesignerControlPreviewFromCurrentState", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlPreviewFromHome {
            get {
                return ResourceManager.GetString("ViewDesignerControlPreviewFromHome", _resourceCulture);
            }
        }

        internal static string ViewDesignerControlPreviewFromStartState {
            get {
                return ResourceManager.GetString("ViewDesignerControlPreviewFromStartState", _resourceCulture);
            }
        }
    }
}
