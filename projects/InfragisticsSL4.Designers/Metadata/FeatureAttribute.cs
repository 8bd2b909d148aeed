/*
 * Names a FeatureProvider type to add to the designer feature chain, and may appear several times
 * on one class or interface. The constructor accepts only non-null types assignable to
 * FeatureProvider. Equality and hashing depend only on that type, so two attributes naming the
 * same provider compare equal.
 */
using System;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Adds a feature into the designer feature chain.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class FeatureAttribute : DesignerAttribute
    {
        private readonly Type _featureProviderType;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureAttribute"/> class.
        /// </summary>
        /// <param name="featureProviderType">Type of the feature provider.</param>
        public FeatureAttribute(Type featureProviderType)
        {
            if (featureProviderType == null)
            {
                throw new ArgumentNullException("featureProviderType");
            }

            // Accepts FeatureProvider itself and any type derived from it; other types throw
            // ArgumentException.
            if (!typeof(FeatureProvider).IsAssignableFrom(featureProviderType))
            {
                throw new ArgumentException("Incorrect argument Type :" + typeof(FeatureProvider).Name);
            }

            this._featureProviderType = featureProviderType;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            FeatureAttribute attribute = obj as FeatureAttribute;
            // Compares provider types by reference; a null or non-FeatureAttribute argument gives
            // false.
            return attribute != null && attribute._featureProviderType == this._featureProviderType;
        }

        public override int GetHashCode()
        {
            return this._featureProviderType.GetHashCode();
        }

        public Type FeatureProviderType
        {
            get { return this._featureProviderType; }
        }
    }
}
