using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// The base class of all converters specific to Silverlight
    /// </summary>
    /// <typeparam name="TFrom"></typeparam>
    /// <typeparam name="TTo"></typeparam>
    public abstract class DataConverter<TFrom, TTo> : IDataConverter
    {
        /// <summary>
        /// Convert a value using a FromType and return the TargetType.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="context">Context information. Includes TargetType</param>
        /// <returns>The value to be passed to the target.</returns>
        public abstract TTo Convert(TFrom value, IConvertContext context);

        /// <summary>
        /// Convert a value using the TargetType and return the FromType.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="context">Context information. Includes FromType</param>
        /// <returns>The value to be passed to the source.</returns>
        public abstract TFrom ConvertBack(TTo value, IConvertContext context);

        /// <summary>
        /// The cast throws InvalidCastException when the boxed value is not a TFrom. A null passes
        /// only when TFrom is a reference or nullable type.
        /// </summary>
        object IDataConverter.Convert(object value, IConvertContext context)
        {
            return Convert((TFrom)value, context);
        }

        /// <summary>
        /// This is the reverse of the explicit Convert above, with the same cast rule applied to
        /// TTo.
        /// </summary>
        object IDataConverter.ConvertBack(object value, IConvertContext context)
        {
            return ConvertBack((TTo)value, context);
        }

        /// <summary>
        /// Called after Convert is executed.
        /// </summary>
        /// <param name="value">The initial value</param>
        /// <param name="result">The converted value</param>
        /// <param name="context">Context information. Includes TargetType</param>
        /// <remarks>This method can be used to notify to an item observer that the value is bound in context.TargetObject</remarks>
        public virtual void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
        {
        }

        /// <summary>
        /// Called after ConvertBack is executed.
        /// </summary>
        /// <param name="value">The initial value</param>
        /// <param name="result">The converted value</param>
        /// <param name="context">Context information. Includes TargetType</param>
        /// <remarks>This method can be used to notify to an item observer that the value is bound in context.TargetObject</remarks>
        public virtual void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context)
        {
        }
    }
}
