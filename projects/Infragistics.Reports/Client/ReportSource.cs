namespace Infragistics.Reports.Client
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Names the report definition that a processor works on.
    /// </summary>
    [DataContract]
    public class ReportSource
    {
        /// <summary>
        /// Gets or sets the address of the report definition (the report a server processes).
        /// </summary>
        [DataMember]
        public Uri DefinitionUri { get; set; }
    }
}
