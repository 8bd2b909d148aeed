/*
 * Describes one available release read from the version info, and orders releases by their version
 * number.
 */
using System;

namespace Infragistics.Prototypes.Updater
{
    public class UpdateItem : IComparable<UpdateItem>
    {
        public string Version { get; set; }
        public string ReleaseNotes { get; set; }
        public bool HideUpdateTitle { get; set; }
        public bool DisabledDownload { get; set; }
        public string PrimaryActionLine1Text { get; set; }
        public string PrimaryActionLine2Text { get; set; }
        public string PrimaryActionLink { get; set; }
        public string SecondaryActionText { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Both strings are parsed as System.Version, so "1.10" sorts after "1.9", which a plain
        /// string comparison would reverse. A malformed version string or a null other throws.
        /// </summary>
        public int CompareTo(UpdateItem other)
        {
            Version v1 = new Version(Version);
            Version v2 = new Version(other.Version);

            return v1.CompareTo(v2);
        }

        public override string ToString()
        {
            return " Version:" + this.Version + " Release Notes ";
        }
    }
}
