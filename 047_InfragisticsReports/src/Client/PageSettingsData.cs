namespace Infragistics.Reports.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The page size, margins (in twips) and orientation that the viewer asks the engine to paginate with.
    /// </summary>
    [DataContract]
    public class PageSettingsData
    {
        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public double LeftMargin { get; set; }

        [DataMember]
        public double TopMargin { get; set; }

        [DataMember]
        public double RightMargin { get; set; }

        [DataMember]
        public double BottomMargin { get; set; }

        [DataMember]
        public bool IsLandscape { get; set; }

        [DataMember]
        public bool IsMirrored { get; set; }
    }
}
