/*
 * Lists three thread choices: the publisher's thread, the UI thread or a background thread.
 */
namespace Infragistics.Prototypes.Extensions.Events
{
	public enum ThreadOption
	{
		PublisherThread,
		UIThread,
		BackgroundThread,
	}
}
