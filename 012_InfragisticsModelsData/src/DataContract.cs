using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Provides simple run-time checks for code contracts.
    /// </summary>
    public static class DataContract
    {
        /// <summary>
        /// Checks a specified condition that represents a required precondition
        /// and throws an exception when it is not satisfied.
        /// </summary>
        /// <param name="condition">The condition to check.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="condition"/> is <see langword="false"/>.
        /// </exception>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void Requires([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition)
        {
            // Throws with the same generic message whatever the condition was.
            if (!condition)
            {
                throw new ArgumentException(SR.ArgumentPreconditionNotSatisfied);
            }
        }

        /// <summary>
        /// Checks a specified condition that represents a required precondition
        /// and throws an exception when it is not satisfied.
        /// </summary>
        /// <param name="condition">The condition to check.</param>
        /// <param name="conditionDescription">A descriptive text for the condition.</param>
        /// <exception cref="ArgumentException">
        /// <paramref name="condition"/> is <see langword="false"/>.
        /// </exception>
        /// <remarks>
        /// The exception message will include <paramref name="conditionDescription"/> to describe
        /// the condition.
        /// </remarks>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void Requires([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition, String conditionDescription)
        {
            // The description becomes part of the exception message.
            if (!condition)
            {
                throw new ArgumentException(SR.ArgumentPreconditionNotSatisfiedTheMethodRequiresThat(conditionDescription));
            }
        }
        /// <summary>
        /// Checks a specified condition that represents a required state
        /// and throws an exception when it is not satisfied.
        /// </summary>
        /// <param name="condition">The condition to check.</param>
        /// <exception cref="InvalidOperationException">
        /// <paramref name="condition"/> is <see langword="false"/>.
        /// </exception>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void RequiresState([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition)
        {
            // Same as Requires, but reports a bad object state through InvalidOperationException
            // instead of a bad argument.
            if (!condition)
            {
                throw new InvalidOperationException(SR.StatePreconditionNotSatisfied);
            }
        }

        /// <summary>
        /// Checks a specified condition that represents a required state
        /// and throws an exception when it is not satisfied.
        /// </summary>
        /// <param name="condition">The condition to check.</param>
        /// <param name="conditionDescription">A descriptive text for the condition.</param>
        /// <exception cref="InvalidOperationException">
        /// <paramref name="condition"/> is <see langword="false"/>.
        /// </exception>
        /// <remarks>
        /// The exception message will include <paramref name="conditionDescription"/> to describe
        /// the condition.
        /// </remarks>
        [AssertionMethod]
        [DebuggerStepThrough]
        [LocalizationRequired(false)]
        public static void RequiresState([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition, String conditionDescription)
        {
            if (!condition)
            {
                throw new InvalidOperationException(SR.StatePreconditionNotSatisfiedTheMethodRequiresThat(conditionDescription));
            }
        }
        
        /// <summary>
        /// Represents an assertion that the given condition is true.
        /// </summary>
        /// <param name="condition">An assert condition to check that is supposed to be true.</param>
        /// <exception cref="AssertFailedException"><paramref name="condition"/> is not true.</exception>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void Assert([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition)
        {
            // The exception type is private, so callers can only catch it as Exception.
            if (!condition)
            {
                throw new AssertFailedException(SR.AssertionFailed);
            }
        }

        /// <summary>
        /// Represents an assertion that the given condition is true.
        /// </summary>
        /// <param name="condition">An assert condition to check that is supposed to be true.</param>
        /// <param name="message">A message to display when the assertion fails.</param>
        /// <exception cref="AssertFailedException"><paramref name="condition"/> is not true.</exception>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void Assert([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition, String message)
        {
            if (!condition)
            {
                throw new AssertFailedException(message);
            }
        }
        
        /// <summary>
        /// Kept private so assertion failures cannot be caught by their specific type outside this
        /// class.
        /// </summary>
        private class AssertFailedException : Exception
        {
            public AssertFailedException(String message)
                : base(message)
            {
            }
        }

       /// <summary>
        /// Checks a specified value and throws an exception if it is <see langword="null"/>.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="parameterName">The name of the parameter to use in
        /// the exception message if <paramref name="value"/> is <see langword="null"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void NotNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] Object value, [InvokerParameterName] String parameterName)
        {
            // The parameter name is used both as the exception's ParamName and inside its message.
            if (value == null)
            {
                throw new ArgumentNullException(parameterName, SR.ArgumentXMustNotBeNull(parameterName));
            }
        }
        
        /// <summary>
        /// Checks a specified string value and throws an exception if it is <see langword="null"/> or <see cref="String.Empty"/>.
        /// </summary>
        /// <param name="value">The string value to check.</param>
        /// <param name="parameterName">The name of the parameter to use in
        /// the exception message if <paramref name="value"/> is <see langword="null"/> or an empty string.</param>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <see langword="null"/> or
        /// the <see cref="String.Empty"/> string.</exception>
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void NotNullOrEmpty([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] String value, [InvokerParameterName] String parameterName)
        {
            // An empty string is reported with ArgumentNullException too, not ArgumentException.
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(parameterName, SR.ArgumentXMustNotBeNullNorEmpty(parameterName));
            }
        }

        /// <summary>
        /// Throws an exception that explains a condition in the arguments for a method is not valid for execution.
        /// </summary>
        /// <param name="parameterName">The name of the argument.</param>
        /// <param name="message">The message to display in the exception.</param>
        /// <param name="arguments">The message format arguments.</param>
        [DebuggerStepThrough]
        [TerminatesProgram]
        [StringFormatMethod("message")]
        [LocalizationRequired(false)]
        public static ArgumentException RaiseArgumentException([InvokerParameterName] String parameterName, [NotNull] String message, params Object[] arguments)
        {
            // Always throws; the return type only lets callers write "throw
            // RaiseArgumentException(...)" so the compiler sees the path end.
            throw new ArgumentException(String.Format(message, arguments), parameterName);
        }

        /// <summary>
        /// Throws an exception that explains a failed condition in the state of the calling
        /// object for a method is not valid for execution.
        /// </summary>
        /// <param name="message">The message to display in the exception.</param>
        /// <param name="arguments">The message format arguments.</param>
        [DebuggerStepThrough]
        [TerminatesProgram]
        [StringFormatMethod("message")]
        [LocalizationRequired(false)]
        public static InvalidOperationException RaiseInvalidOperationException([NotNull] String message, params Object[] arguments)
        {
            // Always throws; the return type exists so callers can use it in a throw expression.
            throw new InvalidOperationException(String.Format(message, arguments));
        }

        /// <summary>
        /// Throws an exception that indicates that the given enumeration value is not valid.
        /// </summary>
        /// <param name="enumValue">The enumeration value to indicate as invalid.</param>
        /// <typeparam name="T">The enumeration type.</typeparam>
        [DebuggerStepThrough]
        [TerminatesProgram]
        [LocalizationRequired(false)]
        public static InvalidOperationException RaiseUnexpectedEnumValue<T>(T enumValue)
            where T : struct
        {
            // Always throws; the message names both the value and its enum type.
            throw new InvalidOperationException(SR.UnexpectedEnumValue(enumValue, typeof(T)));
        }

    }
}
