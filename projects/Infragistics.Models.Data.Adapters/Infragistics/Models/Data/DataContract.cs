/*
 * Guard helpers that throw when a condition or argument check fails. Requires throws
 * ArgumentException, RequiresState throws InvalidOperationException, Assert throws a private
 * exception type, and NotNull and NotNullOrEmpty throw ArgumentNullException naming the parameter.
 * Messages come from SR except where the caller passes one. The Raise methods always throw yet
 * declare a return type, so a call can follow the throw keyword and the compiler sees that path
 * end. The JetBrains attributes mark these calls as assertions for code analysis, and
 * DebuggerStepThrough keeps the debugger from stepping into them.
 */
using System;
using System.Diagnostics;
using Infragistics.Models.Injection;
using JetBrains.Annotations;

namespace Infragistics.Models.Data
{
    public static class DataContract
    {
        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void Requires([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition)
        {
            if (!condition)
                throw new ArgumentException(SR.ArgumentPreconditionNotSatisfied);
        }

        /// <summary>
        /// Folds the description into the message, so the failure says which requirement was
        /// broken.
        /// </summary>
        [LocalizationRequired(false)]
        [AssertionMethod]
        [DebuggerStepThrough]
        public static void Requires([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition, string conditionDescription)
        {
            if (!condition)
                throw new ArgumentException(SR.ArgumentPreconditionNotSatisfiedTheMethodRequiresThat(conditionDescription));
        }

        /// <summary>
        /// Meant for object-state checks, so a bad state at call time surfaces as
        /// InvalidOperationException rather than as an argument error.
        /// </summary>
        [AssertionMethod]
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        public static void RequiresState([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition)
        {
            if (!condition)
                throw new InvalidOperationException(SR.StatePreconditionNotSatisfied);
        }

        [AssertionMethod]
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        public static void RequiresState([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition, string conditionDescription)
        {
            if (!condition)
                throw new InvalidOperationException(SR.StatePreconditionNotSatisfiedTheMethodRequiresThat(conditionDescription));
        }

        [DebuggerStepThrough]
        [LocalizationRequired(false)]
        [AssertionMethod]
        public static void Assert([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition)
        {
            // AssertFailedException is private, so callers can catch it only as Exception.
            if (!condition)
                throw new AssertFailedException(SR.AssertionFailed);
        }

        [DebuggerStepThrough]
        [AssertionMethod]
        [LocalizationRequired(false)]
        public static void Assert([AssertionCondition(AssertionConditionType.IS_TRUE)] bool condition, string message)
        {
            // The caller's message is used as it is, unlike the overloads that take their text
            // from SR.
            if (!condition)
                throw new AssertFailedException(message);
        }

        [AssertionMethod]
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        public static void NotNull([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] object value, [InvokerParameterName] string parameterName)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName, SR.ArgumentXMustNotBeNull(parameterName));
        }

        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        [AssertionMethod]
        public static void NotNullOrEmpty([AssertionCondition(AssertionConditionType.IS_NOT_NULL)] string value, [InvokerParameterName] string parameterName)
        {
            // An empty string gets the same ArgumentNullException type as null, so callers cannot
            // tell the two apart by exception type.
            if (String.IsNullOrEmpty(value))
                throw new ArgumentNullException(parameterName, SR.ArgumentXMustNotBeNullNorEmpty(parameterName));
        }

        [StringFormatMethod("message")]
        [TerminatesProgram]
        [DebuggerStepThrough]
        [LocalizationRequired(false)]
        public static ArgumentException RaiseArgumentException([InvokerParameterName] string parameterName, [NotNull] string message, params object[] arguments)
        {
            // string.Format throws FormatException instead when the message refers to more
            // placeholders than the arguments supply, for example "{1}" with a single argument.
            throw new ArgumentException(string.Format(message, arguments), parameterName);
        }

        [DebuggerStepThrough]
        [TerminatesProgram]
        [StringFormatMethod("message")]
        [LocalizationRequired(false)]
        public static InvalidOperationException RaiseInvalidOperationException([NotNull] string message, params object[] arguments)
        {
            throw new InvalidOperationException(string.Format(message, arguments));
        }

        [TerminatesProgram]
        [LocalizationRequired(false)]
        [DebuggerStepThrough]
        public static InvalidOperationException RaiseUnexpectedEnumValue<T>(T enumValue)
            where T : struct
        {
            // SR builds the text from both the value and its enum type; the struct constraint
            // admits any enum.
            throw new InvalidOperationException(SR.UnexpectedEnumValue(enumValue, typeof(T)));
        }

        private class AssertFailedException: Exception
        {
            public AssertFailedException(string message)
                : base(message)
            {
            }
        }
    }
}
