namespace Infragistics.UX.Designer.Data
{
	/// <summary>
	/// Describes the severity of a log entry.
	/// </summary>
	public enum DataLogLevel
	{
		/// <summary>
		/// An error in the user model, such as schema validation problems.
		/// </summary>
		Error,

		/// <summary>
		/// A warning in the user model, such as possible server errors.
		/// </summary>
		Warning,
	}
}
