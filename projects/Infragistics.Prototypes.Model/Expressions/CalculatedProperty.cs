/*
 * Pairs a DataProperty with the ExpressionDependency array it is calculated from. The constructor
 * walks the dependency array and gives each dependency its own nested CalculatedProperty, so every
 * level of a dependency chain points back to the same calculated property. Equality looks at the
 * property and at the properties of the top-level dependencies only, and the change event args for
 * the property are created on first request and kept in the struct.
 */
using System.Linq.Expressions;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Expressions;


namespace Infragistics.Prototypes.Model.Expressions
{
    internal struct CalculatedProperty
    {
        private readonly ExpressionDependency[] _dependencies;
        private readonly DataProperty _property;
        private ExpressionDependencyChangedEventArgs _cachedEventArgs;

        public CalculatedProperty(DataProperty property, ExpressionDependency[] dependencies)
        {
            DataContract.NotNull(property, "property");

            _property = property;
            _dependencies = dependencies;

            // For each dependency, we will create a CalculatedProperty object
            // containing the dependencies of this object as it's CalculatedProperty
            if (_dependencies != null)
            {
                // The recursion ends at any dependency whose Dependencies is null. Each child
                // keeps the parent's _property, so a change at any depth maps to the same
                // calculated property. The passed array's elements are changed in place.
                for (int i = 0; i < _dependencies.Length; i++)
                    _dependencies[i].CalculatedProperty = new CalculatedProperty(_property, _dependencies[i].Dependencies);
            }

            _cachedEventArgs = null;
        }

        /// <summary>
        /// Gets the <see cref="ExpressionDependencyChangedEventArgs"/> instance for this dependency.
        /// </summary>
        public ExpressionDependencyChangedEventArgs CachedChangedEventArgs
        {
            get
            {
                // Created on first access only, then reused for every later read through this same
                // value.
                if (_cachedEventArgs == null)
                    _cachedEventArgs = new ExpressionDependencyChangedEventArgs(_property);

                return _cachedEventArgs;
            }
        }

        public ExpressionDependency[] Dependencies
        {
            get { return _dependencies; }
        }

        public DataProperty Property
        {
            get { return _property; }
        }

        /// <summary>
        /// Equal when Property matches and either both arrays are the same reference (including
        /// both null) or they have the same length with the same Property at each index. Nested
        /// dependencies are not compared.
        /// </summary>
        public static bool operator ==(CalculatedProperty prop1, CalculatedProperty prop2)
        {
            if (prop1.Property != prop2.Property)
                return false;

            if (ReferenceEquals(prop1.Dependencies, prop2.Dependencies))
                return true;

            if (prop1.Dependencies == null || prop2.Dependencies == null)
                return false;

            if (prop1.Dependencies.Length != prop2.Dependencies.Length)
                return false;

            for (int i = 0; i < prop1.Dependencies.Length; i++)
            {
                if (prop1.Dependencies[i].Property != prop2.Dependencies[i].Property)
                    return false;
            }

            return true;
        }

        public static bool operator !=(CalculatedProperty prop1, CalculatedProperty prop2)
        {
            return !(prop1 == prop2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (obj.GetType() != typeof(CalculatedProperty))
                return false;

            return this == (CalculatedProperty)obj;
        }

        /// <summary>
        /// Linear search that returns the first top-level dependency whose Property matches, or
        /// null when none matches or there are no dependencies.
        /// </summary>
        public ExpressionDependency GetDependency(DataProperty property)
        {
            if (Dependencies == null)
                return null;

            for (int i = 0; i < Dependencies.Length; i++)
            {
                if (Dependencies[i].Property == property)
                    return Dependencies[i];
            }

            return null;
        }

        /// <summary>
        /// Mixes the property hash with the array's reference hash, multiplied by 397; unchecked
        /// lets the product wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return (_property.GetHashCode() * 397) ^ (_dependencies != null ? _dependencies.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return Property + " [" + Dependencies + "]";
        }
    }
}
