using System.Globalization;
using System.Threading;
using System;
using System.Resources;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Represents a strongly typed wrapper for a resource manager to return localized values.
    /// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class SR
	{
        /// <summary>
        /// Holds the one shared manager. It stays null until the ResourceManager getter first runs.
        /// After that it is read without a lock.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;
        /// <summary>
        /// Lock object used only while the manager is first created. It is created lazily through
        /// InternalSyncObject, never in a static initializer.
        /// </summary>
        private static object _internalSyncObject;

        /// <summary>
        /// Null until Culture is assigned. While it is null, every lookup uses the calling thread's
        /// current UI culture. The Content and Page formatting uses the current culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo _resourceCulture;

        /// <summary>
        /// Represents the resource names for the resources within the resource file.
        /// </summary>
		public class ResourceNames
		{
			
			/// <summary>
			/// Looks up a localized string similar to 9:03 AM.
			/// </summary>
			public const string _903AM = "903AM";
			
			/// <summary>
			/// Looks up a localized string similar to Action Button.
			/// </summary>
			public const string ActionButton = "ActionButton";
			
			/// <summary>
			/// Looks up a localized string similar to Action Sheet Button.
			/// </summary>
			public const string ActionSheetButton = "ActionSheetButton";
			
			/// <summary>
			/// Looks up a localized string similar to Activity Indicator.
			/// </summary>
			public const string ActivityIndicator = "ActivityIndicator";
			
			/// <summary>
			/// Looks up a localized string similar to A Different Subject Line.
			/// </summary>
			public const string ADifferentSubjectLine = "ADifferentSubjectLine";
			
			/// <summary>
			/// Looks up a localized string similar to Advanced Settings.
			/// </summary>
			public const string AdvancedSettings = "AdvancedSettings";
			
			/// <summary>
			/// Looks up a localized string similar to Airplane.
			/// </summary>
			public const string Airplane = "Airplane";
			
			/// <summary>
			/// Looks up a localized string similar to Airplane Mode.
			/// </summary>
			public const string AirplaneMode = "AirplaneMode";
			
			/// <summary>
			/// Looks up a localized string similar to All.
			/// </summary>
			public const string All = "All";
			
			/// <summary>
			/// Looks up a localized string similar to Arrow Placement.
			/// </summary>
			public const string ArrowPlacement = "ArrowPlacement";
			
			/// <summary>
			/// Looks up a localized string similar to Arrow Position (%).
			/// </summary>
			public const string ArrowPosition = "ArrowPosition";
			
			/// <summary>
			/// Looks up a localized string similar to Badge.
			/// </summary>
			public const string Badge = "Badge";
			
			/// <summary>
			/// Looks up a localized string similar to Big Action Button.
			/// </summary>
			public const string BigActionButton = "BigActionButton";
			
			/// <summary>
			/// Looks up a localized string similar to Bluetooth.
			/// </summary>
			public const string Bluetooth = "Bluetooth";
			
			/// <summary>
			/// Looks up a localized string similar to Thickness (Points).
			/// </summary>
			public const string BorderThickness = "BorderThickness";
			
			/// <summary>
			/// Looks up a localized string similar to Button.
			/// </summary>
			public const string Button = "Button";
			
			/// <summary>
			/// Looks up a localized string similar to Buttons Color.
			/// </summary>
			public const string ButtonsColor = "ButtonsColor";
			
			/// <summary>
			/// Looks up a localized string similar to Cancel.
			/// </summary>
			public const string Cancel = "Cancel";
			
			/// <summary>
			/// Looks up a localized string similar to Content {0}.
			/// </summary>
			public const string Content = "Content";
			
			/// <summary>
			/// Looks up a localized string similar to Content List.
			/// </summary>
			public const string ContentList = "ContentList";
			
			/// <summary>
			/// Looks up a localized string similar to Corner Rounding (Points).
			/// </summary>
			public const string CornerRounding = "CornerRounding";
			
			/// <summary>
			/// Looks up a localized string similar to Date Picker.
			/// </summary>
			public const string DatePicker = "DatePicker";
			
			/// <summary>
			/// Looks up a localized string similar to Date / Time.
			/// </summary>
			public const string DateSlashTime = "DateSlashTime";
			
			/// <summary>
			/// Looks up a localized string similar to Display Current Date.
			/// </summary>
			public const string DisplayCurrentDate = "DisplayCurrentDate";
			
			/// <summary>
			/// Looks up a localized string similar to Email.
			/// </summary>
			public const string Email = "Email";
			
			/// <summary>
			/// Looks up a localized string similar to Fill.
			/// </summary>
			public const string Fill = "Fill";
			
			/// <summary>
			/// Looks up a localized string similar to First.
			/// </summary>
			public const string First = "First";
			
			/// <summary>
			/// Looks up a localized string similar to First Line Of the Message.
			/// </summary>
			public const string FirstLineOfTheMessage = "FirstLineOfTheMessage";
			
			/// <summary>
			/// Looks up a localized string similar to Font.
			/// </summary>
			public const string Font = "Font";
			
			/// <summary>
			/// Looks up a localized string similar to Font Family.
			/// </summary>
			public const string FontFamily = "FontFamily";
			
			/// <summary>
			/// Looks up a localized string similar to Font Size (Points).
			/// </summary>
			public const string FontSize = "FontSize";
			
			/// <summary>
			/// Looks up a localized string similar to Font Style.
			/// </summary>
			public const string FontStyle = "FontStyle";
			
			/// <summary>
			/// Looks up a localized string similar to Foreground.
			/// </summary>
			public const string Foreground = "Foreground";
			
			/// <summary>
			/// Looks up a localized string similar to Formatting.
			/// </summary>
			public const string Formatting = "Formatting";
			
			/// <summary>
			/// Looks up a localized string similar to From.
			/// </summary>
			public const string From = "From";
			
			/// <summary>
			/// Looks up a localized string similar to Gears.
			/// </summary>
			public const string Gears = "Gears";
			
			/// <summary>
			/// Looks up a localized string similar to Gradient.
			/// </summary>
			public const string Gradient = "Gradient";
			
			/// <summary>
			/// Looks up a localized string similar to &gt;.
			/// </summary>
			public const string GreaterThan = "GreaterThan";
			
			/// <summary>
			/// Looks up a localized string similar to Header.
			/// </summary>
			public const string Header = "Header";
			
			/// <summary>
			/// Looks up a localized string similar to Header.
			/// </summary>
			public const string HeaderDefaultText = "HeaderDefaultText";
			
			/// <summary>
			/// Looks up a localized string similar to Icon Button.
			/// </summary>
			public const string IconButton = "IconButton";
			
			/// <summary>
			/// Looks up a localized string similar to Icon Content Type.
			/// </summary>
			public const string IconContentType = "IconContentType";
			
			/// <summary>
			/// Looks up a localized string similar to Icon Fill.
			/// </summary>
			public const string IconFill = "IconFill";
			
			/// <summary>
			/// Looks up a localized string similar to Indigo Studio.
			/// </summary>
			public const string IndigoStudio = "IndigoStudio";
			
			/// <summary>
			/// Looks up a localized string similar to Infragistics.
			/// </summary>
			public const string Infragistics = "Infragistics";
			
			/// <summary>
			/// Looks up a localized string similar to Item 1.
			/// </summary>
			public const string Item1 = "Item1";
			
			/// <summary>
			/// Looks up a localized string similar to Item 2.
			/// </summary>
			public const string Item2 = "Item2";
			
			/// <summary>
			/// Looks up a localized string similar to Item 3.
			/// </summary>
			public const string Item3 = "Item3";
			
			/// <summary>
			/// Looks up a localized string similar to Item Control Name.
			/// </summary>
			public const string ItemControlName = "ItemControlName";
			
			/// <summary>
			/// Looks up a localized string similar to Items Mode.
			/// </summary>
			public const string ItemsMode = "ItemsMode";
			
			/// <summary>
			/// Looks up a localized string similar to Label.
			/// </summary>
			public const string Label = "Label";
			
			/// <summary>
			/// Looks up a localized string similar to Label.
			/// </summary>
			public const string LabelDefaultText = "LabelDefaultText";
			
			/// <summary>
			/// Looks up a localized string similar to Left Track Background.
			/// </summary>
			public const string LeftTrackBackground = "LeftTrackBackground";
			
			/// <summary>
			/// Looks up a localized string similar to Link.
			/// </summary>
			public const string Link = "Link";
			
			/// <summary>
			/// Looks up a localized string similar to Link.
			/// </summary>
			public const string LinkDefaultText = "LinkDefaultText";
			
			/// <summary>
			/// Looks up a localized string similar to List.
			/// </summary>
			public const string List = "List";
			
			/// <summary>
			/// Looks up a localized string similar to Modal Menu.
			/// </summary>
			public const string ModalMenu = "ModalMenu";
			
			/// <summary>
			/// Looks up a localized string similar to Most Recent.
			/// </summary>
			public const string MostRecent = "MostRecent";
			
			/// <summary>
			/// Looks up a localized string similar to Most Reviewed.
			/// </summary>
			public const string MostReviewed = "MostReviewed";
			
			/// <summary>
			/// Looks up a localized string similar to Navigation Button.
			/// </summary>
			public const string NavigationButton = "NavigationButton";
			
			/// <summary>
			/// Looks up a localized string similar to Off.
			/// </summary>
			public const string Off = "Off";
			
			/// <summary>
			/// Looks up a localized string similar to Off.
			/// </summary>
			public const string SetOff = "SetOff";
			
			/// <summary>
			/// Looks up a localized string similar to On.
			/// </summary>
			public const string SetOn = "SetOn";
			
			/// <summary>
			/// Looks up a localized string similar to Off Foreground.
			/// </summary>
			public const string OffForeground = "OffForeground";
			
			/// <summary>
			/// Looks up a localized string similar to On.
			/// </summary>
			public const string On = "On";
			
			/// <summary>
			/// Looks up a localized string similar to On Background.
			/// </summary>
			public const string OnBackground = "OnBackground";
			
			/// <summary>
			/// Looks up a localized string similar to On Foreground.
			/// </summary>
			public const string OnForeground = "OnForeground";
			
			/// <summary>
			/// Looks up a localized string similar to Page {0}.
			/// </summary>
			public const string Page = "Page";
			
			/// <summary>
			/// Looks up a localized string similar to Page Control.
			/// </summary>
			public const string PageControl = "PageControl";
			
			/// <summary>
			/// Looks up a localized string similar to Page Control.
			/// </summary>
			public const string PageControlContent = "PageControlContent";
			
			/// <summary>
			/// Looks up a localized string similar to Password Field.
			/// </summary>
			public const string PasswordField = "PasswordField";
			
			/// <summary>
			/// Looks up a localized string similar to Picker.
			/// </summary>
			public const string Picker = "Picker";
			
			/// <summary>
			/// Looks up a localized string similar to Popover.
			/// </summary>
			public const string Popover = "Popover";
			
			/// <summary>
			/// Looks up a localized string similar to Progress View.
			/// </summary>
			public const string ProgressView = "ProgressView";
			
			/// <summary>
			/// Looks up a localized string similar to Right Track Background.
			/// </summary>
			public const string RightTrackBackground = "RightTrackBackground";
			
			/// <summary>
			/// Looks up a localized string similar to Rounded Button.
			/// </summary>
			public const string RoundedButton = "RoundedButton";
			
			/// <summary>
			/// Looks up a localized string similar to Scope Bar.
			/// </summary>
			public const string ScopeBar = "ScopeBar";
			
			/// <summary>
			/// Looks up a localized string similar to Search Bar.
			/// </summary>
			public const string SearchBar = "SearchBar";
			
			/// <summary>
			/// Looks up a localized string similar to Search Bar.
			/// </summary>
			public const string SearchBarWatermarkDefaultText = "SearchBarWatermarkDefaultText";
			
			/// <summary>
			/// Looks up a localized string similar to Second.
			/// </summary>
			public const string Second = "Second";
			
			/// <summary>
			/// Looks up a localized string similar to Segmented Control.
			/// </summary>
			public const string SegmentedControl = "SegmentedControl";
			
			/// <summary>
			/// Looks up a localized string similar to Segmented Tabs.
			/// </summary>
			public const string SegmentedTabs = "SegmentedTabs";
			
			/// <summary>
			/// Looks up a localized string similar to Segmented Tabs Content.
			/// </summary>
			public const string SegmentedTabsContent = "SegmentedTabsContent";
			
			/// <summary>
			/// Looks up a localized string similar to Segmented Toggle.
			/// </summary>
			public const string SegmentedToggle = "SegmentedToggle";
			
			/// <summary>
			/// Looks up a localized string similar to Selected Background.
			/// </summary>
			public const string SelectedBackground = "SelectedBackground";
			
			/// <summary>
			/// Looks up a localized string similar to Selected Foreground.
			/// </summary>
			public const string SelectedForeground = "SelectedForeground";
			
			/// <summary>
			/// Looks up a localized string similar to Selected Icon Fill.
			/// </summary>
			public const string SelectedIconFill = "SelectedIconFill";
			
			/// <summary>
			/// Looks up a localized string similar to Bottom.
			/// </summary>
			public const string SetPopoverArrowPlacementBottom = "SetPopoverArrowPlacementBottom";
			
			/// <summary>
			/// Looks up a localized string similar to Top.
			/// </summary>
			public const string SetPopoverArrowPlacementTop = "SetPopoverArrowPlacementTop";
			
			/// <summary>
			/// Looks up a localized string similar to Setting.
			/// </summary>
			public const string Setting = "Setting";
			
			/// <summary>
			/// Looks up a localized string similar to Settings.
			/// </summary>
			public const string Settings = "Settings";
			
			/// <summary>
			/// Looks up a localized string similar to Settings List.
			/// </summary>
			public const string SettingsList = "SettingsList";
			
			/// <summary>
			/// Looks up a localized string similar to Show Picker.
			/// </summary>
			public const string ShowPicker = "ShowPicker";
			
			/// <summary>
			/// Looks up a localized string similar to Slider.
			/// </summary>
			public const string Slider = "Slider";
			
			/// <summary>
			/// Looks up a localized string similar to Stepper.
			/// </summary>
			public const string Stepper = "Stepper";
			
			/// <summary>
			/// Looks up a localized string similar to Step Value.
			/// </summary>
			public const string StepValue = "StepValue";
			
			/// <summary>
			/// Looks up a localized string similar to Strip.
			/// </summary>
			public const string StripBackground = "StripBackground";
			
			/// <summary>
			/// Looks up a localized string similar to Strip Height.
			/// </summary>
			public const string StripHeight = "StripHeight";
			
			/// <summary>
			/// Looks up a localized string similar to Subject.
			/// </summary>
			public const string Subject = "Subject";
			
			/// <summary>
			/// Looks up a localized string similar to Subject Line Of the Message.
			/// </summary>
			public const string SubjectLineOfTheMessage = "SubjectLineOfTheMessage";
			
			/// <summary>
			/// Looks up a localized string similar to System Button.
			/// </summary>
			public const string SystemButton = "SystemButton";
			
			/// <summary>
			/// Looks up a localized string similar to Text.
			/// </summary>
			public const string Text = "Text";
			
			/// <summary>
			/// Looks up a localized string similar to Text Alignment.
			/// </summary>
			public const string TextAlignment = "TextAlignment";
			
			/// <summary>
			/// Looks up a localized string similar to Text Area.
			/// </summary>
			public const string TextArea = "TextArea";
			
			/// <summary>
			/// Looks up a localized string similar to Text Content Type.
			/// </summary>
			public const string TextContentType = "TextContentType";
			
			/// <summary>
			/// Looks up a localized string similar to Text.
			/// </summary>
			public const string TextDefaultText = "TextDefaultText";
			
			/// <summary>
			/// Looks up a localized string similar to Text Field.
			/// </summary>
			public const string TextField = "TextField";
			
			/// <summary>
			/// Looks up a localized string similar to Thumb Background.
			/// </summary>
			public const string ThumbBackground = "ThumbBackground";
			
			/// <summary>
			/// Looks up a localized string similar to Title.
			/// </summary>
			public const string Title = "Title";
			
			/// <summary>
			/// Looks up a localized string similar to Title.
			/// </summary>
			public const string TitleDefaultText = "TitleDefaultText";
			
			/// <summary>
			/// Looks up a localized string similar to To.
			/// </summary>
			public const string To = "To";
			
			/// <summary>
			/// Looks up a localized string similar to Toolbar.
			/// </summary>
			public const string Toolbar = "Toolbar";
			
			/// <summary>
			/// Looks up a localized string similar to Track Color.
			/// </summary>
			public const string TrackColor = "TrackColor";
			
			/// <summary>
			/// Looks up a localized string similar to Tuesday.
			/// </summary>
			public const string Tuesday = "Tuesday";
			
			/// <summary>
			/// Looks up a localized string similar to Type.
			/// </summary>
			public const string Type = "Type";
			
			/// <summary>
			/// Looks up a localized string similar to Wi-Fi.
			/// </summary>
			public const string WiFi = "WiFi";
			
			/// <summary>
			/// Looks up a localized string similar to Wireless.
			/// </summary>
			public const string Wireless = "Wireless";
		}	
        /// <summary>
        /// An object instance to use for locking.
        /// </summary>
        public static object InternalSyncObject
        {
            // Lazily creates the lock object. Every caller, on any thread, must get back the same
            // instance, or Monitor.Enter in ResourceManager would lock different objects.
            get
            {
                // Fast path. Once the object exists, no interlocked operation is paid again.
                if (object.ReferenceEquals(_internalSyncObject, null))
                {
                    // Several threads can reach this line together. CompareExchange stores the new
                    // object only if the field is still null, so exactly one candidate wins. The
                    // others' objects are dropped without ever being used as a lock.
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                // Returns the field, not the object created above. A thread that lost the race
                // must still hand back the winner's instance.
                return _internalSyncObject;
            }
        }

        /// <summary>
        /// Hidden from default member lists in editors that honour EditorBrowsableAttribute. It is
        /// still public and callable.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            // Double-checked lazy creation. One manager serves the whole process and is never
            // replaced once set.
            get
            {
                // Unlocked check. After the first successful creation, every later call returns
                // without taking the lock.
                if (object.ReferenceEquals(_resourceManager, null))
                {
                    // Enter with try/finally behaves like a lock statement. If the manager
                    // constructor throws, the lock is still released and the field stays null, so
                    // the next call tries again.
                    global::System.Threading.Monitor.Enter(SR.InternalSyncObject);
                    try
                    {
                        // Second check under the lock. Another thread may have created the manager
                        // while this one waited. Without this check a second manager would be
                        // built and would overwrite the first.
                        if (object.ReferenceEquals(_resourceManager, null))
                        {
                            // The base name must match the manifest name of the embedded resources
                            // in this assembly. If the namespace or the resource file is renamed
                            // without updating this string, construction still succeeds. The first
                            // GetString then throws MissingManifestResourceException. Exchange
                            // writes the reference atomically, so the unlocked readers at the fast
                            // path see either null or a fully built manager.
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("Infragistics.Prototypes.IOS.Model.SR", typeof(SR).Assembly));
                        }
                    }
                    finally
                    {
                        global::System.Threading.Monitor.Exit(SR.InternalSyncObject);
                    }
                }
                // Reads the static field directly. On the fast path this happens without the lock.
                return SR._resourceManager;
            }
        }

        /// <summary>
        /// Overrides the culture for every lookup made through this class. Null means the current
        /// UI culture of the calling thread.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            // Returns null until a culture has been assigned. It does not report the thread
            // culture actually being used.
            get
            {
                return _resourceCulture;
            }
            // The field is static and read on every lookup, so a new value affects all later
            // lookups on all threads at once. It is not per thread. Assigning null goes back to
            // the thread's current UI culture.
            set
            {
                // No lock is taken. Assign before other threads start resolving strings if they
                // must all see the same culture.
                _resourceCulture = value;
            }
        }
		
		
		/// <summary>
		/// Looks up a localized string similar to 9:03 AM.
		/// </summary>
		public static string _903AM
		{
			// Each getter hits the resource manager on every call; nothing is cached here. Callers
			// that read a value once keep the text of the culture active at that moment.
			get
			{
				// The key has no leading underscore. The underscore on the property and constant
				// exists only because a C# identifier cannot start with a digit. The literal must
				// stay "903AM" to match the resource entry.
				return ResourceManager.GetString("903AM", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Action Button.
		/// </summary>
		public static string ActionButton
		{
			get
			{
				// The key literal must match both the resource entry and the ResourceNames
				// constant of the same name. GetString returns null when the key exists in neither
				// the requested culture nor its fallbacks. Passing the culture on each call lets a
				// change to Culture take effect without recreating the manager.
				return ResourceManager.GetString("ActionButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Action Sheet Button.
		/// </summary>
		public static string ActionSheetButton
		{
			get
			{
				return ResourceManager.GetString("ActionSheetButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Activity Indicator.
		/// </summary>
		public static string ActivityIndicator
		{
			get
			{
				return ResourceManager.GetString("ActivityIndicator", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to A Different Subject Line.
		/// </summary>
		public static string ADifferentSubjectLine
		{
			get
			{
				return ResourceManager.GetString("ADifferentSubjectLine", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Advanced Settings.
		/// </summary>
		public static string AdvancedSettings
		{
			get
			{
				return ResourceManager.GetString("AdvancedSettings", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Airplane.
		/// </summary>
		public static string Airplane
		{
			get
			{
				return ResourceManager.GetString("Airplane", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Airplane Mode.
		/// </summary>
		public static string AirplaneMode
		{
			get
			{
				return ResourceManager.GetString("AirplaneMode", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to All.
		/// </summary>
		public static string All
		{
			get
			{
				return ResourceManager.GetString("All", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Arrow Placement.
		/// </summary>
		public static string ArrowPlacement
		{
			get
			{
				return ResourceManager.GetString("ArrowPlacement", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Arrow Position (%).
		/// </summary>
		public static string ArrowPosition
		{
			get
			{
				// The unit "(%)" is part of the localized text itself. Translations carry their
				// own unit marker, and nothing appends it in code.
				return ResourceManager.GetString("ArrowPosition", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Badge.
		/// </summary>
		public static string Badge
		{
			get
			{
				return ResourceManager.GetString("Badge", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Big Action Button.
		/// </summary>
		public static string BigActionButton
		{
			get
			{
				return ResourceManager.GetString("BigActionButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Bluetooth.
		/// </summary>
		public static string Bluetooth
		{
			get
			{
				return ResourceManager.GetString("Bluetooth", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Thickness (Points).
		/// </summary>
		public static string BorderThickness
		{
			get
			{
				// The key name and its English text differ: BorderThickness resolves to "Thickness
				// (Points)". Search by key, not by displayed text, when tracing where the label
				// comes from.
				return ResourceManager.GetString("BorderThickness", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Button.
		/// </summary>
		public static string Button
		{
			get
			{
				return ResourceManager.GetString("Button", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Buttons Color.
		/// </summary>
		public static string ButtonsColor
		{
			get
			{
				return ResourceManager.GetString("ButtonsColor", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Cancel.
		/// </summary>
		public static string Cancel
		{
			get
			{
				return ResourceManager.GetString("Cancel", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Content {0}.
		/// </summary>
		public static string Content(object arg0)
		{
			// Takes the "Content {0}" template and fills its single placeholder. The same culture
			// serves both the lookup and the IFormatProvider, and null means the current culture
			// for each. Example: with the English text, arg0 = 2 gives "Content 2". A null arg0 is
			// formatted as an empty string, giving "Content ". If the entry is missing, the null
			// template makes string.Format throw ArgumentNullException. A translation that adds
			// {1} makes it throw FormatException, because only one argument is passed.
			return string.Format(_resourceCulture, ResourceManager.GetString("Content", _resourceCulture), arg0);
		}
		
		/// <summary>
		/// Looks up a localized string similar to Content List.
		/// </summary>
		public static string ContentList
		{
			get
			{
				return ResourceManager.GetString("ContentList", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Corner Rounding (Points).
		/// </summary>
		public static string CornerRounding
		{
			get
			{
				return ResourceManager.GetString("CornerRounding", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Date Picker.
		/// </summary>
		public static string DatePicker
		{
			get
			{
				return ResourceManager.GetString("DatePicker", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Date / Time.
		/// </summary>
		public static string DateSlashTime
		{
			get
			{
				return ResourceManager.GetString("DateSlashTime", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Display Current Date.
		/// </summary>
		public static string DisplayCurrentDate
		{
			get
			{
				return ResourceManager.GetString("DisplayCurrentDate", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Email.
		/// </summary>
		public static string Email
		{
			get
			{
				return ResourceManager.GetString("Email", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Fill.
		/// </summary>
		public static string Fill
		{
			get
			{
				return ResourceManager.GetString("Fill", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to First.
		/// </summary>
		public static string First
		{
			get
			{
				return ResourceManager.GetString("First", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to First Line Of the Message.
		/// </summary>
		public static string FirstLineOfTheMessage
		{
			get
			{
				return ResourceManager.GetString("FirstLineOfTheMessage", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Font.
		/// </summary>
		public static string Font
		{
			get
			{
				return ResourceManager.GetString("Font", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Font Family.
		/// </summary>
		public static string FontFamily
		{
			get
			{
				return ResourceManager.GetString("FontFamily", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Font Size (Points).
		/// </summary>
		public static string FontSize
		{
			get
			{
				return ResourceManager.GetString("FontSize", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Font Style.
		/// </summary>
		public static string FontStyle
		{
			get
			{
				return ResourceManager.GetString("FontStyle", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Foreground.
		/// </summary>
		public static string Foreground
		{
			get
			{
				return ResourceManager.GetString("Foreground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Formatting.
		/// </summary>
		public static string Formatting
		{
			get
			{
				return ResourceManager.GetString("Formatting", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to From.
		/// </summary>
		public static string From
		{
			get
			{
				return ResourceManager.GetString("From", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Gears.
		/// </summary>
		public static string Gears
		{
			get
			{
				return ResourceManager.GetString("Gears", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Gradient.
		/// </summary>
		public static string Gradient
		{
			get
			{
				return ResourceManager.GetString("Gradient", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to &gt;.
		/// </summary>
		public static string GreaterThan
		{
			get
			{
				// The doc comment shows &gt; only because of XML escaping; the English value is
				// the single ">" character. It is kept as a resource so each locale can supply its
				// own glyph.
				return ResourceManager.GetString("GreaterThan", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Header.
		/// </summary>
		public static string Header
		{
			get
			{
				return ResourceManager.GetString("Header", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Header.
		/// </summary>
		public static string HeaderDefaultText
		{
			get
			{
				// Same English text as Header, but a separate key. Each can be translated on its
				// own, so callers must not swap one for the other.
				return ResourceManager.GetString("HeaderDefaultText", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Icon Button.
		/// </summary>
		public static string IconButton
		{
			get
			{
				return ResourceManager.GetString("IconButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Icon Content Type.
		/// </summary>
		public static string IconContentType
		{
			get
			{
				return ResourceManager.GetString("IconContentType", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Icon Fill.
		/// </summary>
		public static string IconFill
		{
			get
			{
				return ResourceManager.GetString("IconFill", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Indigo Studio.
		/// </summary>
		public static string IndigoStudio
		{
			get
			{
				return ResourceManager.GetString("IndigoStudio", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Infragistics.
		/// </summary>
		public static string Infragistics
		{
			get
			{
				return ResourceManager.GetString("Infragistics", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Item 1.
		/// </summary>
		public static string Item1
		{
			get
			{
				return ResourceManager.GetString("Item1", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Item 2.
		/// </summary>
		public static string Item2
		{
			get
			{
				return ResourceManager.GetString("Item2", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Item 3.
		/// </summary>
		public static string Item3
		{
			get
			{
				return ResourceManager.GetString("Item3", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Item Control Name.
		/// </summary>
		public static string ItemControlName
		{
			get
			{
				return ResourceManager.GetString("ItemControlName", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Items Mode.
		/// </summary>
		public static string ItemsMode
		{
			get
			{
				return ResourceManager.GetString("ItemsMode", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Label.
		/// </summary>
		public static string Label
		{
			get
			{
				return ResourceManager.GetString("Label", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Label.
		/// </summary>
		public static string LabelDefaultText
		{
			get
			{
				// Separate from the Label key even though the English text matches. The two may
				// diverge in other languages.
				return ResourceManager.GetString("LabelDefaultText", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Left Track Background.
		/// </summary>
		public static string LeftTrackBackground
		{
			get
			{
				return ResourceManager.GetString("LeftTrackBackground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Link.
		/// </summary>
		public static string Link
		{
			get
			{
				return ResourceManager.GetString("Link", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Link.
		/// </summary>
		public static string LinkDefaultText
		{
			get
			{
				// Separate from the Link key even though the English text matches. The two may
				// diverge in other languages.
				return ResourceManager.GetString("LinkDefaultText", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to List.
		/// </summary>
		public static string List
		{
			get
			{
				return ResourceManager.GetString("List", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Modal Menu.
		/// </summary>
		public static string ModalMenu
		{
			get
			{
				return ResourceManager.GetString("ModalMenu", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Most Recent.
		/// </summary>
		public static string MostRecent
		{
			get
			{
				return ResourceManager.GetString("MostRecent", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Most Reviewed.
		/// </summary>
		public static string MostReviewed
		{
			get
			{
				return ResourceManager.GetString("MostReviewed", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Navigation Button.
		/// </summary>
		public static string NavigationButton
		{
			get
			{
				return ResourceManager.GetString("NavigationButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Off.
		/// </summary>
		public static string Off
		{
			get
			{
				return ResourceManager.GetString("Off", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Off.
		/// </summary>
		public static string SetOff
		{
			get
			{
				// Same English text as Off, but a distinct entry. Changing one in the resource
				// file does not change the other.
				return ResourceManager.GetString("SetOff", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to On.
		/// </summary>
		public static string SetOn
		{
			get
			{
				// Same English text as On, but a distinct entry. Changing one in the resource file
				// does not change the other.
				return ResourceManager.GetString("SetOn", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Off Foreground.
		/// </summary>
		public static string OffForeground
		{
			get
			{
				return ResourceManager.GetString("OffForeground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to On.
		/// </summary>
		public static string On
		{
			get
			{
				return ResourceManager.GetString("On", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to On Background.
		/// </summary>
		public static string OnBackground
		{
			get
			{
				return ResourceManager.GetString("OnBackground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to On Foreground.
		/// </summary>
		public static string OnForeground
		{
			get
			{
				return ResourceManager.GetString("OnForeground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Page {0}.
		/// </summary>
		public static string Page(object arg0)
		{
			// Same pattern as Content. The "Page {0}" template gets one argument, formatted with
			// the resource culture or, when that is null, the current culture. Example: arg0 = 3
			// gives "Page 3". A missing entry throws ArgumentNullException. A template with more
			// than one placeholder throws FormatException.
			return string.Format(_resourceCulture, ResourceManager.GetString("Page", _resourceCulture), arg0);
		}
		
		/// <summary>
		/// Looks up a localized string similar to Page Control.
		/// </summary>
		public static string PageControl
		{
			get
			{
				return ResourceManager.GetString("PageControl", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Page Control.
		/// </summary>
		public static string PageControlContent
		{
			get
			{
				// Same English text as PageControl, kept under its own key so each can be
				// localized separately.
				return ResourceManager.GetString("PageControlContent", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Password Field.
		/// </summary>
		public static string PasswordField
		{
			get
			{
				return ResourceManager.GetString("PasswordField", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Picker.
		/// </summary>
		public static string Picker
		{
			get
			{
				return ResourceManager.GetString("Picker", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Popover.
		/// </summary>
		public static string Popover
		{
			get
			{
				return ResourceManager.GetString("Popover", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Progress View.
		/// </summary>
		public static string ProgressView
		{
			get
			{
				return ResourceManager.GetString("ProgressView", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Right Track Background.
		/// </summary>
		public static string RightTrackBackground
		{
			get
			{
				return ResourceManager.GetString("RightTrackBackground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Rounded Button.
		/// </summary>
		public static string RoundedButton
		{
			get
			{
				return ResourceManager.GetString("RoundedButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Scope Bar.
		/// </summary>
		public static string ScopeBar
		{
			get
			{
				return ResourceManager.GetString("ScopeBar", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Search Bar.
		/// </summary>
		public static string SearchBar
		{
			get
			{
				return ResourceManager.GetString("SearchBar", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Search Bar.
		/// </summary>
		public static string SearchBarWatermarkDefaultText
		{
			get
			{
				// Same English text as SearchBar, kept under its own key so each can be localized
				// separately.
				return ResourceManager.GetString("SearchBarWatermarkDefaultText", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Second.
		/// </summary>
		public static string Second
		{
			get
			{
				return ResourceManager.GetString("Second", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Segmented Control.
		/// </summary>
		public static string SegmentedControl
		{
			get
			{
				return ResourceManager.GetString("SegmentedControl", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Segmented Tabs.
		/// </summary>
		public static string SegmentedTabs
		{
			get
			{
				return ResourceManager.GetString("SegmentedTabs", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Segmented Tabs Content.
		/// </summary>
		public static string SegmentedTabsContent
		{
			get
			{
				return ResourceManager.GetString("SegmentedTabsContent", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Segmented Toggle.
		/// </summary>
		public static string SegmentedToggle
		{
			get
			{
				return ResourceManager.GetString("SegmentedToggle", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Selected Background.
		/// </summary>
		public static string SelectedBackground
		{
			get
			{
				return ResourceManager.GetString("SelectedBackground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Selected Foreground.
		/// </summary>
		public static string SelectedForeground
		{
			get
			{
				return ResourceManager.GetString("SelectedForeground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Selected Icon Fill.
		/// </summary>
		public static string SelectedIconFill
		{
			get
			{
				return ResourceManager.GetString("SelectedIconFill", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Bottom.
		/// </summary>
		public static string SetPopoverArrowPlacementBottom
		{
			get
			{
				return ResourceManager.GetString("SetPopoverArrowPlacementBottom", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Top.
		/// </summary>
		public static string SetPopoverArrowPlacementTop
		{
			get
			{
				return ResourceManager.GetString("SetPopoverArrowPlacementTop", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Setting.
		/// </summary>
		public static string Setting
		{
			get
			{
				return ResourceManager.GetString("Setting", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Settings.
		/// </summary>
		public static string Settings
		{
			get
			{
				return ResourceManager.GetString("Settings", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Settings List.
		/// </summary>
		public static string SettingsList
		{
			get
			{
				return ResourceManager.GetString("SettingsList", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Show Picker.
		/// </summary>
		public static string ShowPicker
		{
			get
			{
				return ResourceManager.GetString("ShowPicker", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Slider.
		/// </summary>
		public static string Slider
		{
			get
			{
				return ResourceManager.GetString("Slider", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Stepper.
		/// </summary>
		public static string Stepper
		{
			get
			{
				return ResourceManager.GetString("Stepper", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Step Value.
		/// </summary>
		public static string StepValue
		{
			get
			{
				return ResourceManager.GetString("StepValue", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Strip.
		/// </summary>
		public static string StripBackground
		{
			get
			{
				// The key says StripBackground but the English text is only "Strip". Renaming
				// either side breaks the link between this getter, the ResourceNames constant and
				// the resource entry.
				return ResourceManager.GetString("StripBackground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Strip Height.
		/// </summary>
		public static string StripHeight
		{
			get
			{
				return ResourceManager.GetString("StripHeight", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Subject.
		/// </summary>
		public static string Subject
		{
			get
			{
				return ResourceManager.GetString("Subject", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Subject Line Of the Message.
		/// </summary>
		public static string SubjectLineOfTheMessage
		{
			get
			{
				return ResourceManager.GetString("SubjectLineOfTheMessage", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to System Button.
		/// </summary>
		public static string SystemButton
		{
			get
			{
				return ResourceManager.GetString("SystemButton", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Text.
		/// </summary>
		public static string Text
		{
			get
			{
				return ResourceManager.GetString("Text", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Text Alignment.
		/// </summary>
		public static string TextAlignment
		{
			get
			{
				return ResourceManager.GetString("TextAlignment", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Text Area.
		/// </summary>
		public static string TextArea
		{
			get
			{
				return ResourceManager.GetString("TextArea", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Text Content Type.
		/// </summary>
		public static string TextContentType
		{
			get
			{
				return ResourceManager.GetString("TextContentType", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Text.
		/// </summary>
		public static string TextDefaultText
		{
			get
			{
				// Same English text as Text, kept under its own key so each can be localized
				// separately.
				return ResourceManager.GetString("TextDefaultText", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Text Field.
		/// </summary>
		public static string TextField
		{
			get
			{
				return ResourceManager.GetString("TextField", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Thumb Background.
		/// </summary>
		public static string ThumbBackground
		{
			get
			{
				return ResourceManager.GetString("ThumbBackground", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Title.
		/// </summary>
		public static string Title
		{
			get
			{
				return ResourceManager.GetString("Title", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Title.
		/// </summary>
		public static string TitleDefaultText
		{
			get
			{
				// Same English text as Title, kept under its own key so each can be localized
				// separately.
				return ResourceManager.GetString("TitleDefaultText", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to To.
		/// </summary>
		public static string To
		{
			get
			{
				return ResourceManager.GetString("To", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Toolbar.
		/// </summary>
		public static string Toolbar
		{
			get
			{
				return ResourceManager.GetString("Toolbar", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Track Color.
		/// </summary>
		public static string TrackColor
		{
			get
			{
				return ResourceManager.GetString("TrackColor", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Tuesday.
		/// </summary>
		public static string Tuesday
		{
			get
			{
				return ResourceManager.GetString("Tuesday", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Type.
		/// </summary>
		public static string Type
		{
			get
			{
				return ResourceManager.GetString("Type", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Wi-Fi.
		/// </summary>
		public static string WiFi
		{
			get
			{
				return ResourceManager.GetString("WiFi", _resourceCulture);
			}
		}
		
		/// <summary>
		/// Looks up a localized string similar to Wireless.
		/// </summary>
		public static string Wireless
		{
			get
			{
				return ResourceManager.GetString("Wireless", _resourceCulture);
			}
		}
	}
}
