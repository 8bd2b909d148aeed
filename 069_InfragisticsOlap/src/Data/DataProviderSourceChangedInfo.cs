using System.Security;
using System.Collections.Generic;

namespace Infragistics.Olap.Data
{
	/// <summary>
	/// Holds information about changes reported to a query.
	/// </summary>
	public class DataProviderSourceChangedInfo
	{
		/// <summary>
		/// Gets the original results being refreshed.
		/// </summary>
		public IResult OriginalResult
		{
			// Unlike the other properties, this one is publicly settable.
			get;
			set;
		}

		/// <summary>
		/// Gets the user state associated with the notification.
		/// </summary>
		public object UserState
		{
			get;
			protected set;
		}

		/// <summary>
		/// The list of new members
		/// </summary>
		public IList<IMember> NewAddedMembers
		{
			get;
			protected set;
		}

		/// <summary>
		/// Deleted members for the specified result set.
		/// </summary>
		public IList<IMember> DeletedMembers
		{
			get;
			protected set;
		}
	}
}
