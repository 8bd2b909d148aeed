using System;

namespace Infragistics.Prototypes.Model.Views
{
    #region IViewValue

    /// <summary>
    /// Wraps data so that it can be uniquely identified, grouped and used as part of an object key.
    /// 
    /// Use this interface when possible to represent your custom data, rather composing custom types.
    /// </summary>
    public interface IViewValue
    {
        /// <summary>
        /// Compares two view values.
        /// Implementors MUST override <see cref="Object.Equals(object)"/> and <see cref="Object.GetHashCode"/> as well by calling
        /// this method and by calculating the hash, respectively.
        /// </summary>
        /// <param name="value">The other object.</param>
        /// <returns>True if equals.</returns>
        /// <remarks>
        /// The method is needed unfortunately because adding properties to <see cref="ViewElement"/> is prohibitive in terms
        /// of performance and memory consumption, and would have a leaky abstraction wrt data binding. For the time being,
        /// the method is defined on the interface and each type is responsible for implementing value-equality, which is needed
        /// for VS binding.
        /// </remarks>
        bool Equals(IViewValue value);
    }

    #endregion // IViewValue
}
