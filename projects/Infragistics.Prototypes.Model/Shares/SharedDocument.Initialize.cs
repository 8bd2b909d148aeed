/*
 * Sets Title to an empty string during construction, matching TitleProperty's default.
 */
using Infragistics.Models.Data;


namespace Infragistics.Prototypes.Model.Shares
{
	public partial class SharedDocument
	{
		private void Initialize()
		{
			this.Title = string.Empty;
		}
	}
}
