using System;
using System.Diagnostics;
using JetBrains.Annotations;
using Infragistics.Models.Injection;

namespace Infragistics.Models.Data {
    /// <summary>
    /// Provides precondition and assertion helpers.
    /// </summary>
    public static class DataContract {
        /// <summary>
        /// Requires that the specified condition is <c>true</c>. If it is not, <see cref="ArgumentException"/> is thrown.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <exception cref="ArgumentException">The condition must be true.</exception>
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        [AssertionMethod]
        public static void Requires([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition) {
            // Uses a generic localized message; the overload below names the failed condition.
            if (!condition) {
                throw new ArgumentException(SR.ArgumentPreconditionNotSatisfied);
            }
        }

        /// <summary>
        /// Requires that the specified condition is <c>true</c>. If it is not, <see cref="ArgumentException"/> is thrown.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="conditionDescription">A description of the condition.</param>
        /// <exception cref="ArgumentException">The condition must be true.</exception>
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        [AssertionMethod]
        public static void Requires([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition, String conditionDescription) {
            // The description is placed into the localized message, which helps callers tell apart
            // several Requires checks in one method.
            if (!condition) {
                throw new ArgumentException(SR.ArgumentPreconditionNotSatisfiedTheMethodRequiresThat(conditionDescription));
            }
        }

        /// <summary>
        /// Requires the state.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> [condition].</param>
        /// <exception cref="InvalidOperationException">State precondition not satisfied.</exception>
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        [AssertionMethod]
        public static void RequiresState([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition) {
            // Throws InvalidOperationException rather than ArgumentException, for checks on object
            // state rather than on arguments.
            if (!condition) {
                throw new InvalidOperationException(SR.StatePreconditionNotSatisfied);
            }
        }

        /// <summary>
        /// Requires the state.
        /// </summary>
        /// <param name="condition">if set to <c>true</c> [condition].</param>
        /// <param name="conditionDescription">The condition description.</param>
        /// <exception cref="InvalidOperationException">State precondition not satisfied.</exception>
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        [AssertionMethod]
        public static void RequiresState([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition, String conditionDescription) {
            if (!condition) {
                throw new InvalidOperationException(SR.StatePreconditionNotSatisfiedTheMethodRequiresThat(conditionDescription));
            }
        }

        /// <summary>
        /// Private type, so callers cannot catch it by name, only as Exception.
        /// </summary>
        private class AssertFailedException : Exception {
            public AssertFailedException(String message) : base(message) { }
        }

        /// <summary>
        /// Asserts the specified condition is <c>true</c>. If it is not, <see cref="DataContract.AssertFailedException"/> is thrown.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <exception cref="Exception">Assertion Failed.</exception>
        [DebuggerStepThrough]
        [LocalizationRequired(false)]
        [AssertionMethod]
        public static void Assert([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition) {
            // For internal invariants rather than caller errors, unlike Requires.
            if (!condition) {
                throw new AssertFailedException(SR.AssertionFailed);
            }
        }

        /// <summary>
        /// Asserts the specified condition is <c>true</c>. If it is not, <see cref="DataContract.AssertFailedException"/> is thrown.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="message">The message.</param>
        /// <exception cref="AssertFailedException">The message.</exception>
        [LocalizationRequired(false)]
        [AssertionMethod]
        [DebuggerStepThrough]
        public static void Assert([AssertionCondition(AssertionConditionType.IS_TRUE)] Boolean condition, String message) {
            // The message is used verbatim and is not localized.
            if (!condition) {
                throw new AssertFailedException(message);
            }
        }

        /// <summary>
        /// Requires the value be non-<c>null</c>.
        /// </summary>
        /// <param name="value">The value required to be non-<c>null</c>.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        [AssertionMethod]
        public static void NotNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] Object value, [InvokerParameterName] String parameterName) {
            // The parameter name is passed both as ParamName and inside the message.
            if (value == null) {
                throw new ArgumentNullException(parameterName, SR.ArgumentXMustNotBeNull(parameterName));
            }
        }

        /// <summary>
        /// Requires the value be not null nor empty.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        [LocalizationRequired(false)]
        [AssertionMethod]
        [DebuggerStepThrough]
        public static void NotNullOrEmpty([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] String value, [InvokerParameterName] String parameterName) {
            // An empty string also throws ArgumentNullException, not ArgumentException.
            if (String.IsNullOrEmpty(value)) throw new ArgumentNullException(parameterName, SR.ArgumentXMustNotBeNullNorEmpty(parameterName));
        }

        /// <summary>
        /// Raises the argument exception.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="message">The message.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>Never returns.</returns>
        [LocalizationRequired(false)]
        [TerminatesProgram]
        [StringFormatMethod("message")]
        [DebuggerStepThrough]
        public static ArgumentException RaiseArgumentException([InvokerParameterName] String parameterName, [NotNull] String message, params Object[] arguments) {
            // Always throws; the return type lets callers write "throw
            // DataContract.RaiseArgumentException(...)" so the compiler sees the path end. A
            // format mismatch raises FormatException instead.
            throw new ArgumentException(String.Format(message, arguments), parameterName);
        }

        /// <summary>
        /// Raises the invalid operation exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns>Never returns.</returns>
        [LocalizationRequired(false)]
        [StringFormatMethod("message")]
        [TerminatesProgram]
        [DebuggerStepThrough]
        public static InvalidOperationException RaiseInvalidOperationException([NotNull] String message, params Object[] arguments) {
            // Always throws; the return type exists only for use in throw expressions.
            throw new InvalidOperationException(String.Format(message, arguments));
        }

        /// <summary>
        /// Raises the unexpected enum value.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <typeparam name="T">The enumeration type.</typeparam>
        /// <returns>Never returns.</returns>
        [LocalizationRequired(false)]
        [TerminatesProgram]
        [DebuggerStepThrough]
        public static InvalidOperationException RaiseUnexpectedEnumValue<T>(T enumValue) where T : struct {
            // For switch defaults that receive an enum value they do not handle.
            throw new InvalidOperationException(SR.UnexpectedEnumValue(enumValue, typeof (T)));
        }
    }
}
