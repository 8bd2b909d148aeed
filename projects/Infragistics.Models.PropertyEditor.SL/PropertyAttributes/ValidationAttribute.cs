using System;
using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    // <summary>
    // Validation attribute.
    // </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ValidationAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ValidationAttribute"/> class.
        /// </summary>
        public ValidationAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ValidationAttribute"/> class.
        /// </summary>
        /// <param name="validationFunction">The validation function.</param>
        public ValidationAttribute(Func<Object, IEnumerable<Object>, Boolean> validationFunction)
            : this(validationFunction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ValidationAttribute"/> class.
        /// </summary>
        /// <param name="validationFunction">The validation function.</param>
        /// <param name="validationMessage">The validation message.</param>
        public ValidationAttribute(Func<Object, IEnumerable<Object>, Boolean> validationFunction, String validationMessage)
        {
            // Either argument may be null. The shorter constructors leave ValidationMessage null.
            // The function receives the value and the current selection and returns whether the
            // value is accepted.
            this.ValidationFunction = validationFunction;
            this.ValidationMessage = validationMessage;
        }

        /// <summary>
        /// Gets the validation function.
        /// </summary>
        public Func<Object, IEnumerable<Object>, Boolean> ValidationFunction { get; private set; }

        /// <summary>
        /// Gets the validation message.
        /// </summary>
        public String ValidationMessage { get; private set; }
    }
}
