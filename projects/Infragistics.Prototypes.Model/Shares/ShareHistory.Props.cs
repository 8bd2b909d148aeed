/*
 * Holds the Histories collection of ShareUserHistory items, bound to this object under
 * HistoriesProperty.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Shares
{
	public partial class ShareHistory
	{
		#region Member Variables
		private DataCollection<ShareUserHistory> _histories;
		#endregion //Member Variables

		#region Properties
		/// <summary>
		/// Gets a strongly-typed collection of <see cref="ShareUserHistory" />.
		/// </summary>
		/// <seealso cref="HistoriesProperty"/>
		public DataCollection<ShareUserHistory> Histories
		{
			get
			{
				// The collection is created on first read, so Histories never returns null and
				// callers can enumerate it without a check.
				if (_histories == null)
					_histories = new DataCollection<ShareUserHistory>(this, ShareHistory.HistoriesProperty);
				return _histories;
			}
		}
		#endregion //Properties
	}
}
