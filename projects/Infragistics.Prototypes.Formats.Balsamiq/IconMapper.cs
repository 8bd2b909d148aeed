/*
 * Turns a Balsamiq icon descriptor of the form "name|size" into a model Icon with a catalog id and
 * bounds. A fixed table translates Balsamiq icon names into catalog names, and GetIconName accepts
 * a translation only when the icon catalog loaded in the constructor holds that name, otherwise it
 * answers "Unknown". GetBounds turns one of four size words into a square of 16, 24, 32 or 48
 * units at the given position. MapIcon combines the two results.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Icon = Infragistics.Prototypes.Model.Views.Controls.Icon;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
	/// <summary>
	/// Maps an IconItem definition string from Balsamiq or another format into
	/// an \Icon element from the prototype model.
	/// </summary>
	public class IconMapper
	{
		/// <summary>
		/// Keys are Balsamiq icon names and values are catalog names; several keys share one value,
		/// such as AlertIcon and Alert2Icon both giving "Warning". The collection initializer calls
		/// Add for each entry, so a repeated key would throw ArgumentException when the mapper is
		/// constructed. Lookups use the default ordinal, case-sensitive string comparison, and a
		/// value that is not in the catalog still falls back to "Unknown".
		/// </summary>
		private readonly Dictionary<string, string> _iconMapping = new Dictionary<string, string> {
			{"ThreeGIcon", "ThreeG"},
			{"GtIcon", "Greater Than"},
			{"AIMIcon", "AIM"},
			{"DocPDFIcon", "PDF"},
			{"AddCommentIcon", "Baloon"},
			{"AlarmClockIcon", "Clock"},
			{"Alert2Icon", "Warning"},
			{"AlertIcon", "Warning"},
			{"ArchiveIcon", "Downloads"},
			{"SimpleArrowIcon", "Right Arrow"},
			{"AsteriskIcon", "Asterisk"},
			{"BackSpaceIcon", "Backspace"},
			{"BaloonIcon", "Baloon"},
			{"BatteryIcon", "Battery"},
			{"BloggerIcon", "Blogger"},
			{"BoldIcon", "Bold"},
			{"BookIcon", "Book"},
			{"PoundIcon", "Pound"},
			{"BulletsIcon", "Bullets"},
			{"CalendarIcon", "Calendar"},
			{"CameraIcon", "Camera"},
			{"CellBarsIcon", "Cell Bars"},
			{"CellPhoneIcon", "Cell Phone"},
			{"ChartColumnIcon", "Bar"},
			{"ChartLineIcon", "Line Chart"},
			{"ChartPieIcon", "Pie Chart"},
			{"CheckMarkIcon", "Check"},
			{"CircleIcon", "Circle"},
			{"GtCircledIcon", "GtCircled"},
			{"CircledMinusIcon", "CircledMinus"},
			{"CircledPlusIcon", "CircledPlus"},
			{"CircledXIcon", "CircledX"},
			{"ClockIcon", "Clock"},
			{"HandClosedIcon", "Hand Open"},
			{"FolderClosed", "Folder"},
			{"CloudIcon", "Cloud"},
			{"ClubIcon", "Club"},
			{"ColumnsIcon", "Columns"},
			{"CommentsIcon", "Comments"},
			{"ContactIcon", "Person"},
			{"ContactsIcon", "People"},
			{"CopyIcon", "Copy"},
			{"CopyrightIcon", "Copyright"},
			{"CoverFlowIcon", "Coverflow"},
			{"CreativeCommonsIcon", "Creative Commons"},
			{"IBeamIcon", "IBeam"},
			{"CursorIcon", "Cursor"},
			{"CutIcon", "Cut"},
			{"DataBaseIcon", "Database"},
			{"DeliciousIcon", "Delicious"},
			{"DiggIcon", "Digg"},
			{"DollarIcon", "Dollar"},
			{"DotIcon", "Record"},
			{"DotHollowIcon", "Circle"},
			{"DoubleArrowIcon", "Double Arrow"},
			{"DownArrowIcon", "Down Arrow"},
			{"DownFillTriangleIcon", "Down Fill Triangle"},
			{"DownLeftArrowIcon", "Down Left Arrow"},
			{"DownRightArrowIcon", "Down Right Arrow"},
			{"DownTriangleIcon", "Down Triangle"},
			{"DownloadIcon", "Download"},
			{"EjectIcon", "Eject"},
			{"EllipsisIcon", "Ellipsis"},
			{"EmailIcon", "Mail"},
			{"SadFaceIcon", "Sad Smiley"},
			{"EmoticonIcon", "Happy Smiley"},
			{"DocEmptyIcon", "Text"},
			{"EmptyIcon", "Square"},
			{"EuroIcon", "Euro"},
			{"DocExcelIcon", "Excel"},
			{"ExclamationPointIcon", "Exclamation Point"},
			{"FullScreenExitIcon", "Full Screen Exit"},
			{"ExportIcon", "Exit"},
			{"EyeIcon", "Eye"},
			{"FacebookIcon", "Facebook"},
			{"FileIcon", "Text"},
			{"FilterIcon", "BlackFilter"},
			{"FlagIcon", "Flag"},
			{"FlickrIcon", "Flickr"},
			{"ForbiddenIcon", "Forbidden"},
			{"ForwardIcon", "Fast Forward"},
			{"FriendFeedIcon", "FriendFeed"},
			{"FullScreenIcon", "Full Screen"},
			{"GMailIcon", "Mail"},
			{"GearIcon", "Gears"},
			{"GeoLocation2Icon", "GeoLocation2"},
			{"GeoLocationIcon", "GeoLocation"},
			{"GoogleIcon", "Google"},
			{"GridIcon", "Grid"},
			{"HandPointIcon", "Hand Point"},
			{"HeartIcon", "Heart"},
			{"HelpIcon", "Help"},
			{"Help2Icon", "Help2"},
			{"HomeMobileIcon", "Home"},
			{"HomeIcon", "Home"},
			{"HLinesIcon", "Align Justified"},
			{"HourGlassIcon", "Hourglass"},
			{"ImageIcon", "Image"},
			{"ImportIcon", "Enter"},
			{"IndentIcon", "Indent"},
			{"InfoIcon", "Info"},
			{"Info2Icon", "Info2"},
			{"ItalicIcon", "Italic"},
			{"JewelIcon", "Diamond"},
			{"JumpBackIcon", "Back"},
			{"JumpOutIcon", "Go"},
			{"LeftArrowIcon", "Left Arrow"},
			{"LeftFillTriangleIcon", "Left Fill Triangle"},
			{"LeftTriangleIcon", "Left Triangle"},
			{"LightBulbIcon", "Light Bulb"},
			{"LightningIcon", "Lightning"},
			{"LineIcon", "Line"},
			{"LinkGlobeIcon", "Link Globe"},
			{"LinkIcon", "Link"},
			{"LinkedInIcon", "Linkedin"},
			{"ListIcon", "Align Justified"},
			{"LockIcon", "Lock"},
			{"MicIcon", "Mic"},
			{"DashIcon", "Dash"},
			{"MinusIcon", "Minus"},
			{"SquaredMinusIcon", "SquaredMinus"},
			{"MusicIcon", "Music"},
			{"AddPageIcon", "Add"},
			{"ForwardChapterIcon", "Next Track"},
			{"Number0Icon", "Zero"},
			{"Number1Icon", "One"},
			{"Number2Icon", "Two"},
			{"Number3Icon", "Three"},
			{"Number4Icon", "Four"},
			{"Number5Icon", "Five"},
			{"Number6Icon", "Six"},
			{"Number7Icon", "Seven"},
			{"Number8Icon", "Eight"},
			{"Number9Icon", "Nine"},
			{"NumberedListIcon", "Numeric Bullets"},
			{"FolderIcon", "Folder Open"},
			{"HandOpenIcon", "Hand Open"},
			{"LockOpenIcon", "Unlock"},
			{"OpenIDIcon", "OpenID"},
			{"OutdentIcon", "Outdent"},
			{"PagesIcon", "Pages"},
			{"PaperClipIcon", "Paper Clip"},
			{"PasteIcon", "Paste"},
			{"PauseIcon", "Pause"},
			{"PencilIcon", "Edit"},
			{"PhoneDialIcon", "Phone"},
			{"PhoneHangUpIcon", "Hangup"},
			{"PlusIcon", "Plus"},
			{"PlusBigIcon", "Plus"},
			{"SquaredPlusIcon", "SquaredPlus"},
			{"PopOutIcon", "Leave"},
			{"PortletEditIcon", ""},
			{"PortletHelpIcon", ""},
			{"PortletMaximizeIcon", ""},
			{"PowerIcon", "Power"},
			{"RewindChapterIcon", "Previous Track"},
			{"PrintIcon", "Print"},
			{"PushPinIcon", "Tack"},
			{"RSSIcon", "RSS Feed"},
			{"RecycleIcon", "Recycle"},
			{"RedditIcon", "Reddit"},
			{"RedoIcon", "Redo"},
			{"RegisteredIcon", "Registered"},
			{"ReloadIcon", "Reload"},
			{"ShuffleIcon", "Swap"},
			{"RepeatIcon", "Reload"},
			{"RewindIcon", "Rewind"},
			{"RightArrowIcon", "Right Arrow"},
			{"RightFillTriangleIcon", "Right Fill Triangle"},
			{"RightTriangleIcon", "Right Triangle"},
			{"SaveIcon", "Save"},
			{"ScreenIcon", "TV"},
			{"SearchIcon", "Search"},
			{"ShapesIcon", "Shapes"},
			{"ShareIcon", "Share"},
			{"ShiftIcon", "Up Arrow"},
			{"CartIcon", "Checkout"},
			{"SmallClockIcon", "Clock"},
			{"SkypeIcon", "Skype"},
			{"SlideShareIcon", "Slide Share"},
			{"SpadesIcon", "Spades"},
			{"SpinningIcon", "Spinning"},
			{"StarIcon", "Star"},
			{"StopIcon", "Square"},
			{"StrikeThroughIcon", "Strikethrough"},
			{"SuitcaseIcon", "Shopping Bag"},
			{"StumbleUponIcon", "StumbleUpon"},
			{"TableIcon", "Grid"},
			{"TagIcon", "Tag"},
			{"TapeIcon", "Tape"},
			{"TelephoneIcon", "Telephone"},
			{"TextAlignCenterIcon", "Align Center"},
			{"TextAlignLeftIcon", "Align Left"},
			{"TextAlignRightIcon", "Align Right"},
			{"ThumbnailsIcon", "Thumbnails"},
			{"ThumbsDownIcon", "Thumbs Down"},
			{"ThumbsUpIcon", "Thumbs Up"},
			{"TrademarkIcon", "Trademark"},
			{"TrashIcon", "Trash"},
			{"Trash2Icon", "Trash"},
			{"TruckIcon", "Shipping"},
			{"TwitterIcon", "Twitter"},
			{"UnderlineIcon", "Underline"},
			{"UndoIcon", "Undo"},
			{"UpArrowIcon", "Up Arrow"},
			{"UpFillTriangleIcon", "Up Fill Triangle"},
			{"UpLeftArrowIcon", "Up Left Arrow"},
			{"UpRightArrowIcon", "Up Right Arrow"},
			{"UpTriangleIcon", "Up Triangle"},
			{"UpDownFillTriangleIcon", "Up Down Fill Triangle"},
			{"UpdateIcon", "Circled Down Arrow"},
			{"UserIcon", "Person"},
			{"UsersIcon", "People"},
			{"VideoCameraIcon", "Video"},
			{"VolumeIcon", "Volume"},
			{"VLinesIcon", "VLines"},
			{"WirelessIcon", "Wireless"},
			{"DocWordIcon", "Word"},
			{"WorldIcon", "World"},
			{"WriteIcon", "Write"},
			{"XIcon", "Remove"},
			{"YIMIcon", "YIM"},
			{"YouTubeIcon", "YouTube"},
		};

		/// <summary>
		/// Catalog entries keyed by catalog name; only the key set is used here, to confirm that a
		/// translated name exists.
		/// </summary>
		private readonly IDictionary<string, IconCatalogEntry> _catalog;
	
		public IconMapper ()
		{
			// Obtained once per mapper, so each GetIconName call checks against this same
			// dictionary.
			_catalog = IconCatalog.GetDictionaryInstance ();
		}

		/// <summary>
		/// Resolves the catalog id first and then the bounds. For example, "CameraIcon|small" with
		/// left 10 and top 20 gives CatalogId "Camera" if the catalog has that name, and bounds
		/// (10, 20, 24, 24).
		/// </summary>
		public Icon MapIcon (string balsamiqIconData, int left, int top)
		{
			// A null descriptor throws NullReferenceException here; any parts after the second are
			// ignored.
			var iconProperties = balsamiqIconData.Split ('|');
			var balsamiqName = iconProperties[0];
			// A descriptor with no '|' has only one part, so this index throws
			// IndexOutOfRangeException.
			var size = iconProperties[1];

			var icon = new Icon
			{
				CatalogId = GetIconName (balsamiqName),
			};
			// An unknown size throws at this point, after the Icon is created, so no icon is
			// returned.
			icon.SetBounds (GetBounds (size, left, top));
			return icon;
		}

		/// <summary>
		/// The size match is case-sensitive: "Small" or an empty string reaches the default branch
		/// and throws.
		/// </summary>
		private Bounds GetBounds (string size, int intX, int intY)
		{
			switch (size)
			{
				case "xsmall":
					return Bounds.Create (intX, intY, 16, 16);
				case "small":
					return Bounds.Create (intX, intY, 24, 24);
				case "medium":
					return Bounds.Create (intX, intY, 32, 32);
				case "large":
					return Bounds.Create (intX, intY, 48, 48);
				default:
					throw new InvalidOperationException ("Unrecognized size " + size);
			}
		}

		/// <summary>
		/// A name is returned only if it passes both checks, the Balsamiq table and then the
		/// catalog; a Balsamiq name missing from the table and a translation missing from the
		/// catalog both give "Unknown".
		/// </summary>
		private string GetIconName (string balsamiqName)
		{
			if (_iconMapping.ContainsKey (balsamiqName))
			{
				var iconName = _iconMapping[balsamiqName];
				if (_catalog.ContainsKey (iconName))
					return iconName;
			}
			return "Unknown";
		}
	}
}
