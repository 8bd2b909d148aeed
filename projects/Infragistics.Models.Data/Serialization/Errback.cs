/*
 * Callback delegate that receives an error message string.
 */
namespace Infragistics.Models.Data.Serialization
{
	public delegate void Errback(string message);
}
