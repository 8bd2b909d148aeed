namespace Infragistics.Prototypes.IOS.Design {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SR {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject = null;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        internal SR() {
        }

        internal static object InternalSyncObject {
            get {
                if ((object.ReferenceEquals(_internalSyncObject, null))) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }

                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    lock (InternalSyncObject) {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("Infragistics.Prototypes.IOS.Design.SR", typeof(SR).Assembly));
                        }
                    }
                }

                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to Add Item.
        /// </summary>
        internal static string AddItemToPicker {
            get {
                return ResourceManager.GetString("AddItemToPicker", _resourceCulture);
            }
        } // AddItemToPicker
        
        /// <summary>
        ///   Looks up a localized string similar to A different subject line.
        /// </summary>
        internal static string ADifferentSubjectLine {
            get {
                return ResourceManager.GetString("ADifferentSubjectLine", _resourceCulture);
            }
        } // ADifferentSubjectLine
        
        /// <summary>
        ///   Looks up a localized string similar to Behavior.
        /// </summary>
        internal static string Behavior {
            get {
                return ResourceManager.GetString("Behavior", _resourceCulture);
            }
        } // Behavior
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", _resourceCulture);
            }
        } // Cancel
        
        /// <summary>
        ///   Looks up a localized string similar to Change Date &amp; Time.
        /// </summary>
        internal static string ChangeDateTime {
            get {
                return ResourceManager.GetString("ChangeDateTime", _resourceCulture);
            }
        } // ChangeDateTime
        
        /// <summary>
        ///   Looks up a localized string similar to Change Date &amp; Time and Display Current Date.
        /// </summary>
        internal static string ChangeDateTimeAndDisplayCurrentDate {
            get {
                return ResourceManager.GetString("ChangeDateTimeAndDisplayCurrentDate", _resourceCulture);
            }
        } // ChangeDateTimeAndDisplayCurrentDate
        
        /// <summary>
        ///   Looks up a localized string similar to Change Text Size.
        /// </summary>
        internal static string ChangeTextSize {
            get {
                return ResourceManager.GetString("ChangeTextSize", _resourceCulture);
            }
        } // ChangeTextSize
        
        /// <summary>
        ///   Looks up a localized string similar to Change Thickness.
        /// </summary>
        internal static string ChangeThicknessTooltip {
            get {
                return ResourceManager.GetString("ChangeThicknessTooltip", _resourceCulture);
            }
        } // ChangeThicknessTooltip
        
        /// <summary>
        ///   Looks up a localized string similar to Click Search Bar Close Button.
        /// </summary>
        internal static string ClickSearchBarCloseButton {
            get {
                return ResourceManager.GetString("ClickSearchBarCloseButton", _resourceCulture);
            }
        } // ClickSearchBarCloseButton
        
        /// <summary>
        ///   Formats the localized Content string with the given argument.
        /// </summary>
        internal static string Content(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("Content", _resourceCulture), arg0);
        } // Content
        
        /// <summary>
        ///   Looks up a localized string similar to Content Type.
        /// </summary>
        internal static string ContentType {
            get {
                return ResourceManager.GetString("ContentType", _resourceCulture);
            }
        } // ContentType
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", _resourceCulture);
            }
        } // Date
        
        /// <summary>
        ///   Looks up a localized string similar to Date &amp; Time.
        /// </summary>
        internal static string DateAndTime {
            get {
                return ResourceManager.GetString("DateAndTime", _resourceCulture);
            }
        } // DateAndTime
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.
        /// </summary>
        internal static string Direction {
            get {
                return ResourceManager.GetString("Direction", _resourceCulture);
            }
        } // Direction
        
        /// <summary>
        ///   Looks up a localized string similar to Disable This.
        /// </summary>
        internal static string DisableThis {
            get {
                return ResourceManager.GetString("DisableThis", _resourceCulture);
            }
        } // DisableThis
        
        /// <summary>
        ///   Looks up a localized string similar to Display Current Date.
        /// </summary>
        internal static string DisplayCurrentDate {
            get {
                return ResourceManager.GetString("DisplayCurrentDate", _resourceCulture);
            }
        } // DisplayCurrentDate
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Page Control.
        /// </summary>
        internal static string EditPageControlContent {
            get {
                return ResourceManager.GetString("EditPageControlContent", _resourceCulture);
            }
        } // EditPageControlContent
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Popover.
        /// </summary>
        internal static string EditPopoverContent {
            get {
                return ResourceManager.GetString("EditPopoverContent", _resourceCulture);
            }
        } // EditPopoverContent
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Segmented Control.
        /// </summary>
        internal static string EditSegmentedControlContent {
            get {
                return ResourceManager.GetString("EditSegmentedControlContent", _resourceCulture);
            }
        } // EditSegmentedControlContent
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Tab Item.
        /// </summary>
        internal static string EditTabItemContent {
            get {
                return ResourceManager.GetString("EditTabItemContent", _resourceCulture);
            }
        } // EditTabItemContent
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        /// </summary>
        internal static string Fill {
            get {
                return ResourceManager.GetString("Fill", _resourceCulture);
            }
        } // Fill
        
        /// <summary>
        ///   Looks up a localized string similar to First line of the message.
        /// </summary>
        internal static string FirstLineOfTheMessage {
            get {
                return ResourceManager.GetString("FirstLineOfTheMessage", _resourceCulture);
            }
        } // FirstLineOfTheMessage
        
        /// <summary>
        ///   Looks up a localized string similar to First line of the mess.
        /// </summary>
        internal static string FirstLineOfTheMessageTrimmed {
            get {
                return ResourceManager.GetString("FirstLineOfTheMessageTrimmed", _resourceCulture);
            }
        } // FirstLineOfTheMessageTrimmed
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string Format {
            get {
                return ResourceManager.GetString("Format", _resourceCulture);
            }
        } // Format
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient.
        /// </summary>
        internal static string Gradient {
            get {
                return ResourceManager.GetString("Gradient", _resourceCulture);
            }
        } // Gradient
        
        /// <summary>
        ///   Looks up a localized string similar to Hint.
        /// </summary>
        internal static string Hint {
            get {
                return ResourceManager.GetString("Hint", _resourceCulture);
            }
        } // Hint
        
        /// <summary>
        ///   Looks up a localized string similar to Icon.
        /// </summary>
        internal static string Icon {
            get {
                return ResourceManager.GetString("Icon", _resourceCulture);
            }
        } // Icon
        
        /// <summary>
        ///   Looks up a localized string similar to Indigo Studio.
        /// </summary>
        internal static string IndigoStudio {
            get {
                return ResourceManager.GetString("IndigoStudio", _resourceCulture);
            }
        } // IndigoStudio
        
        /// <summary>
        ///   Looks up a localized string similar to Item Distribution.
        /// </summary>
        internal static string ItemDistribution {
            get {
                return ResourceManager.GetString("ItemDistribution", _resourceCulture);
            }
        } // ItemDistribution
        
        /// <summary>
        ///   Looks up a localized string similar to Item {0}.
        /// </summary>
        internal static string ItemN(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("ItemN", _resourceCulture), arg0);
        } // ItemN
        
        /// <summary>
        ///   Looks up a localized string similar to Keywords.
        /// </summary>
        internal static string Keywords {
            get {
                return ResourceManager.GetString("Keywords", _resourceCulture);
            }
        } // Keywords
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        internal static string Maximum {
            get {
                return ResourceManager.GetString("Maximum", _resourceCulture);
            }
        } // Maximum
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        internal static string Minimum {
            get {
                return ResourceManager.GetString("Minimum", _resourceCulture);
            }
        } // Minimum
        
        /// <summary>
        ///   Looks up a localized string similar to Modal Menu.
        /// </summary>
        internal static string ModalMenu {
            get {
                return ResourceManager.GetString("ModalMenu", _resourceCulture);
            }
        } // ModalMenu
        
        /// <summary>
        ///   Looks up a localized string similar to Move Picker from adorner.
        /// </summary>
        internal static string MovePickerFromAdorner {
            get {
                return ResourceManager.GetString("MovePickerFromAdorner", _resourceCulture);
            }
        } // MovePickerFromAdorner
        
        /// <summary>
        ///   Looks up a localized string similar to New Item.
        /// </summary>
        internal static string NewItem {
            get {
                return ResourceManager.GetString("NewItem", _resourceCulture);
            }
        } // NewItem
        
        /// <summary>
        ///   Looks up a localized string similar to Off.
        /// </summary>
        internal static string Off {
            get {
                return ResourceManager.GetString("Off", _resourceCulture);
            }
        } // Off
        
        /// <summary>
        ///   Looks up a localized string similar to On.
        /// </summary>
        internal static string On {
            get {
                return ResourceManager.GetString("On", _resourceCulture);
            }
        } // On
        
        /// <summary>
        ///   Looks up a localized string similar to Page {0}.
        /// </summary>
        internal static string Page(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString("Page", _resourceCulture), arg0);
        } // Page
        
        /// <summary>
        ///   Looks up a localized string similar to Page Control.
        /// </summary>
        internal static string PageControlContent {
            get {
                return ResourceManager.GetString("PageControlContent", _resourceCulture);
            }
        } // PageControlContent
        
        /// <summary>
        ///   Looks up a localized string similar to Person.
        /// </summary>
        internal static string Person {
            get {
                return ResourceManager.GetString("Person", _resourceCulture);
            }
        } // Person
        
        /// <summary>
        ///   Looks up a localized string similar to Pick Button.
        /// </summary>
        internal static string PickButtonToolip {
            get {
                return ResourceManager.GetString("PickButtonToolip", _resourceCulture);
            }
        } // PickButtonToolip
        
        /// <summary>
        ///   Looks up a localized string similar to Popover.
        /// </summary>
        internal static string Popover {
            get {
                return ResourceManager.GetString("Popover", _resourceCulture);
            }
        } // Popover
        
        /// <summary>
        ///   Looks up a localized string similar to Popover Arrow Location.
        /// </summary>
        internal static string PopoverArrowLocationCategory {
            get {
                return ResourceManager.GetString("PopoverArrowLocationCategory", _resourceCulture);
            }
        } // PopoverArrowLocationCategory
        
        /// <summary>
        ///   Looks up a localized string similar to Popover Arrow.
        /// </summary>
        internal static string PopoverArrowLocationTooltip {
            get {
                return ResourceManager.GetString("PopoverArrowLocationTooltip", _resourceCulture);
            }
        } // PopoverArrowLocationTooltip
        
        /// <summary>
        ///   Looks up a localized string similar to Popover Arrow Placement Change.
        /// </summary>
        internal static string PopoverArrowPlacementChange {
            get {
                return ResourceManager.GetString("PopoverArrowPlacementChange", _resourceCulture);
            }
        } // PopoverArrowPlacementChange
        
        /// <summary>
        ///   Looks up a localized string similar to Rounding.
        /// </summary>
        internal static string Rounding {
            get {
                return ResourceManager.GetString("Rounding", _resourceCulture);
            }
        } // Rounding
        
        /// <summary>
        ///   Looks up a localized string similar to Second line of the message.
        /// </summary>
        internal static string SecondLineOfTheMessage {
            get {
                return ResourceManager.GetString("SecondLineOfTheMessage", _resourceCulture);
            }
        } // SecondLineOfTheMessage
        
        /// <summary>
        ///   Looks up a localized string similar to Second line of the mes.
        /// </summary>
        internal static string SecondLineOfTheMessageTrimmed {
            get {
                return ResourceManager.GetString("SecondLineOfTheMessageTrimmed", _resourceCulture);
            }
        } // SecondLineOfTheMessageTrimmed
        
        /// <summary>
        ///   Looks up a localized string similar to Segmented Control.
        /// </summary>
        internal static string SegmentedControlContent {
            get {
                return ResourceManager.GetString("SegmentedControlContent", _resourceCulture);
            }
        } // SegmentedControlContent
        
        /// <summary>
        ///   Looks up a localized string similar to Select Item.
        /// </summary>
        internal static string SelectPickerItem {
            get {
                return ResourceManager.GetString("SelectPickerItem", _resourceCulture);
            }
        } // SelectPickerItem
        
        /// <summary>
        ///   Looks up a localized string similar to Set Image(s).
        /// </summary>
        internal static string SetMultipleImages {
            get {
                return ResourceManager.GetString("SetMultipleImages", _resourceCulture);
            }
        } // SetMultipleImages
        
        /// <summary>
        ///   Looks up a localized string similar to Shape.
        /// </summary>
        internal static string Shape {
            get {
                return ResourceManager.GetString("Shape", _resourceCulture);
            }
        } // Shape
        
        /// <summary>
        ///   Looks up a localized string similar to Show Picker.
        /// </summary>
        internal static string ShowPicker {
            get {
                return ResourceManager.GetString("ShowPicker", _resourceCulture);
            }
        } // ShowPicker
        
        /// <summary>
        ///   Looks up a localized string similar to Step Value.
        /// </summary>
        internal static string StepValue {
            get {
                return ResourceManager.GetString("StepValue", _resourceCulture);
            }
        } // StepValue
        
        /// <summary>
        ///   Looks up a localized string similar to Subject line of the message.
        /// </summary>
        internal static string SubjectLineOfTheMessage {
            get {
                return ResourceManager.GetString("SubjectLineOfTheMessage", _resourceCulture);
            }
        } // SubjectLineOfTheMessage
        
        /// <summary>
        ///   Looks up a localized string similar to Tab Bar Item.
        /// </summary>
        internal static string TabBarItem {
            get {
                return ResourceManager.GetString("TabBarItem", _resourceCulture);
            }
        } // TabBarItem
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string Text {
            get {
                return ResourceManager.GetString("Text", _resourceCulture);
            }
        } // Text
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string TextCategory {
            get {
                return ResourceManager.GetString("TextCategory", _resourceCulture);
            }
        } // TextCategory
        
        /// <summary>
        ///   Looks up a localized string similar to Theme.
        /// </summary>
        internal static string Theme {
            get {
                return ResourceManager.GetString("Theme", _resourceCulture);
            }
        } // Theme
        
        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        /// </summary>
        internal static string Thickness {
            get {
                return ResourceManager.GetString("Thickness", _resourceCulture);
            }
        } // Thickness
        
        /// <summary>
        ///   Looks up a localized string similar to Thumb Background.
        /// </summary>
        internal static string ThumbBackground {
            get {
                return ResourceManager.GetString("ThumbBackground", _resourceCulture);
            }
        } // ThumbBackground
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", _resourceCulture);
            }
        } // Time
        
        /// <summary>
        ///   Looks up a localized string similar to 9:03 AM.
        /// </summary>
        internal static string Time903AM {
            get {
                return ResourceManager.GetString("Time903AM", _resourceCulture);
            }
        } // Time903AM
        
        /// <summary>
        ///   Looks up a localized string similar to Convert To iOS 7.
        /// </summary>
        internal static string TransactionConvertToIOS7 {
            get {
                return ResourceManager.GetString("TransactionConvertToIOS7", _resourceCulture);
            }
        } // TransactionConvertToIOS7
        
        /// <summary>
        ///   Looks up a localized string similar to Trying to set a read-only property.
        /// </summary>
        internal static string TryingToSetAReadonlyProperty {
            get {
                return ResourceManager.GetString("TryingToSetAReadonlyProperty", _resourceCulture);
            }
        } // TryingToSetAReadonlyProperty
        
        /// <summary>
        ///   Looks up a localized string similar to Tuesday.
        /// </summary>
        internal static string Tuesday {
            get {
                return ResourceManager.GetString("Tuesday", _resourceCulture);
            }
        } // Tuesday
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        internal static string Type {
            get {
                return ResourceManager.GetString("Type", _resourceCulture);
            }
        } // Type
        #region Resource Name Constants
        
        internal class ResourceNames {
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string AddItemToPicker = "AddItemToPicker";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ADifferentSubjectLine = "ADifferentSubjectLine";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Behavior = "Behavior";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Cancel = "Cancel";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ChangeDateTime = "ChangeDateTime";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ChangeDateTimeAndDisplayCurrentDate = "ChangeDateTimeAndDisplayCurrentDate";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ChangeTextSize = "ChangeTextSize";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ChangeThicknessTooltip = "ChangeThicknessTooltip";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ClickSearchBarCloseButton = "ClickSearchBarCloseButton";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Content = "Content";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ContentType = "ContentType";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Date = "Date";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string DateAndTime = "DateAndTime";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Direction = "Direction";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string DisplayCurrentDate = "DisplayCurrentDate";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string EditPageControlContent = "EditPageControlContent";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string EditPopoverContent = "EditPopoverContent";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string EditSegmentedControlContent = "EditSegmentedControlContent";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string EditTabItemContent = "EditTabItemContent";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Fill = "Fill";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string FirstLineOfTheMessage = "FirstLineOfTheMessage";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string FirstLineOfTheMessageTrimmed = "FirstLineOfTheMessageTrimmed";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Format = "Format";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Gradient = "Gradient";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Hint = "Hint";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Icon = "Icon";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string IndigoStudio = "IndigoStudio";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ItemDistribution = "ItemDistribution";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ItemN = "ItemN";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Keywords = "Keywords";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Maximum = "Maximum";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Minimum = "Minimum";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ModalMenu = "ModalMenu";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string MovePickerFromAdorner = "MovePickerFromAdorner";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string NewItem = "NewItem";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Off = "Off";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string On = "On";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Page = "Page";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string PageControlContent = "PageControlContent";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Person = "Person";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string PickButtonToolip = "PickButtonToolip";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Popover = "Popover";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string PopoverArrowLocationCategory = "PopoverArrowLocationCategory";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string PopoverArrowLocationTooltip = "PopoverArrowLocationTooltip";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string PopoverArrowPlacementChange = "PopoverArrowPlacementChange";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Rounding = "Rounding";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string SecondLineOfTheMessage = "SecondLineOfTheMessage";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string SecondLineOfTheMessageTrimmed = "SecondLineOfTheMessageTrimmed";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string SegmentedControlContent = "SegmentedControlContent";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string SelectPickerItem = "SelectPickerItem";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string SetMultipleImages = "SetMultipleImages";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Shape = "Shape";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ShowPicker = "ShowPicker";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string StepValue = "StepValue";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string SubjectLineOfTheMessage = "SubjectLineOfTheMessage";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string TabBarItem = "TabBarItem";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Text = "Text";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string TextCategory = "TextCategory";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Theme = "Theme";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Thickness = "Thickness";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string ThumbBackground = "ThumbBackground";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Time = "Time";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Time903AM = "Time903AM";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string TransactionConvertToIOS7 = "TransactionConvertToIOS7";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string TryingToSetAReadonlyProperty = "TryingToSetAReadonlyProperty";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Tuesday = "Tuesday";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string DisableThis = "DisableThis";
            
            /// <summary>
            ///   Looks up a string resource object.
            /// </summary>
            internal const string Type = "Type";
        }
        #endregion
    }
}
