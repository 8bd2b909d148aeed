/*
 * Progress report for a staged operation, giving the stage name with current and total counts.
 */
using System;
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class Progress
    {
        [DataMember(Name = "stage")]
        public string Stage { get; set; }

        [DataMember(Name = "current")]
        public int Current { get; set; }

        [DataMember(Name = "total")]
        public int Total { get; set; }
    }
}
