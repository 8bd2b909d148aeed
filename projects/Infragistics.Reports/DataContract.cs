/*
 * Argument guards that throw ArgumentNullException named after the caller's parameter; NotNull
 * extends any object, and PassThroughNonNull returns its argument so the check fits inside an
 * expression or assignment.
 */
namespace Infragistics.Reports
{
	#region Using directives.

	using System;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;

	#endregion // Using directives.

	internal static class DataContract
	{
		[DebuggerStepThrough]
		public static void NotNull([ValidatedNotNull] this object value, string parameterName)
		{
			if (value == null)
				throw new ArgumentNullException(parameterName);
		}

		[DebuggerStepThrough]
		public static T PassThroughNonNull<T>([ValidatedNotNull] T value, string parameterName) where T : class
		{
			if (value == null)
				throw new ArgumentNullException(parameterName);

			return value;
		}

		#region Nested ValidatedNotNullAttribute Type

		/// <summary>
		/// Code analysis matches this attribute by name and treats an argument passed here as
		/// non-null after the call.
		/// </summary>
		private sealed class ValidatedNotNullAttribute : Attribute
		{
		}

		#endregion // Nested ValidatedNotNullAttribute Type
	}
}
