/*
 * Connection states numbered 0 to 4; a default value reads as Initial.
 */
namespace Infragistics.Prototypes.Shell.Shares
{
	 public enum ConnectionStatus
	{
	   Initial,
	   Connecting,
	   Connected,
	   ConnectionError,
	   UnsupportedApiVersion
	}
}
