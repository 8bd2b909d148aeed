/*
 * Upgrades a Page document from version 22 to 23 by editing the XML tree it is given. A first pass
 * visits every Icon element: it renames the CatalogId value through a fixed table, and drops Path
 * whenever a CatalogId is present. A second pass visits every Set element: it gives a Value
 * targeting Icon.CatalogId the same rename, and deletes any Set targeting Icon.Path. Both passes
 * use UpdateCatalogId, whose only shared state is a static read-only dictionary, so calls carry
 * nothing from one document to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Instances hold no fields. The three properties below only describe which document type and
    /// version step this migrator handles.
    /// </summary>
    public class Page22To23 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        /// <summary>
        /// The type name is the element namespace used in Migrate with "Page" appended; the
        /// namespace itself stops at the trailing slash.
        /// </summary>
        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "22"; } }
        public string TargetVersion { get { return "23"; } }
        /// <summary>
        /// The document is changed in place and the same instance is returned, so a caller that
        /// keeps a reference to source also sees the upgraded tree. A null source fails at the
        /// first Descendants call.
        /// </summary>
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            // Only elements in this namespace are matched. An Icon or Set with no namespace or
            // another namespace is skipped, while attributes are looked up by plain local name.
            XNamespace pageNS = "http://prototypes.infragistics.com/";

            // ToArray takes a snapshot before attributes are rewritten or removed.
            var icons = source.Descendants(pageNS + "Icon").ToArray();
            // Every Icon in the namespace is visited at any depth, whatever its parent.
            foreach (var icon in icons)
            {
                // An icon with no CatalogId is left entirely as it was, including any Path it has.
                var catalogId = icon.Attribute("CatalogId");
                // Path is dropped only when a CatalogId exists, so icons that carry only a Path
                // keep it.
                if (null != catalogId)
                {
                    // For example, "right arrow" becomes "Right Arrow", and an id not in the table
                    // such as "Custom" stays "Custom". Path is still removed in both cases.
                    UpdateCatalogId(catalogId);
                    // Renaming and removal touch different attributes, so swapping these two steps
                    // gives the same result.
                    var path = icon.Attribute("Path");
                    if (null != path)
                        path.Remove();
                }
            }
            
            // ToArray is needed here because matching Set elements are removed inside the loop.
            var setxs = source.Descendants(pageNS + "Set").ToArray();
            // Every Set in the namespace is visited whatever its parent. Sets naming other
            // properties pass through untouched.
            foreach(var setx in setxs)
            {
                // A Set without a Property attribute cannot be matched against either icon
                // property, so it is kept unchanged.
                var prop = setx.Attribute("Property");
                // The comparison is exact and case-sensitive, so a value such as "icon.catalogid"
                // matches neither branch.
                if (null != prop)
                {
                    // Animated CatalogId values get the same renaming as static icon attributes,
                    // so a keyframe never points at an id the static icon no longer uses.
                    if(prop.Value == "Icon.CatalogId")
                    {
                        // Only a Value attribute is renamed. A CatalogId Set that has no Value
                        // attribute stays as it is.
                        var value = setx.Attribute("Value");
                        if(null != value)
                        {
                            UpdateCatalogId(value);
                        }

                    }
                    else if (prop.Value == "Icon.Path")
                    {
                        // The whole Set element is deleted, whatever its Value. This also happens
                        // when the target icon kept its Path because it had no CatalogId.
                        setx.Remove();
                    }
                    
                }
            }


            // The returned object is the caller's own document, now holding the version 23
            // content.
            return source;
        }

        #endregion

        /// <summary>
        /// Keys are the lowercase catalog ids and values the new labels. The lookup is
        /// case-sensitive, so "geoLocation" matches only that exact casing and "GeoLocation" would
        /// pass through unchanged.
        /// </summary>
        static readonly Dictionary<string, string> _BalsamiqIconMapping = new Dictionary<string, string>
        {
            { "threeg", "ThreeG" },
            { "greater than", "Greater Than" },
            { "aim", "AIM" },
            { "pdf", "PDF" },
            { "baloon", "Baloon" },
            { "clock", "Clock" },
            { "warning", "Warning" },
            { "downloads", "Downloads" },
            { "right arrow", "Right Arrow" },
            { "asterisk", "Asterisk" },
            { "backspace", "Backspace" },
            { "battery", "Battery" },
            { "blogger", "Blogger" },
            { "bold", "Bold" },
            { "book", "Book" },
            { "pound", "Pound" },
            { "bullets", "Bullets" },
            { "calendar", "Calendar" },
            { "camera", "Camera" },
            { "cell bars", "Cell Bars" },
            { "cell phone", "Cell Phone" },
            { "bar", "Bar" },
            { "line chart", "Line Chart" },
            { "pie chart", "Pie Chart" },
            { "check", "Check" },
            { "circle", "Circle" },
            { "gtcircled", "GtCircled" },
            { "circledminus", "CircledMinus" },
            { "circledplus", "CircledPlus" },
            { "circledx", "CircledX" },
            { "folder", "Folder" },
            { "cloud", "Cloud" },
            { "club", "Club" },
            { "columns", "Columns" },
            { "comments", "Comments" },
            { "person", "Person" },
            { "people", "People" },
            { "copy", "Copy" },
            { "copyright", "Copyright" },
            { "coverflow", "Coverflow" },
            { "creative commons", "Creative Commons" },
            { "ibeam", "IBeam" },
            { "cursor", "Cursor" },
            { "cut", "Cut" },
            { "database", "Database" },
            { "delicious", "Delicious" },
            { "digg", "Digg" },
            { "dollar", "Dollar" },
            { "record", "Record" },
            { "double arrow", "Double Arrow" },
            { "down arrow", "Down Arrow" },
            { "down fill triangle", "Down Fill Triangle" },
            { "down left arrow", "Down Left Arrow" },
            { "down right arrow", "Down Right Arrow" },
            { "down triangle", "Down Triangle" },
            { "download", "Download" },
            { "eject", "Eject" },
            { "ellipsis", "Ellipsis" },
            { "mail", "Mail" },
            { "sad smiley", "Sad Smiley" },
            { "happy smiley", "Happy Smiley" },
            { "text", "Text" },
            { "square", "Square" },
            { "euro", "Euro" },
            { "excel", "Excel" },
            { "exclamation point", "Exclamation Point" },
            { "full screen exit", "Full Screen Exit" },
            { "exit", "Exit" },
            { "eye", "Eye" },
            { "facebook", "Facebook" },
            { "blackfilter", "BlackFilter" },
            { "flag", "Flag" },
            { "flickr", "Flickr" },
            { "forbidden", "Forbidden" },
            { "fast forward", "Fast Forward" },
            { "friendfeed", "FriendFeed" },
            { "full screen", "Full Screen" },
            { "gears", "Gears" },
            { "geolocation2", "GeoLocation2" },
            { "geoLocation", "GeoLocation" },
            { "google", "Google" },
            { "grid", "Grid" },
            { "hand point", "Hand Point" },
            { "heart", "Heart" },
            { "help", "Help" },
            { "help2", "Help2" },
            { "home", "Home" },
            { "align justified", "Align Justified" },
            { "hourglass", "Hourglass" },
            { "image", "Image" },
            { "enter", "Enter" },
            { "indent", "Indent" },
            { "info", "Info" },
            { "info2", "Info2" },
            { "italic", "Italic" },
            { "diamond", "Diamond" },
            { "back", "Back" },
            { "go", "Go" },
            { "left arrow", "Left Arrow" },
            { "left fill triangle", "Left Fill Triangle" },
            { "left triangle", "Left Triangle" },
            { "light bulb", "Light Bulb" },
            { "lightning", "Lightning" },
            { "line", "Line" },
            { "link globe", "Link Globe" },
            { "link", "Link" },
            { "linkedin", "Linkedin" },
            { "lock", "Lock" },
            { "mic", "Mic" },
            { "dash", "Dash" },
            { "minus", "Minus" },
            { "squaredminus", "SquaredMinus" },
            { "music", "Music" },
            { "add", "Add" },
            { "next track", "Next Track" },
            { "zero", "Zero" },
            { "one", "One" },
            { "two", "Two" },
            { "three", "Three" },
            { "four", "Four" },
            { "five", "Five" },
            { "six", "Six" },
            { "seven", "Seven" },
            { "eight", "Eight" },
            { "nine", "Nine" },
            { "numeric bullets", "Numeric Bullets" },
            { "folder open", "Folder Open" },
            { "hand open", "Hand Open" },
            { "unlock", "Unlock" },
            { "openid", "OpenID" },
            { "outdent", "Outdent" },
            { "pages", "Pages" },
            { "paper clip", "Paper Clip" },
            { "paste", "Paste" },
            { "pause", "Pause" },
            { "edit", "Edit" },
            { "phone", "Phone" },
            { "hangup", "Hangup" },
            { "plus", "Plus" },
            { "squaredplus", "SquaredPlus" },
            { "leave", "Leave" },
            { "power", "Power" },
            { "previous track", "Previous Track" },
            { "print", "Print" },
            { "tack", "Tack" },
            { "rss feed", "RSS Feed" },
            { "recycle", "Recycle" },
            { "reddit", "Reddit" },
            { "redo", "Redo" },
            { "registered", "Registered" },
            { "reload", "Reload" },
            { "swap", "Swap" },
            { "rewind", "Rewind" },
            { "right fill triangle", "Right Fill Triangle" },
            { "right triangle", "Right Triangle" },
            { "save", "Save" },
            { "tv", "TV" },
            { "search", "Search" },
            { "shapes", "Shapes" },
            { "share", "Share" },
            { "up arrow", "Up Arrow" },
            { "checkout", "Checkout" },
            { "skype", "Skype" },
            { "slide share", "Slide Share" },
            { "spades", "Spades" },
            { "spinning", "Spinning" },
            { "star", "Star" },
            { "strikethrough", "Strikethrough" },
            { "shopping bag", "Shopping Bag" },
            { "stumbleupon", "StumbleUpon" },
            { "tag", "Tag" },
            { "tape", "Tape" },
            { "telephone", "Telephone" },
            { "align center", "Align Center" },
            { "align left", "Align Left" },
            { "align right", "Align Right" },
            { "thumbnails", "Thumbnails" },
            { "thumbs down", "Thumbs Down" },
            { "thumbs up", "Thumbs Up" },
            { "trademark", "Trademark" },
            { "trash", "Trash" },
            { "shipping", "Shipping" },
            { "twitter", "Twitter" },
            { "underline", "Underline" },
            { "undo", "Undo" },
            { "up fill triangle", "Up Fill Triangle" },
            { "up left arrow", "Up Left Arrow" },
            { "up right arrow", "Up Right Arrow" },
            { "up triangle", "Up Triangle" },
            { "up down fill triangle", "Up Down Fill Triangle" },
            { "circled down arrow", "Circled Down Arrow" },
            { "video", "Video" },
            { "volume", "Volume" },
            { "vlines", "VLines" },
            { "wireless", "Wireless" },
            { "word", "Word" },
            { "write", "Write" },
            { "remove", "Remove" },
            { "yim", "YIM" },
            { "youtube", "YouTube" }
        };

        /// <summary>
        /// The mapping runs first and its result is then checked against three special values.
        /// Because no mapped label equals any of them, at most one rewrite applies. Values found in
        /// neither place are left as they are.
        /// </summary>
        static void UpdateCatalogId(XAttribute attribute)
        {
            // TryGetValue is read only when it reports a hit, so the null it leaves on a miss is
            // never assigned.
            string iconLabelAssociatedWithCatalogId;
            // Example: "pdf" becomes "PDF", and none of the three checks below match "PDF", so
            // that is the final value. "PDF" is not a key, so it is not remapped. Every mapped
            // label starts with a capital letter and no key does, so running the method twice
            // changes nothing further.
            if (_BalsamiqIconMapping.TryGetValue(attribute.Value, out iconLabelAssociatedWithCatalogId))
                attribute.Value = iconLabelAssociatedWithCatalogId;

            // "refresh" is not a mapping key; like the two below it is renamed here, from the
            // lowercase form that catalog ids are stored in.
            if (attribute.Value == "refresh")
            {
                // Example: "refresh" becomes "Refresh2". "Refresh" with a capital R matches
                // nothing in this method and is kept.
                attribute.Value = "Refresh2";
                // Returning early skips the remaining checks, which could not match the new value
                // anyway.
                return;
            }

            // "unknown" is not a dictionary key, so it reaches this check unchanged from the
            // caller.
            if (attribute.Value == "unknown")
            {
                // An attribute that already reads "Unknown" skips this branch, so repeated
                // migration leaves it alone.
                attribute.Value = "Unknown";
                return;
            }

            // This is the last check. A value that matched neither the table nor any of the three
            // cases falls through unchanged.
            if (attribute.Value == "placeholder")
            {
                // Example: "placeholder" becomes "Placeholder", and the method returns with no
                // further rewrite.
                attribute.Value = "Placeholder";
                return;
            }

        }


    }
}
