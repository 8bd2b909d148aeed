/*
 * Parameterless callback delegate signalling that an operation succeeded.
 */
namespace Infragistics.Models.Data.Serialization
{
	public delegate void SuccessCallback();
}
