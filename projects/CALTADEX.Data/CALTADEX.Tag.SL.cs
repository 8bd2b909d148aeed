/*
 * Declares a tag entity stored in Tags and its reference type.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[DataContract]
[DatabaseTable("Tags")]
public class Tag : Entity
{
}

[DataContract]
public class TagRef : EntityRef
{
}
