using System;
using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    /// <summary>
    /// Attribute used to set some properties affecting the editing of the property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ValidationAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ValidationAttribute()
        {
        }

        /// <summary>
        /// You can use this constructor to send a method that validates the new value and raises an exception or return false if not valid.
        /// </summary>
        /// <param name="validationFunction">Signature is value being validated and the list of objects that will be changed if the validation is successfull</param>
        public ValidationAttribute(Func<object, IEnumerable<object>, bool> validationFunction)
            : this(validationFunction, null)
        {
        }

        /// <summary>
        /// You can use this constructor to send a method that validates the new value and raises an exception or return false if not valid.
        /// </summary>
        /// <param name="validationFunction">Signature is value being validated and the list of objects that will be changed if the validation is successfull</param>
        /// <param name="validationMessage">Message to show if is not a valid value</param>
        public ValidationAttribute(Func<object, IEnumerable<object>, bool> validationFunction, string validationMessage)
        {
            // Both may be null: the parameterless constructor leaves no function and no message.
            ValidationFunction = validationFunction;
            ValidationMessage = validationMessage;
        }

        /// <summary>
        /// Gets the validation function.
        /// </summary>
        public Func<object, IEnumerable<object>, bool> ValidationFunction { get; private set; }

        /// <summary>
        /// Gets the validation message.
        /// </summary>
        public string ValidationMessage { get; private set; }
    }
}
