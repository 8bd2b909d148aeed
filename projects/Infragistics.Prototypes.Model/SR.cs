/*
 * Fixed message texts are read-only properties, and the methods that take arguments fill them into
 * templates formatted with the current culture.
 */
using System;
using System.Globalization;

namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// The messages of the exceptions this assembly throws.
    /// </summary>
    internal static class SR
    {
        internal static string CanNotBindAModelWhenNoCalculatedPropertiesHaveBeenDefined
        {
            get { return "Can not bind a model when no calculated properties have been defined."; }
        }

        internal static string ModelNotRegistered
        {
            get { return "The model is not registered."; }
        }

        internal static string NotRegisteredToObjectChanges
        {
            get { return "The listener is not registered to the changes of this object."; }
        }

        internal static string StaleReference
        {
            get { return "The referenced object is no longer alive."; }
        }

        /// <summary>
        /// The arguments fill the placeholders in order; for example property "Width", type
        /// "Button" and message "x" give "Error while calculating property 'Width' of 'Button': x".
        /// </summary>
        internal static string EventHandlerErrorForProperty(string property, string type, string message)
        {
            return string.Format(CultureInfo.CurrentCulture, "Error while calculating property '{0}' of '{1}': {2}", property, type, message);
        }

        /// <summary>
        /// Both arguments are inserted as given, the property type first and then the expression
        /// type.
        /// </summary>
        internal static string PropertyCanNotBeCalculatedWithExpressionOfDifferentType(string propertyType, string expressionType)
        {
            return string.Format(CultureInfo.CurrentCulture, "A property of type '{0}' can not be calculated with an expression of type '{1}'.", propertyType, expressionType);
        }
    }
}
