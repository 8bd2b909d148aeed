namespace Infragistics.Prototypes.IOS.Design {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    internal class SR {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SR() {
        }
        
        internal static object InternalSyncObject {
            get {
                if ((object.ReferenceEquals(_internalSyncObject, null))) {
                    object o = new object();
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, o, null);
                }
                return _internalSyncObject;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(_resourceManager, null))) {
                    lock (InternalSyncObject) {
                        if ((object.ReferenceEquals(_resourceManager, null))) {
                            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Infragistics.Prototypes.IOS.Design.SR", typeof(SR).Assembly);
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, temp);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Gets or sets the culture used for resource lookups.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If the iOS day point size is changed, all multiline text controls used in the custom design will be converted from Normal to iOS 7 font.
        /// </summary>
        internal static string TransactionConvertToIOS7 {
            get {
                return ResourceManager.GetString("TransactionConvertToIOS7", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add picker with selection.
        /// </summary>
        internal static string AddItemToPicker {
            get {
                return ResourceManager.GetString("AddItemToPicker", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A different subject line....
        /// </summary>
        internal static string ADifferentSubjectLine {
            get {
                return ResourceManager.GetString("ADifferentSubjectLine", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Behavior.
        /// </summary>
        internal static string Behavior {
            get {
                return ResourceManager.GetString("Behavior", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Date Time.
        /// </summary>
        internal static string ChangeDateTime {
            get {
                return ResourceManager.GetString("ChangeDateTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Date Time After some Time.
        /// </summary>
        internal static string ChangeDateTimeAndDisplayCurrentDate {
            get {
                return ResourceManager.GetString("ChangeDateTimeAndDisplayCurrentDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change icon fill color.
        /// </summary>
        internal static string ChangeIconFillColor {
            get {
                return ResourceManager.GetString("ChangeIconFillColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Selected icon fill color.
        /// </summary>
        internal static string ChangeSelectedIconFillColor {
            get {
                return ResourceManager.GetString("ChangeSelectedIconFillColor", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change text size.
        /// </summary>
        internal static string ChangeTextSize {
            get {
                return ResourceManager.GetString("ChangeTextSize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With this button you can change the thickness of the control.\n\nChanging the thickness would respect the constraints of the element.\nIf the thickness cannot be changed in current position for some reason, the control will change its position.\n\nAlso if the element has some alignment properties set up they will be cleared.\n\nThe button will change to the current value of the property after pressing it..
        /// </summary>
        internal static string ChangeThicknessTooltip {
            get {
                return ResourceManager.GetString("ChangeThicknessTooltip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click the SearchBar close button.
        /// </summary>
        internal static string ClickSearchBarCloseButton {
            get {
                return ResourceManager.GetString("ClickSearchBarCloseButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content Type.
        /// </summary>
        internal static string ContentType {
            get {
                return ResourceManager.GetString("ContentType", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date and Time.
        /// </summary>
        internal static string DateAndTime {
            get {
                return ResourceManager.GetString("DateAndTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.
        /// </summary>
        internal static string Direction {
            get {
                return ResourceManager.GetString("Direction", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display Current Date.
        /// </summary>
        internal static string DisplayCurrentDate {
            get {
                return ResourceManager.GetString("DisplayCurrentDate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        /// </summary>
        internal static string Fill {
            get {
                return ResourceManager.GetString("Fill", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The message goes here.
        /// </summary>
        internal static string FirstLineOfTheMessage {
            get {
                return ResourceManager.GetString("FirstLineOfTheMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The messag....
        /// </summary>
        internal static string FirstLineOfTheMessageTrimmed {
            get {
                return ResourceManager.GetString("FirstLineOfTheMessageTrimmed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string Format {
            get {
                return ResourceManager.GetString("Format", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient.
        /// </summary>
        internal static string Gradient {
            get {
                return ResourceManager.GetString("Gradient", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hint.
        /// </summary>
        internal static string Hint {
            get {
                return ResourceManager.GetString("Hint", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Icon.
        /// </summary>
        internal static string Icon {
            get {
                return ResourceManager.GetString("Icon", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Indigo Studio.
        /// </summary>
        internal static string IndigoStudio {
            get {
                return ResourceManager.GetString("IndigoStudio", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item Distribution.
        /// </summary>
        internal static string ItemDistribution {
            get {
                return ResourceManager.GetString("ItemDistribution", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keywords.
        /// </summary>
        internal static string Keywords {
            get {
                return ResourceManager.GetString("Keywords", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        internal static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        internal static string Minimum {
            get {
                return ResourceManager.GetString("Minimum", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modal Menu.
        /// </summary>
        internal static string ModalMenu {
            get {
                return ResourceManager.GetString("ModalMenu", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Picker From Adorner.
        /// </summary>
        internal static string MovePickerFromAdorner {
            get {
                return ResourceManager.GetString("MovePickerFromAdorner", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Item.
        /// </summary>
        internal static string NewItem {
            get {
                return ResourceManager.GetString("NewItem", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        internal static string Off {
            get {
                return ResourceManager.GetString("Off", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        internal static string On {
            get {
                return ResourceManager.GetString("On", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person.
        /// </summary>
        internal static string Person {
            get {
                return ResourceManager.GetString("Person", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opens a picker dialog and chooses item as selected..
        /// </summary>
        internal static string PickButtonToolip {
            get {
                return ResourceManager.GetString("PickButtonToolip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Popover Arrow Location.
        /// </summary>
        internal static string PopoverArrowLocationCategory {
            get {
                return ResourceManager.GetString("PopoverArrowLocationCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allows the control to change the origin point of it&amp;apos; Popover based on its ArrowLocation property. .
        /// </summary>
        internal static string PopoverArrowLocationTooltip {
            get {
                return ResourceManager.GetString("PopoverArrowLocationTooltip", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Popover Arrow Placement Change.
        /// </summary>
        internal static string PopoverArrowPlacementChange {
            get {
                return ResourceManager.GetString("PopoverArrowPlacementChange", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rounding.
        /// </summary>
        internal static string Rounding {
            get {
                return ResourceManager.GetString("Rounding", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Let&apos;s have a meeting 50 mins before dinner..
        /// </summary>
        internal static string SecondLineOfTheMessage {
            get {
                return ResourceManager.GetString("SecondLineOfTheMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Let&apos;s have....
        /// </summary>
        internal static string SecondLineOfTheMessageTrimmed {
            get {
                return ResourceManager.GetString("SecondLineOfTheMessageTrimmed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Picker Item.
        /// </summary>
        internal static string SelectPickerItem {
            get {
                return ResourceManager.GetString("SelectPickerItem", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set image per day of the week.
        /// </summary>
        internal static string SetMultipleImages {
            get {
                return ResourceManager.GetString("SetMultipleImages", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shape.
        /// </summary>
        internal static string Shape {
            get {
                return ResourceManager.GetString("Shape", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Picker.
        /// </summary>
        internal static string ShowPicker {
            get {
                return ResourceManager.GetString("ShowPicker", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step Value.
        /// </summary>
        internal static string StepValue {
            get {
                return ResourceManager.GetString("StepValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Let&apos;s have a meeting 50 mins before dinner.
        /// </summary>
        internal static string SubjectLineOfTheMessage {
            get {
                return ResourceManager.GetString("SubjectLineOfTheMessage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Category.
        /// </summary>
        internal static string TextCategory {
            get {
                return ResourceManager.GetString("TextCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Theme.
        /// </summary>
        internal static string Theme {
            get {
                return ResourceManager.GetString("Theme", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        /// </summary>
        internal static string Thickness {
            get {
                return ResourceManager.GetString("Thickness", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thumb Background.
        /// </summary>
        internal static string ThumbBackground {
            get {
                return ResourceManager.GetString("ThumbBackground", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 09:03 AM.
        /// </summary>
        internal static string Time903AM {
            get {
                return ResourceManager.GetString("Time903AM", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trying to set a readonly property.
        /// </summary>
        internal static string TryingToSetAReadonlyProperty {
            get {
                return ResourceManager.GetString("TryingToSetAReadonlyProperty", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuesday.
        /// </summary>
        internal static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content: {0}.
        /// </summary>
        internal static string Content(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("Content", _resourceCulture),
                arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Item {0}.
        /// </summary>
        internal static string ItemN(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ItemN", _resourceCulture),
                arg0);
        }

        /// <summary>
        ///   Looks up a localized string similar to Page {0}.
        /// </summary>
        internal static string Page(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("Page", _resourceCulture),
                arg0);
        }
        internal class ResourceNames {
            internal const string TransactionConvertToIOS7 = "TransactionConvertToIOS7";
            internal const string AddItemToPicker = "AddItemToPicker";
            internal const string ADifferentSubjectLine = "ADifferentSubjectLine";
            internal const string Behavior = "Behavior";
            internal const string Cancel = "Cancel";
            internal const string ChangeDateTime = "ChangeDateTime";
            internal const string ChangeDateTimeAndDisplayCurrentDate = "ChangeDateTimeAndDisplayCurrentDate";
            internal const string ChangeIconFillColor = "ChangeIconFillColor";
            internal const string ChangeSelectedIconFillColor = "ChangeSelectedIconFillColor";
            internal const string ChangeTextSize = "ChangeTextSize";
            internal const string ChangeThicknessTooltip = "ChangeThicknessTooltip";
            internal const string ClickSearchBarCloseButton = "ClickSearchBarCloseButton";
            internal const string Content = "Content";
            internal const string ContentType = "ContentType";
            internal const string Date = "Date";
            internal const string DateAndTime = "DateAndTime";
            internal const string Direction = "Direction";
            internal const string DisplayCurrentDate = "DisplayCurrentDate";
            internal const string Fill = "Fill";
            internal const string FirstLineOfTheMessage = "FirstLineOfTheMessage";
            internal const string FirstLineOfTheMessageTrimmed = "FirstLineOfTheMessageTrimmed";
            internal const string Format = "Format";
            internal const string Gradient = "Gradient";
            internal const string Hint = "Hint";
            internal const string Icon = "Icon";
            internal const string IndigoStudio = "IndigoStudio";
            internal const string ItemDistribution = "ItemDistribution";
            internal const string ItemN = "ItemN";
            internal const string Keywords = "Keywords";
            internal const string Maximum = "Maximum";
            internal const string Minimum = "Minimum";
            internal const string ModalMenu = "ModalMenu";
            internal const string MovePickerFromAdorner = "MovePickerFromAdorner";
            internal const string NewItem = "NewItem";
            internal const string Off = "Off";
            internal const string On = "On";
            internal const string Page = "Page";
            internal const string Person = "Person";
            internal const string PickButtonToolip = "PickButtonToolip";
            internal const string PopoverArrowLocationCategory = "PopoverArrowLocationCategory";
            internal const string PopoverArrowLocationTooltip = "PopoverArrowLocationTooltip";
            internal const string PopoverArrowPlacementChange = "PopoverArrowPlacementChange";
            internal const string Rounding = "Rounding";
            internal const string SecondLineOfTheMessage = "SecondLineOfTheMessage";
            internal const string SecondLineOfTheMessageTrimmed = "SecondLineOfTheMessageTrimmed";
            internal const string SelectPickerItem = "SelectPickerItem";
            internal const string SetMultipleImages = "SetMultipleImages";
            internal const string Shape = "Shape";
            internal const string ShowPicker = "ShowPicker";
            internal const string StepValue = "StepValue";
            internal const string SubjectLineOfTheMessage = "SubjectLineOfTheMessage";
            internal const string Text = "Text";
            internal const string TextCategory = "TextCategory";
            internal const string Theme = "Theme";
            internal const string Thickness = "Thickness";
            internal const string ThumbBackground = "ThumbBackground";
            internal const string Time = "Time";
            internal const string Time903AM = "Time903AM";
            internal const string TryingToSetAReadonlyProperty = "TryingToSetAReadonlyProperty";
            internal const string Tuesday = "Tuesday";
            internal const string Type = "Type";
    }
    }
}
