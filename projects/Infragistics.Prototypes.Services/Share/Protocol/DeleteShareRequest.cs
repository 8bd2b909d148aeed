/*
 * Request naming the share to delete by its share key.
 */
using System.Runtime.Serialization;

namespace Infragistics.Prototypes.Services.Share.Protocol
{
    [DataContract]
    public class DeleteShareRequest
    {
        [DataMember(Name = "shareKey")]
        public string ShareKey { get; set; } 
    }
}
