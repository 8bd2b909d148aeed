using System;

namespace Infragistics.UX.Logging
{
	/// <summary>
	/// Kind of check an assertion condition parameter expects, read by code-analysis tools.
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// Indicates that the marked expression should be <see langword="true"/>, or not <see langword="null"/>.
		/// </summary>
		IS_TRUE = 0,

		/// <summary>
		/// Indicates that the marked expression should be <see langword="false"/>, or <see langword="null"/>.
		/// </summary>
		IS_FALSE = 1,

		/// <summary>
		/// Indicates that the marked expression should be <see langword="null"/>.
		/// </summary>
		IS_NULL = 2,

		/// <summary>
		/// Indicates that the marked expression should not be <see langword="null"/>.
		/// </summary>
		IS_NOT_NULL = 3,
	}

	/// <summary>
	/// Severity of a log entry, from the most severe to the most verbose; a logger enabled at one
	/// level writes that level and every level before it.
	/// </summary>
	public enum LogLevel
	{
		Off,
		Fatal,
		Error,
		Warn,
		Info,
		Debug,
		Trace,
		All,
	}

	/// <summary>
	/// Logging contract each backend implements; message is a composite format string filled from
	/// arguments.
	/// </summary>
	public interface ILog
	{
		/// <summary>
		/// Lets callers skip building costly arguments when the level would be dropped.
		/// </summary>
		Boolean IsEnabled(LogLevel level);

		/// <summary>
		/// Marked as not needing localization, so analysis tools do not flag literal messages.
		/// </summary>
		[LocalizationRequired(false)]
		[StringFormatMethod("message")]
		void Log(LogLevel level, [NotNull] String message, params Object[] arguments);

		[LocalizationRequired(false)]
		[StringFormatMethod("message")]
		void Log(LogLevel level, [NotNull] Exception exception, [NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Debug([NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Debug([NotNull] Exception exception, [NotNull] String message, params Object[] arguments);

		[LocalizationRequired(false)]
		[StringFormatMethod("message")]
		void Info([NotNull] String message, params Object[] arguments);

		[LocalizationRequired(false)]
		[StringFormatMethod("message")]
		void Info([NotNull] Exception exception, [NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Warn([NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Warn([NotNull] Exception exception, [NotNull] String message, params Object[] arguments);

		[LocalizationRequired(false)]
		[StringFormatMethod("message")]
		void Error([NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Error([NotNull] Exception exception, [NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Fatal([NotNull] String message, params Object[] arguments);

		[StringFormatMethod("message")]
		[LocalizationRequired(false)]
		void Fatal([NotNull] Exception exception, [NotNull] String message, params Object[] arguments);
	}
}
