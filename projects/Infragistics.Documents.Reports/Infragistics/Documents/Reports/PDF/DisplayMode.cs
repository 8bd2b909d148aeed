namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Display modes: default, attachments, bookmarks, full screen or thumbnails.
	/// </summary>
	public enum DisplayMode
	{
		Default,
		Attachments,
		Bookmarks,
		FullScreen,
		Thumbnails,
	}
}
