namespace Infragistics.Designers.Services
{
	#region Using directives.

	using System;
	using System.Globalization;

	#endregion
	
	/// <summary>
	/// Exception thrown when a required service is missing in the container.
	/// </summary>
	public class MissingServiceException : Exception
	{
		#region Constructors.

		/// <summary>
		/// Initializes a new <see cref="MissingServiceException"/> class instance.
		/// </summary>
		public MissingServiceException()
		{
			// empty
		}

		/// <summary>
		/// Initializes a new <see cref="MissingServiceException"/> class instance.
		/// </summary>
		/// <param name="message">Message for the exception.</param>
		public MissingServiceException(string message)
			: base(message)
		{
			// empty
		}

		/// <summary>
		/// Initializes a new <see cref="MissingServiceException"/> class instance.
		/// </summary>
		/// <param name="message">Message for the exception.</param>
		/// <param name="exception">Inner exception.</param>
		public MissingServiceException(string message, Exception exception)
			: base(message, exception)
		{
			// empty
		}

		#endregion
		
		#region Methods.

		#region CreateException method.

		/// <summary>
		/// Creates a new instance of <see cref="MissingServiceException"/> based on a service type.
		/// </summary>
		/// <typeparam name="T">Type of service associated to the missing service exception.</typeparam>
		/// <returns>An instance of a <see cref="MissingServiceException"/> class.</returns>
		public static MissingServiceException CreateException<T>()
		{
			// The resource message is formatted with the short type name as its first argument and
			// the full name as its second. For example, List<int> gives "List`1" and
			// "System.Collections.Generic.List`1[[System.Int32, ...]]".
			var type = typeof(T);
			return new MissingServiceException(String.Format(
				CultureInfo.CurrentCulture, CoreR.EX_MissingService, type.Name, type.FullName));
		}

		#endregion

		#region CreateException method.

		/// <summary>
		/// Creates a new instance of <see cref="MissingServiceException"/> based on a service type
		/// known only at runtime.
		/// </summary>
		/// <param name="type">Type of service associated to the missing service exception.</param>
		/// <returns>An instance of a <see cref="MissingServiceException"/> class.</returns>
		public static MissingServiceException CreateException(Type type)
		{
			// Same message as the generic overload, built from a runtime type. A null type throws
			// NullReferenceException before any exception is created.
			return new MissingServiceException(String.Format(
				CultureInfo.CurrentCulture, CoreR.EX_MissingService, type.Name, type.FullName));
		}

		#endregion

		#endregion
	}
}
