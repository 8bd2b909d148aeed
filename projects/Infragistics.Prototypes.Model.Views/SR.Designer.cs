namespace Infragistics.Prototypes.Model.Views {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SR {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        private static object _internalSyncObject;
        private static global::System.Globalization.CultureInfo _resourceCulture;

        internal SR() {
        }

        internal static object InternalSyncObject {
            get {
                if ((object.ReferenceEquals(_internalSyncObject, null))) {
                    object o = new object();
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, o, null);
                }
                return _internalSyncObject;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(_resourceManager, null))) {
                    System.Threading.Monitor.Enter(SR.InternalSyncObject);
                    try {
                        if ((object.ReferenceEquals(_resourceManager, null))) {
                            System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("Infragistics.Prototypes.Model.Views.SR", typeof(SR).Assembly));
                        }
                    }
                    finally {
                        System.Threading.Monitor.Exit(SR.InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        internal static string ActionNotDefined(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ActionNotDefined", SR._resourceCulture), arg0, arg1);
        }

        internal static string Add {
            get {
                return SR.ResourceManager.GetString("Add", SR._resourceCulture);
            }
        }

        internal static string AddOperationDescription(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("AddOperationDescription", SR._resourceCulture), arg0);
        }

        internal static string AddAndSetupOperation {
            get {
                return SR.ResourceManager.GetString("AddAndSetupOperation", SR._resourceCulture);
            }
        }

        internal static string AlternateRowColor {
            get {
                return SR.ResourceManager.GetString("AlternateRowColor", SR._resourceCulture);
            }
        }

        internal static string AnimationAlreadyStarted {
            get {
                return SR.ResourceManager.GetString("AnimationAlreadyStarted", SR._resourceCulture);
            }
        }

        internal static string ArrowPosition {
            get {
                return SR.ResourceManager.GetString("ArrowPosition", SR._resourceCulture);
            }
        }

        internal static string AStateWithThatNameAlreadyExists {
            get {
                return SR.ResourceManager.GetString("AStateWithThatNameAlreadyExists", SR._resourceCulture);
            }
        }

        internal static string AutoSize {
            get {
                return SR.ResourceManager.GetString("AutoSize", SR._resourceCulture);
            }
        }

        internal static string BindingsNotSerializableConfigureSerializer(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("BindingsNotSerializableConfigureSerializer", SR._resourceCulture), arg0);
        }

        internal static string BorderColor {
            get {
                return SR.ResourceManager.GetString("BorderColor", SR._resourceCulture);
            }
        }

        internal static string BorderThickness {
            get {
                return SR.ResourceManager.GetString("BorderThickness", SR._resourceCulture);
            }
        }

        internal static string ButtonDefaultText {
            get {
                return SR.ResourceManager.GetString("ButtonDefaultText", SR._resourceCulture);
            }
        }

        internal static string ButtonDirection {
            get {
                return SR.ResourceManager.GetString("ButtonDirection", SR._resourceCulture);
            }
        }

        internal static string CannotGetBindScope {
            get {
                return SR.ResourceManager.GetString("CannotGetBindScope", SR._resourceCulture);
            }
        }

        internal static string CannotGetViewFromSource {
            get {
                return SR.ResourceManager.GetString("CannotGetViewFromSource", SR._resourceCulture);
            }
        }

        internal static string CannotLoadObject(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("CannotLoadObject", SR._resourceCulture), arg0);
        }

        internal static string CannotSetValueToAnEntity(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("CannotSetValueToAnEntity", SR._resourceCulture), arg0);
        }

        internal static string CannotSetValueToAnSpecialVariable(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("CannotSetValueToAnSpecialVariable", SR._resourceCulture), arg0);
        }

        internal static string ChangeLayer {
            get {
                return SR.ResourceManager.GetString("ChangeLayer", SR._resourceCulture);
            }
        }

        internal static string Color {
            get {
                return SR.ResourceManager.GetString("Color", SR._resourceCulture);
            }
        }

        internal static string CommandNotFoundForEventAndCondition {
            get {
                return SR.ResourceManager.GetString("CommandNotFoundForEventAndCondition", SR._resourceCulture);
            }
        }

        internal static string ContentEventSceneAppliedPast(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ContentEventSceneAppliedPast", SR._resourceCulture), arg0);
        }

        internal static string ContentEventSceneAppliedPresent(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ContentEventSceneAppliedPresent", SR._resourceCulture), arg0);
        }

        internal static string ControlEventClickPastMouse {
            get {
                return SR.ResourceManager.GetString("ControlEventClickPastMouse", SR._resourceCulture);
            }
        }

        internal static string ControlEventClickPastMouseTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventClickPastMouseTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventClickPastTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventClickPastTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventClickPresentMouse {
            get {
                return SR.ResourceManager.GetString("ControlEventClickPresentMouse", SR._resourceCulture);
            }
        }

        internal static string ControlEventClickPresentMouseTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventClickPresentMouseTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventClickPresentTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventClickPresentTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventDoubleClickPastMouse {
            get {
                return SR.ResourceManager.GetString("ControlEventDoubleClickPastMouse", SR._resourceCulture);
            }
        }

        internal static string ControlEventDoubleClickPastMouseTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventDoubleClickPastMouseTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventDoubleClickPastTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventDoubleClickPastTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventDoubleClickPresentMouse {
            get {
                return SR.ResourceManager.GetString("ControlEventDoubleClickPresentMouse", SR._resourceCulture);
            }
        }

        internal static string ControlEventDoubleClickPresentMouseTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventDoubleClickPresentMouseTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventDoubleClickPresentTouch {
            get {
                return SR.ResourceManager.GetString("ControlEventDoubleClickPresentTouch", SR._resourceCulture);
            }
        }

        internal static string ControlEventMouseOutPast {
            get {
                return SR.ResourceManager.GetString("ControlEventMouseOutPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventMouseOutPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventMouseOutPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventMouseOverPast {
            get {
                return SR.ResourceManager.GetString("ControlEventMouseOverPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventMouseOverPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventMouseOverPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventPressAndHoldPast {
            get {
                return SR.ResourceManager.GetString("ControlEventPressAndHoldPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventPressAndHoldPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventPressAndHoldPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventPullDownPast {
            get {
                return SR.ResourceManager.GetString("ControlEventPullDownPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventPullDownPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventPullDownPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventRightClickPast {
            get {
                return SR.ResourceManager.GetString("ControlEventRightClickPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventRightClickPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventRightClickPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeDownPast {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeDownPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeDownPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeDownPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeDownPresentNoTrigger {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeDownPresentNoTrigger", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeLeftPast {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeLeftPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeLeftPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeLeftPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeLeftPresentNoTrigger {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeLeftPresentNoTrigger", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeOverPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeOverPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeRightPast {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeRightPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeRightPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeRightPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeRightPresentNoTrigger {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeRightPresentNoTrigger", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeUpPast {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeUpPast", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeUpPresent {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeUpPresent", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipeUpPresentNoTrigger {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipeUpPresentNoTrigger", SR._resourceCulture);
            }
        }

        internal static string ControlEventSwipOverPast {
            get {
                return SR.ResourceManager.GetString("ControlEventSwipOverPast", SR._resourceCulture);
            }
        }

        internal static string ControlNotFound(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ControlNotFound", SR._resourceCulture), arg0);
        }

        internal static string ControlNotFoundToRemove(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ControlNotFoundToRemove", SR._resourceCulture), arg0, arg1);
        }

        internal static string CornerRounding {
            get {
                return SR.ResourceManager.GetString("CornerRounding", SR._resourceCulture);
            }
        }

        internal static string DataEventArgsExpectedForCommand(object arg0, object arg1, object arg2) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("DataEventArgsExpectedForCommand", SR._resourceCulture), arg0, arg1, arg2);
        }

        internal static string DataObjectExpected(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("DataObjectExpected", SR._resourceCulture), arg0);
        }

        internal static string DefinitionNotCreated {
            get {
                return SR.ResourceManager.GetString("DefinitionNotCreated", SR._resourceCulture);
            }
        }

        internal static string DesignEventMetadataPastEventOnTrigger(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("DesignEventMetadataPastEventOnTrigger", SR._resourceCulture), arg0, arg1);
        }

        internal static string DesignEventMetadataPresentEventOnTrigger(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("DesignEventMetadataPresentEventOnTrigger", SR._resourceCulture), arg0, arg1);
        }

        internal static string DeviceAndroid {
            get {
                return SR.ResourceManager.GetString("DeviceAndroid", SR._resourceCulture);
            }
        }

        internal static string DeviceAndroidTablet {
            get {
                return SR.ResourceManager.GetString("DeviceAndroidTablet", SR._resourceCulture);
            }
        }

        internal static string DeviceBrowser {
            get {
                return SR.ResourceManager.GetString("DeviceBrowser", SR._resourceCulture);
            }
        }

        internal static string DeviceBrowserDefaultFolder {
            get {
                return SR.ResourceManager.GetString("DeviceBrowserDefaultFolder", SR._resourceCulture);
            }
        }

        internal static string DeviceGeneric {
            get {
                return SR.ResourceManager.GetString("DeviceGeneric", SR._resourceCulture);
            }
        }

        internal static string DeviceGenericPhone {
            get {
                return SR.ResourceManager.GetString("DeviceGenericPhone", SR._resourceCulture);
            }
        }

        internal static string DeviceGenericPhoneDefaultFolder {
            get {
                return SR.ResourceManager.GetString("DeviceGenericPhoneDefaultFolder", SR._resourceCulture);
            }
        }

        internal static string DeviceGenericTablet {
            get {
                return SR.ResourceManager.GetString("DeviceGenericTablet", SR._resourceCulture);
            }
        }

        internal static string DeviceGenericTabletDefaultFolder {
            get {
                return SR.ResourceManager.GetString("DeviceGenericTabletDefaultFolder", SR._resourceCulture);
            }
        }

        internal static string DeviceiPad {
            get {
                return SR.ResourceManager.GetString("DeviceiPad", SR._resourceCulture);
            }
        }

        internal static string DeviceiPadDefaultFolder {
            get {
                return SR.ResourceManager.GetString("DeviceiPadDefaultFolder", SR._resourceCulture);
            }
        }

        internal static string DeviceiPhone4 {
            get {
                return SR.ResourceManager.GetString("DeviceiPhone4", SR._resourceCulture);
            }
        }

        internal static string DeviceiPhone4DefaultFolder {
            get {
                return SR.ResourceManager.GetString("DeviceiPhone4DefaultFolder", SR._resourceCulture);
            }
        }

        internal static string DeviceiPhone5 {
            get {
                return SR.ResourceManager.GetString("DeviceiPhone5", SR._resourceCulture);
            }
        }

        internal static string DeviceiPhone5DefaultFolder {
            get {
                return SR.ResourceManager.GetString("DeviceiPhone5DefaultFolder", SR._resourceCulture);
            }
        }

        internal static string DeviceWindowsPhone {
            get {
                return SR.ResourceManager.GetString("DeviceWindowsPhone", SR._resourceCulture);
            }
        }

        internal static string DuplicateControl(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("DuplicateControl", SR._resourceCulture), arg0);
        }

        internal static string DurationMS {
            get {
                return SR.ResourceManager.GetString("DurationMS", SR._resourceCulture);
            }
        }

        internal static string Easing {
            get {
                return SR.ResourceManager.GetString("Easing", SR._resourceCulture);
            }
        }

        internal static string EffectUsageIsNotDefined(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("EffectUsageIsNotDefined", SR._resourceCulture), arg0);
        }

        internal static string ElementType {
            get {
                return SR.ResourceManager.GetString("ElementType", SR._resourceCulture);
            }
        }

        internal static string ErrorDescriptionBasedOnCycle {
            get {
                return SR.ResourceManager.GetString("ErrorDescriptionBasedOnCycle", SR._resourceCulture);
            }
        }

        internal static string ErrorDescriptionDuplicateElementId(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ErrorDescriptionDuplicateElementId", SR._resourceCulture), arg0);
        }

        internal static string ErrorDescriptionInvalidBasedOnReference(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ErrorDescriptionInvalidBasedOnReference", SR._resourceCulture), arg0, arg1);
        }

        internal static string ErrorDescriptionInvalidCommandTarget {
            get {
                return SR.ResourceManager.GetString("ErrorDescriptionInvalidCommandTarget", SR._resourceCulture);
            }
        }

        internal static string ErrorDescriptionInvalidParentReference(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ErrorDescriptionInvalidParentReference", SR._resourceCulture), arg0, arg1);
        }

        internal static string Expanded {
            get {
                return SR.ResourceManager.GetString("Expanded", SR._resourceCulture);
            }
        }

        internal static string ExpressionUsedInAConditionExpectedBool(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("ExpressionUsedInAConditionExpectedBool", SR._resourceCulture), arg0, arg1);
        }

        internal static string FixDescriptionRemovedCommandReferencingInvalidTarget {
            get {
                return SR.ResourceManager.GetString("FixDescriptionRemovedCommandReferencingInvalidTarget", SR._resourceCulture);
            }
        }

        internal static string FixDescriptionRemovedInvalidState(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("FixDescriptionRemovedInvalidState", SR._resourceCulture), arg0);
        }

        internal static string FocusActionName {
            get {
                return SR.ResourceManager.GetString("FocusActionName", SR._resourceCulture);
            }
        }

        internal static string Font {
            get {
                return SR.ResourceManager.GetString("Font", SR._resourceCulture);
            }
        }

        internal static string FontSize {
            get {
                return SR.ResourceManager.GetString("FontSize", SR._resourceCulture);
            }
        }

        internal static string Foreground {
            get {
                return SR.ResourceManager.GetString("Foreground", SR._resourceCulture);
            }
        }

        internal static string Formatting {
            get {
                return SR.ResourceManager.GetString("Formatting", SR._resourceCulture);
            }
        }

        internal static string GridCellControlName {
            get {
                return SR.ResourceManager.GetString("GridCellControlName", SR._resourceCulture);
            }
        }

        internal static string GridColumnControlName {
            get {
                return SR.ResourceManager.GetString("GridColumnControlName", SR._resourceCulture);
            }
        }

        internal static string GridControlName {
            get {
                return SR.ResourceManager.GetString("GridControlName", SR._resourceCulture);
            }
        }

        internal static string GridHeaderCellControlName {
            get {
                return SR.ResourceManager.GetString("GridHeaderCellControlName", SR._resourceCulture);
            }
        }

        internal static string GridHeaderRowControlName {
            get {
                return SR.ResourceManager.GetString("GridHeaderRowControlName", SR._resourceCulture);
            }
        }

        internal static string GridRowControlName {
            get {
                return SR.ResourceManager.GetString("GridRowControlName", SR._resourceCulture);
            }
        }

        internal static string GridSampleColumnName(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("GridSampleColumnName", SR._resourceCulture), arg0);
        }

        internal static string BackgroundImage { get { return SR.ResourceManager.GetString("BackgroundImage", SR._resourceCulture); } }

        internal static string BackgroundImageSize { get { return SR.ResourceManager.GetString("BackgroundImageSize", SR._resourceCulture); } }

        internal static string HeaderBackground {
            get {
                return SR.ResourceManager.GetString("HeaderBackground", SR._resourceCulture);
            }
        }

        internal static string HeaderHorizontalAlignment {
            get {
                return SR.ResourceManager.GetString("HeaderHorizontalAlignment", SR._resourceCulture);
            }
        }

        internal static string Hint {
            get {
                return SR.ResourceManager.GetString("Hint", SR._resourceCulture);
            }
        }

        internal static string HintFont {
            get {
                return SR.ResourceManager.GetString("HintFont", SR._resourceCulture);
            }
        }

        internal static string HintForeground {
            get {
                return SR.ResourceManager.GetString("HintForeground", SR._resourceCulture);
            }
        }

        internal static string HintFormatting {
            get {
                return SR.ResourceManager.GetString("HintFormatting", SR._resourceCulture);
            }
        }

        internal static string HintSize {
            get {
                return SR.ResourceManager.GetString("HintSize", SR._resourceCulture);
            }
        }

        internal static string HorizontalAlignment {
            get {
                return SR.ResourceManager.GetString("HorizontalAlignment", SR._resourceCulture);
            }
        }

        internal static string HorizontalGridLinesVisible {
            get {
                return SR.ResourceManager.GetString("HorizontalGridLinesVisible", SR._resourceCulture);
            }
        }

        internal static string Icon {
            get {
                return SR.ResourceManager.GetString("Icon", SR._resourceCulture);
            }
        }

        internal static string Image {
            get {
                return SR.ResourceManager.GetString("Image", SR._resourceCulture);
            }
        }

        internal static string DevicePixelRatioChanged {
            get {
                return SR.ResourceManager.GetString("DevicePixelRatioChanged", SR._resourceCulture);
            }
        }

        internal static string InitialState {
            get {
                return SR.ResourceManager.GetString("InitialState", SR._resourceCulture);
            }
        }

        internal static string InvalidCommand(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("InvalidCommand", SR._resourceCulture), arg0);
        }

        internal static string InvalidConditionInExpression(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("InvalidConditionInExpression", SR._resourceCulture), arg0);
        }

        internal static string InvalidExpression(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("InvalidExpression", SR._resourceCulture), arg0);
        }

        internal static string InvalidSortExpression(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("InvalidSortExpression", SR._resourceCulture), arg0);
        }

        internal static string InvalidSpecialMethod(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("InvalidSpecialMethod", SR._resourceCulture), arg0);
        }

        internal static string InvalidSpecialVariable(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("InvalidSpecialVariable", SR._resourceCulture), arg0);
        }

        internal static string IsChecked {
            get {
                return SR.ResourceManager.GetString("IsChecked", SR._resourceCulture);
            }
        }

        internal static string IsHeaderVisible {
            get {
                return SR.ResourceManager.GetString("IsHeaderVisible", SR._resourceCulture);
            }
        }

        internal static string ItemControlName {
            get {
                return SR.ResourceManager.GetString("ItemControlName", SR._resourceCulture);
            }
        }

        internal static string ItemEventSelectPast {
            get {
                return SR.ResourceManager.GetString("ItemEventSelectPast", SR._resourceCulture);
            }
        }

        internal static string ItemEventSelectPresent {
            get {
                return SR.ResourceManager.GetString("ItemEventSelectPresent", SR._resourceCulture);
            }
        }

        internal static string KeyDownEventName {
            get {
                return SR.ResourceManager.GetString("KeyDownEventName", SR._resourceCulture);
            }
        }

        internal static string LabelDefaultText {
            get {
                return SR.ResourceManager.GetString("LabelDefaultText", SR._resourceCulture);
            }
        }

        internal static string ListControlName {
            get {
                return SR.ResourceManager.GetString("ListControlName", SR._resourceCulture);
            }
        }

        internal static string ListItemContentControlName {
            get {
                return SR.ResourceManager.GetString("ListItemContentControlName", SR._resourceCulture);
            }
        }

        internal static string ListItemControlName {
            get {
                return SR.ResourceManager.GetString("ListItemControlName", SR._resourceCulture);
            }
        }

        internal static string MainScene {
            get {
                return SR.ResourceManager.GetString("MainScene", SR._resourceCulture);
            }
        }

        internal static string MethodNotDefined(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("MethodNotDefined", SR._resourceCulture), arg0, arg1);
        }

        internal static string MissingDataSourceMetadata(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("MissingDataSourceMetadata", SR._resourceCulture), arg0, arg1);
        }

        internal static string MissingEffectToApply {
            get {
                return SR.ResourceManager.GetString("MissingEffectToApply", SR._resourceCulture);
            }
        }

        internal static string Move {
            get {
                return SR.ResourceManager.GetString("Move", SR._resourceCulture);
            }
        }

        internal static string MultilineButtonControlName {
            get {
                return SR.ResourceManager.GetString("MultilineButtonControlName", SR._resourceCulture);
            }
        }

        internal static string NewState {
            get {
                return SR.ResourceManager.GetString("NewState", SR._resourceCulture);
            }
        }

        internal static string NoMappingDefinedForTheObjectOnTheScene(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("NoMappingDefinedForTheObjectOnTheScene", SR._resourceCulture), arg0);
        }

        internal static string NotRollbackableOperationMusntReturnRollbackAction {
            get {
                return SR.ResourceManager.GetString("NotRollbackableOperationMusntReturnRollbackAction", SR._resourceCulture);
            }
        }

        internal static string NoViewModelInViewToInvokeMethod(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("NoViewModelInViewToInvokeMethod", SR._resourceCulture), arg0);
        }

        internal static string OperationAdd(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("OperationAdd", SR._resourceCulture), arg0);
        }

        internal static string OperationInvoke(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("OperationInvoke", SR._resourceCulture), arg0, arg1);
        }

        internal static string OperationNotAValidCollectionTarget {
            get {
                return SR.ResourceManager.GetString("OperationNotAValidCollectionTarget", SR._resourceCulture);
            }
        }

        internal static string OperationRemove(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("OperationRemove", SR._resourceCulture), arg0);
        }

        internal static string OperationSetProperty(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("OperationSetProperty", SR._resourceCulture), arg0, arg1);
        }

        internal static string OperationTargetIsNotAViewElement(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("OperationTargetIsNotAViewElement", SR._resourceCulture), arg0);
        }

        internal static string OperationTargetNotPresentInCurrentBindScope {
            get {
                return SR.ResourceManager.GetString("OperationTargetNotPresentInCurrentBindScope", SR._resourceCulture);
            }
        }

        internal static string Padding {
            get {
                return SR.ResourceManager.GetString("Padding", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventGotFocusPast {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventGotFocusPast", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventGotFocusPresent {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventGotFocusPresent", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventLostFocusPast {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventLostFocusPast", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventLostFocusPresent {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventLostFocusPresent", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventPressKeyOnPast {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventPressKeyOnPast", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventPressKeyOnPresent {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventPressKeyOnPresent", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventTextChangedPast {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventTextChangedPast", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventTextChangedPresent {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventTextChangedPresent", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventTextEmptyPast {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventTextEmptyPast", SR._resourceCulture);
            }
        }

        internal static string PasswordBoxEventTextEmptyPresent {
            get {
                return SR.ResourceManager.GetString("PasswordBoxEventTextEmptyPresent", SR._resourceCulture);
            }
        }

        internal static string PositionAccessException {
            get {
                return SR.ResourceManager.GetString("PositionAccessException", SR._resourceCulture);
            }
        }

        internal static string ProgressAmount {
            get {
                return SR.ResourceManager.GetString("ProgressAmount", SR._resourceCulture);
            }
        }

        internal static string ProgressColor {
            get {
                return SR.ResourceManager.GetString("ProgressColor", SR._resourceCulture);
            }
        }

        internal static string ProgressType {
            get {
                return SR.ResourceManager.GetString("ProgressType", SR._resourceCulture);
            }
        }

        internal static string PropertyNotDefined(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("PropertyNotDefined", SR._resourceCulture), arg0, arg1);
        }

        internal static string ReleaseFocusActionName {
            get {
                return SR.ResourceManager.GetString("ReleaseFocusActionName", SR._resourceCulture);
            }
        }

        internal static string Remove {
            get {
                return SR.ResourceManager.GetString("Remove", SR._resourceCulture);
            }
        }

        internal static string RemoveOperationDescription(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("RemoveOperationDescription", SR._resourceCulture), arg0);
        }

        internal static string ResizeOperationDescription {
            get {
                return SR.ResourceManager.GetString("ResizeOperationDescription", SR._resourceCulture);
            }
        }

        internal static string RotationAngle {
            get {
                return SR.ResourceManager.GetString("RotationAngle", SR._resourceCulture);
            }
        }

        internal static string SceneAppliedEventName {
            get {
                return SR.ResourceManager.GetString("SceneAppliedEventName", SR._resourceCulture);
            }
        }

        internal static string SelectionChanged {
            get {
                return SR.ResourceManager.GetString("SelectionChanged", SR._resourceCulture);
            }
        }

        internal static string SetExtensionPropertyNotSupported {
            get {
                return SR.ResourceManager.GetString("SetExtensionPropertyNotSupported", SR._resourceCulture);
            }
        }

        internal static string SetIconIsSelectedFalse {
            get {
                return SR.ResourceManager.GetString("SetIconIsSelectedFalse", SR._resourceCulture);
            }
        }

        internal static string SetIconIsSelectedTrue {
            get {
                return SR.ResourceManager.GetString("SetIconIsSelectedTrue", SR._resourceCulture);
            }
        }

        internal static string SetOperationDescription(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("SetOperationDescription", SR._resourceCulture), arg0);
        }

        internal static string SetPopoverArrowPlacementBottom {
            get {
                return SR.ResourceManager.GetString("SetPopoverArrowPlacementBottom", SR._resourceCulture);
            }
        }

        internal static string SetPopoverArrowPlacementTop {
            get {
                return SR.ResourceManager.GetString("SetPopoverArrowPlacementTop", SR._resourceCulture);
            }
        }

        internal static string SharedControlDoesntHaveARepresentation {
            get {
                return SR.ResourceManager.GetString("SharedControlDoesntHaveARepresentation", SR._resourceCulture);
            }
        }

        internal static string Showing {
            get {
                return SR.ResourceManager.GetString("Showing", SR._resourceCulture);
            }
        }

        internal static string Size {
            get {
                return SR.ResourceManager.GetString("Size", SR._resourceCulture);
            }
        }

        internal static string StartTimeMS {
            get {
                return SR.ResourceManager.GetString("StartTimeMS", SR._resourceCulture);
            }
        }

        internal static string TabBackground {
            get {
                return SR.ResourceManager.GetString("TabBackground", SR._resourceCulture);
            }
        }

        internal static string TabStripPlacement {
            get {
                return SR.ResourceManager.GetString("TabStripPlacement", SR._resourceCulture);
            }
        }

        internal static string TemplateInstanceAlreadyHasCustomization {
            get {
                return SR.ResourceManager.GetString("TemplateInstanceAlreadyHasCustomization", SR._resourceCulture);
            }
        }

        internal static string TemplateInstanceCustomizationNotFoundInTarget {
            get {
                return SR.ResourceManager.GetString("TemplateInstanceCustomizationNotFoundInTarget", SR._resourceCulture);
            }
        }

        internal static string TextAlignment {
            get {
                return SR.ResourceManager.GetString("TextAlignment", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventGotFocusName {
            get {
                return SR.ResourceManager.GetString("TextBoxEventGotFocusName", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventGotFocusPast {
            get {
                return SR.ResourceManager.GetString("TextBoxEventGotFocusPast", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventGotFocusPresent {
            get {
                return SR.ResourceManager.GetString("TextBoxEventGotFocusPresent", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventLostFocusName {
            get {
                return SR.ResourceManager.GetString("TextBoxEventLostFocusName", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventLostFocusPast {
            get {
                return SR.ResourceManager.GetString("TextBoxEventLostFocusPast", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventLostFocusPresent {
            get {
                return SR.ResourceManager.GetString("TextBoxEventLostFocusPresent", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventPressKeyOnPast {
            get {
                return SR.ResourceManager.GetString("TextBoxEventPressKeyOnPast", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventPressKeyOnPresent {
            get {
                return SR.ResourceManager.GetString("TextBoxEventPressKeyOnPresent", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventTextChangedPast {
            get {
                return SR.ResourceManager.GetString("TextBoxEventTextChangedPast", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventTextChangedPresent {
            get {
                return SR.ResourceManager.GetString("TextBoxEventTextChangedPresent", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventTextEmptyPast {
            get {
                return SR.ResourceManager.GetString("TextBoxEventTextEmptyPast", SR._resourceCulture);
            }
        }

        internal static string TextBoxEventTextEmptyPresent {
            get {
                return SR.ResourceManager.GetString("TextBoxEventTextEmptyPresent", SR._resourceCulture);
            }
        }

        internal static string ThumbBackground {
            get {
                return SR.ResourceManager.GetString("ThumbBackground", SR._resourceCulture);
            }
        }

        internal static string ThumbPosition {
            get {
                return SR.ResourceManager.GetString("ThumbPosition", SR._resourceCulture);
            }
        }

        internal static string TitleDefaultText {
            get {
                return SR.ResourceManager.GetString("TitleDefaultText", SR._resourceCulture);
            }
        }

        internal static string TitleFont {
            get {
                return SR.ResourceManager.GetString("TitleFont", SR._resourceCulture);
            }
        }

        internal static string TitleForeground {
            get {
                return SR.ResourceManager.GetString("TitleForeground", SR._resourceCulture);
            }
        }

        internal static string TitleFormatting {
            get {
                return SR.ResourceManager.GetString("TitleFormatting", SR._resourceCulture);
            }
        }

        internal static string TitleSize {
            get {
                return SR.ResourceManager.GetString("TitleSize", SR._resourceCulture);
            }
        }

        internal static string TrackBackground {
            get {
                return SR.ResourceManager.GetString("TrackBackground", SR._resourceCulture);
            }
        }

        internal static string Tree_ItemsIcon {
            get {
                return SR.ResourceManager.GetString("Tree_ItemsIcon", SR._resourceCulture);
            }
        }

        internal static string TreeItem_IsExpanded {
            get {
                return SR.ResourceManager.GetString("TreeItem_IsExpanded", SR._resourceCulture);
            }
        }

        internal static string TreeItem_ShowIcon {
            get {
                return SR.ResourceManager.GetString("TreeItem_ShowIcon", SR._resourceCulture);
            }
        }

        internal static string TreeItemControlName {
            get {
                return SR.ResourceManager.GetString("TreeItemControlName", SR._resourceCulture);
            }
        }

        internal static string UnableToCreateTemplateForType(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("UnableToCreateTemplateForType", SR._resourceCulture), arg0);
        }

        internal static string UnknownBinaryOperator(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("UnknownBinaryOperator", SR._resourceCulture), arg0);
        }

        internal static string UnknownColor(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("UnknownColor", SR._resourceCulture), arg0);
        }

        internal static string UnknownUnaryOperator(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("UnknownUnaryOperator", SR._resourceCulture), arg0);
        }

        internal static string UnlockElement(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("UnlockElement", SR._resourceCulture), arg0);
        }

        internal static string UuidCanNotBeChangedAfterItIsSet {
            get {
                return SR.ResourceManager.GetString("UuidCanNotBeChangedAfterItIsSet", SR._resourceCulture);
            }
        }

        internal static string VisualStateForGroupNotDefined(object arg0, object arg1) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("VisualStateForGroupNotDefined", SR._resourceCulture), arg0, arg1);
        }

        internal static string VisualStateNotDefined(object arg0) {
            return string.Format(SR._resourceCulture, SR.ResourceManager.GetString("VisualStateNotDefined", SR._resourceCulture), arg0);
        }

        internal static string VerticalGridLinesVisible {
            get {
                return SR.ResourceManager.GetString("VerticalGridLinesVisible", SR._resourceCulture);
            }
        }

        internal static string ViewDesignerControlSharedInteraction {
            get {
                return SR.ResourceManager.GetString("ViewDesignerControlSharedInteraction", SR._resourceCulture);
            }
        }

        internal static string ViewDesignerControlShareInteraction {
            get {
                return SR.ResourceManager.GetString("ViewDesignerControlShareInteraction", SR._resourceCulture);
            }
        }

        internal static string Watermark {
            get {
                return SR.ResourceManager.GetString("Watermark", SR._resourceCulture);
            }
        }

        internal static string YouMustNameTheState {
            get {
                return SR.ResourceManager.GetString("YouMustNameTheState", SR._resourceCulture);
            }
        }
    
        internal class ResourceNames {
        
            internal const string ActionNotDefined = "ActionNotDefined";
        
            internal const string Add = "Add";
        
            internal const string AddAndSetupOperation = "AddAndSetupOperation";
        
            internal const string AddOperationDescription = "AddOperationDescription";
        
            internal const string AlternateRowColor = "AlternateRowColor";
        
            internal const string AnimationAlreadyStarted = "AnimationAlreadyStarted";
        
            internal const string ArrowPosition = "ArrowPosition";
        
            internal const string AStateWithThatNameAlreadyExists = "AStateWithThatNameAlreadyExists";
        
            internal const string AutoSize = "AutoSize";
        
            internal const string BindingsNotSerializableConfigureSerializer = "BindingsNotSerializableConfigureSerializer";
        
            internal const string BorderColor = "BorderColor";
        
            internal const string BorderThickness = "BorderThickness";
        
            internal const string ButtonDefaultText = "ButtonDefaultText";
        
            internal const string ButtonDirection = "ButtonDirection";
        
            internal const string CannotGetBindScope = "CannotGetBindScope";
        
            internal const string CannotGetViewFromSource = "CannotGetViewFromSource";
        
            internal const string CannotLoadObject = "CannotLoadObject";
        
            internal const string CannotSetValueToAnEntity = "CannotSetValueToAnEntity";
        
            internal const string CannotSetValueToAnSpecialVariable = "CannotSetValueToAnSpecialVariable";
        
            internal const string ChangeLayer = "ChangeLayer";
        
            internal const string Color = "Color";
        
            internal const string CommandNotFoundForEventAndCondition = "CommandNotFoundForEventAndCondition";
        
            internal const string ContentEventSceneAppliedPast = "ContentEventSceneAppliedPast";
        
            internal const string ContentEventSceneAppliedPresent = "ContentEventSceneAppliedPresent";
        
            internal const string ControlEventClickPastMouse = "ControlEventClickPastMouse";
        
            internal const string ControlEventClickPastMouseTouch = "ControlEventClickPastMouseTouch";
        
            internal const string ControlEventClickPastTouch = "ControlEventClickPastTouch";
        
            internal const string ControlEventClickPresentMouse = "ControlEventClickPresentMouse";
        
            internal const string ControlEventClickPresentMouseTouch = "ControlEventClickPresentMouseTouch";
        
            internal const string ControlEventClickPresentTouch = "ControlEventClickPresentTouch";
        
            internal const string ControlEventDoubleClickPastMouse = "ControlEventDoubleClickPastMouse";
        
            internal const string ControlEventDoubleClickPastMouseTouch = "ControlEventDoubleClickPastMouseTouch";
        
            internal const string ControlEventDoubleClickPastTouch = "ControlEventDoubleClickPastTouch";
        
            internal const string ControlEventDoubleClickPresentMouse = "ControlEventDoubleClickPresentMouse";
        
            internal const string ControlEventDoubleClickPresentMouseTouch = "ControlEventDoubleClickPresentMouseTouch";
        
            internal const string ControlEventDoubleClickPresentTouch = "ControlEventDoubleClickPresentTouch";
        
            internal const string ControlEventMouseOutPast = "ControlEventMouseOutPast";
        
            internal const string ControlEventMouseOutPresent = "ControlEventMouseOutPresent";
        
            internal const string ControlEventMouseOverPast = "ControlEventMouseOverPast";
        
            internal const string ControlEventMouseOverPresent = "ControlEventMouseOverPresent";
        
            internal const string ControlEventPressAndHoldPast = "ControlEventPressAndHoldPast";
        
            internal const string ControlEventPressAndHoldPresent = "ControlEventPressAndHoldPresent";
        
            internal const string ControlEventPullDownPast = "ControlEventPullDownPast";
        
            internal const string ControlEventPullDownPresent = "ControlEventPullDownPresent";
        
            internal const string ControlEventRightClickPast = "ControlEventRightClickPast";
        
            internal const string ControlEventRightClickPresent = "ControlEventRightClickPresent";
        
            internal const string ControlEventSwipeDownPast = "ControlEventSwipeDownPast";
        
            internal const string ControlEventSwipeDownPresent = "ControlEventSwipeDownPresent";
        
            internal const string ControlEventSwipeDownPresentNoTrigger = "ControlEventSwipeDownPresentNoTrigger";
        
            internal const string ControlEventSwipeLeftPast = "ControlEventSwipeLeftPast";
        
            internal const string ControlEventSwipeLeftPresent = "ControlEventSwipeLeftPresent";
        
            internal const string ControlEventSwipeLeftPresentNoTrigger = "ControlEventSwipeLeftPresentNoTrigger";
        
            internal const string ControlEventSwipeOverPresent = "ControlEventSwipeOverPresent";
        
            internal const string ControlEventSwipeRightPast = "ControlEventSwipeRightPast";
        
            internal const string ControlEventSwipeRightPresent = "ControlEventSwipeRightPresent";
        
            internal const string ControlEventSwipeRightPresentNoTrigger = "ControlEventSwipeRightPresentNoTrigger";
        
            internal const string ControlEventSwipeUpPast = "ControlEventSwipeUpPast";
        
            internal const string ControlEventSwipeUpPresent = "ControlEventSwipeUpPresent";
        
            internal const string ControlEventSwipeUpPresentNoTrigger = "ControlEventSwipeUpPresentNoTrigger";
        
            internal const string ControlEventSwipOverPast = "ControlEventSwipOverPast";
        
            internal const string ControlNotFound = "ControlNotFound";
        
            internal const string ControlNotFoundToRemove = "ControlNotFoundToRemove";
        
            internal const string CornerRounding = "CornerRounding";
        
            internal const string DataEventArgsExpectedForCommand = "DataEventArgsExpectedForCommand";
        
            internal const string DataObjectExpected = "DataObjectExpected";
        
            internal const string DefinitionNotCreated = "DefinitionNotCreated";
        
            internal const string DesignEventMetadataPastEventOnTrigger = "DesignEventMetadataPastEventOnTrigger";
        
            internal const string DesignEventMetadataPresentEventOnTrigger = "DesignEventMetadataPresentEventOnTrigger";
        
            internal const string DeviceAndroid = "DeviceAndroid";
        
            internal const string DeviceAndroidTablet = "DeviceAndroidTablet";
        
            internal const string DeviceBrowser = "DeviceBrowser";
        
            internal const string DeviceBrowserDefaultFolder = "DeviceBrowserDefaultFolder";
        
            internal const string DeviceGeneric = "DeviceGeneric";
        
            internal const string DeviceGenericPhone = "DeviceGenericPhone";
        
            internal const string DeviceGenericPhoneDefaultFolder = "DeviceGenericPhoneDefaultFolder";
        
            internal const string DeviceGenericTablet = "DeviceGenericTablet";
        
            internal const string DeviceGenericTabletDefaultFolder = "DeviceGenericTabletDefaultFolder";
        
            internal const string DeviceiPad = "DeviceiPad";
        
            internal const string DeviceiPadDefaultFolder = "DeviceiPadDefaultFolder";
        
            internal const string DeviceiPhone4 = "DeviceiPhone4";
        
            internal const string DeviceiPhone4DefaultFolder = "DeviceiPhone4DefaultFolder";
        
            internal const string DeviceiPhone5 = "DeviceiPhone5";
        
            internal const string DeviceiPhone5DefaultFolder = "DeviceiPhone5DefaultFolder";
        
            internal const string DeviceWindowsPhone = "DeviceWindowsPhone";
        
            internal const string DuplicateControl = "DuplicateControl";
        
            internal const string DurationMS = "DurationMS";
        
            internal const string Easing = "Easing";
        
            internal const string EffectUsageIsNotDefined = "EffectUsageIsNotDefined";
        
            internal const string ElementType = "ElementType";
        
            internal const string ErrorDescriptionBasedOnCycle = "ErrorDescriptionBasedOnCycle";
        
            internal const string ErrorDescriptionDuplicateElementId = "ErrorDescriptionDuplicateElementId";
        
            internal const string ErrorDescriptionInvalidBasedOnReference = "ErrorDescriptionInvalidBasedOnReference";
        
            internal const string ErrorDescriptionInvalidCommandTarget = "ErrorDescriptionInvalidCommandTarget";
        
            internal const string ErrorDescriptionInvalidParentReference = "ErrorDescriptionInvalidParentReference";
        
            internal const string Expanded = "Expanded";
        
            internal const string ExpressionUsedInAConditionExpectedBool = "ExpressionUsedInAConditionExpectedBool";
        
            internal const string FixDescriptionRemovedCommandReferencingInvalidTarget = "FixDescriptionRemovedCommandReferencingInvalidTarget";
        
            internal const string FixDescriptionRemovedInvalidState = "FixDescriptionRemovedInvalidState";
        
            internal const string FocusActionName = "FocusActionName";
        
            internal const string Font = "Font";
        
            internal const string FontSize = "FontSize";
        
            internal const string Foreground = "Foreground";
        
            internal const string Formatting = "Formatting";
        
            internal const string GridCellControlName = "GridCellControlName";
        
            internal const string GridColumnControlName = "GridColumnControlName";
        
            internal const string GridControlName = "GridControlName";
        
            internal const string GridHeaderCellControlName = "GridHeaderCellControlName";
        
            internal const string GridHeaderRowControlName = "GridHeaderRowControlName";
        
            internal const string GridRowControlName = "GridRowControlName";
        
            internal const string GridSampleColumnName = "GridSampleColumnName";
        
            internal const string HeaderBackground = "HeaderBackground";
        
            internal const string HeaderHorizontalAlignment = "HeaderHorizontalAlignment";
        
            internal const string Hint = "Hint";
        
            internal const string HintFont = "HintFont";
        
            internal const string HintForeground = "HintForeground";
        
            internal const string HintFormatting = "HintFormatting";
        
            internal const string HintSize = "HintSize";
        
            internal const string HorizontalAlignment = "HorizontalAlignment";
        
            internal const string HorizontalGridLinesVisible = "HorizontalGridLinesVisible";
        
            internal const string Icon = "Icon";
        
            internal const string Image = "Image";
        
            internal const string InitialState = "InitialState";
        
            internal const string InvalidCommand = "InvalidCommand";
        
            internal const string InvalidConditionInExpression = "InvalidConditionInExpression";
        
            internal const string InvalidExpression = "InvalidExpression";
        
            internal const string InvalidSortExpression = "InvalidSortExpression";
        
            internal const string InvalidSpecialMethod = "InvalidSpecialMethod";
        
            internal const string InvalidSpecialVariable = "InvalidSpecialVariable";
        
            internal const string IsChecked = "IsChecked";
        
            internal const string IsHeaderVisible = "IsHeaderVisible";
        
            internal const string ItemControlName = "ItemControlName";
        
            internal const string ItemEventSelectPast = "ItemEventSelectPast";
        
            internal const string ItemEventSelectPresent = "ItemEventSelectPresent";
        
            internal const string KeyDownEventName = "KeyDownEventName";
        
            internal const string LabelDefaultText = "LabelDefaultText";
        
            internal const string ListControlName = "ListControlName";
        
            internal const string ListItemContentControlName = "ListItemContentControlName";
        
            internal const string ListItemControlName = "ListItemControlName";
        
            internal const string MainScene = "MainScene";
        
            internal const string MethodNotDefined = "MethodNotDefined";
        
            internal const string MissingDataSourceMetadata = "MissingDataSourceMetadata";
        
            internal const string MissingEffectToApply = "MissingEffectToApply";
        
            internal const string Move = "Move";
        
            internal const string MultilineButtonControlName = "MultilineButtonControlName";
        
            internal const string NewState = "NewState";
        
            internal const string NoMappingDefinedForTheObjectOnTheScene = "NoMappingDefinedForTheObjectOnTheScene";
        
            internal const string NotRollbackableOperationMusntReturnRollbackAction = "NotRollbackableOperationMusntReturnRollbackAction";
        
            internal const string NoViewModelInViewToInvokeMethod = "NoViewModelInViewToInvokeMethod";
        
            internal const string OperationAdd = "OperationAdd";
        
            internal const string OperationInvoke = "OperationInvoke";
        
            internal const string OperationNotAValidCollectionTarget = "OperationNotAValidCollectionTarget";
        
            internal const string OperationRemove = "OperationRemove";
        
            internal const string OperationSetProperty = "OperationSetProperty";
        
            internal const string OperationTargetIsNotAViewElement = "OperationTargetIsNotAViewElement";
        
            internal const string OperationTargetNotPresentInCurrentBindScope = "OperationTargetNotPresentInCurrentBindScope";
        
            internal const string Padding = "Padding";
        
            internal const string PasswordBoxEventGotFocusPast = "PasswordBoxEventGotFocusPast";
        
            internal const string PasswordBoxEventGotFocusPresent = "PasswordBoxEventGotFocusPresent";
        
            internal const string PasswordBoxEventLostFocusPast = "PasswordBoxEventLostFocusPast";
        
            internal const string PasswordBoxEventLostFocusPresent = "PasswordBoxEventLostFocusPresent";
        
            internal const string PasswordBoxEventPressKeyOnPast = "PasswordBoxEventPressKeyOnPast";
        
            internal const string PasswordBoxEventPressKeyOnPresent = "PasswordBoxEventPressKeyOnPresent";
        
            internal const string PasswordBoxEventTextChangedPast = "PasswordBoxEventTextChangedPast";
        
            internal const string PasswordBoxEventTextChangedPresent = "PasswordBoxEventTextChangedPresent";
        
            internal const string PasswordBoxEventTextEmptyPast = "PasswordBoxEventTextEmptyPast";
        
            internal const string PasswordBoxEventTextEmptyPresent = "PasswordBoxEventTextEmptyPresent";
        
            internal const string PositionAccessException = "PositionAccessException";
        
            internal const string ProgressAmount = "ProgressAmount";
        
            internal const string ProgressColor = "ProgressColor";
        
            internal const string ProgressType = "ProgressType";
        
            internal const string PropertyNotDefined = "PropertyNotDefined";
        
            internal const string ReleaseFocusActionName = "ReleaseFocusActionName";
        
            internal const string Remove = "Remove";
        
            internal const string RemoveOperationDescription = "RemoveOperationDescription";
        
            internal const string ResizeOperationDescription = "ResizeOperationDescription";
        
            internal const string RotationAngle = "RotationAngle";
        
            internal const string SceneAppliedEventName = "SceneAppliedEventName";
        
            internal const string SelectionChanged = "SelectionChanged";
        
            internal const string SetExtensionPropertyNotSupported = "SetExtensionPropertyNotSupported";
        
            internal const string SetIconIsSelectedFalse = "SetIconIsSelectedFalse";
        
            internal const string SetIconIsSelectedTrue = "SetIconIsSelectedTrue";
        
            internal const string SetOperationDescription = "SetOperationDescription";
        
            internal const string SetPopoverArrowPlacementBottom = "SetPopoverArrowPlacementBottom";
        
            internal const string SetPopoverArrowPlacementTop = "SetPopoverArrowPlacementTop";
        
            internal const string SharedControlDoesntHaveARepresentation = "SharedControlDoesntHaveARepresentation";
        
            internal const string Showing = "Showing";
        
            internal const string Size = "Size";
        
            internal const string StartTimeMS = "StartTimeMS";
        
            internal const string TabBackground = "TabBackground";
        
            internal const string TabStripPlacement = "TabStripPlacement";
        
            internal const string TemplateInstanceAlreadyHasCustomization = "TemplateInstanceAlreadyHasCustomization";
        
            internal const string TemplateInstanceCustomizationNotFoundInTarget = "TemplateInstanceCustomizationNotFoundInTarget";
        
            internal const string TextAlignment = "TextAlignment";
        
            internal const string TextBoxEventGotFocusName = "TextBoxEventGotFocusName";
        
            internal const string TextBoxEventGotFocusPast = "TextBoxEventGotFocusPast";
        
            internal const string TextBoxEventGotFocusPresent = "TextBoxEventGotFocusPresent";
        
            internal const string TextBoxEventLostFocusName = "TextBoxEventLostFocusName";
        
            internal const string TextBoxEventLostFocusPast = "TextBoxEventLostFocusPast";
        
            internal const string TextBoxEventLostFocusPresent = "TextBoxEventLostFocusPresent";
        
            internal const string TextBoxEventPressKeyOnPast = "TextBoxEventPressKeyOnPast";
        
            internal const string TextBoxEventPressKeyOnPresent = "TextBoxEventPressKeyOnPresent";
        
            internal const string TextBoxEventTextChangedPast = "TextBoxEventTextChangedPast";
        
            internal const string TextBoxEventTextChangedPresent = "TextBoxEventTextChangedPresent";
        
            internal const string TextBoxEventTextEmptyPast = "TextBoxEventTextEmptyPast";
        
            internal const string TextBoxEventTextEmptyPresent = "TextBoxEventTextEmptyPresent";
        
            internal const string ThumbBackground = "ThumbBackground";
        
            internal const string ThumbPosition = "ThumbPosition";
        
            internal const string TitleDefaultText = "TitleDefaultText";
        
            internal const string TitleFont = "TitleFont";
        
            internal const string TitleForeground = "TitleForeground";
        
            internal const string TitleFormatting = "TitleFormatting";
        
            internal const string TitleSize = "TitleSize";
        
            internal const string TrackBackground = "TrackBackground";
        
            internal const string Tree_ItemsIcon = "Tree_ItemsIcon";
        
            internal const string TreeItem_IsExpanded = "TreeItem_IsExpanded";
        
            internal const string TreeItem_ShowIcon = "TreeItem_ShowIcon";
        
            internal const string TreeItemControlName = "TreeItemControlName";
        
            internal const string UnableToCreateTemplateForType = "UnableToCreateTemplateForType";
        
            internal const string UnknownBinaryOperator = "UnknownBinaryOperator";
        
            internal const string UnknownColor = "UnknownColor";
        
            internal const string UnknownUnaryOperator = "UnknownUnaryOperator";
        
            internal const string UnlockElement = "UnlockElement";
        
            internal const string UuidCanNotBeChangedAfterItIsSet = "UuidCanNotBeChangedAfterItIsSet";
        
            internal const string VerticalGridLinesVisible = "VerticalGridLinesVisible";
        
            internal const string ViewDesignerControlSharedInteraction = "ViewDesignerControlSharedInteraction";
        
            internal const string ViewDesignerControlShareInteraction = "ViewDesignerControlShareInteraction";
        
            internal const string VisualStateForGroupNotDefined = "VisualStateForGroupNotDefined";
        
            internal const string VisualStateNotDefined = "VisualStateNotDefined";
        
            internal const string Watermark = "Watermark";
        
            internal const string YouMustNameTheState = "YouMustNameTheState";
        }
    }
}
