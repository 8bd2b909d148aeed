/*
 * Declares a user entity stored in Users, adding a Password field that CopyFrom carries over after
 * the base fields.
 */
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[DataContract]
[DatabaseTable("Users")]
public class User : HierarchicalEntity
{
	[DataMember]
	[DatabaseField(100)]
	public string Password;

	public override void CopyFrom(DataObj Source)
	{
		base.CopyFrom(Source);
		User Other = (User)Source;
		Password = Other.Password;
	}
}

[DataContract]
public class UserRef : HierarchicalEntityRef
{
}
