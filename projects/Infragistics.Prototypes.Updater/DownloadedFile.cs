/*
 * Holds one update file's name, relative folder, checksum, local path and download status.
 */
namespace Infragistics.Prototypes.Updater
{
    public class DownloadedFile
    {
        /// <summary>
        /// The two parts are joined without a separator, so RelativeFolder must end with one. For
        /// example, "bin/" and "a.dll" give "bin/a.dll". A null folder gives the name alone.
        /// </summary>
        public string RelativePath
        {
            get { return RelativeFolder + Name; }
        }

        public string Name { get; set; }
        public string RelativeFolder { get; set; }
        public string Checksum { get; set; }
        public string FinalPath { get; set; }
        public UpdateDownloadStatus Status { get; set; }
    }
}
