using System;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Presents a property that can be selected using an <see cref="IEditableProperty" /> metadata, but can be edited with complex edit control instead of a predefined (<see cref="TextBox"/>,
    /// <see cref="ComboBox"/>, ...). Typically used in the <see cref="PropertyEditorPanel"/>.
    /// You should create a specialize component (class derived from <see cref="PropertyEditorControl"/>) that inteacts with the properties your control
    /// has (getter/setter delegates)
    /// </summary>
    /// <typeparam name="TTarget">The delegate type by which the properties should be set/get.</typeparam>
    /// <typeparam name="TProp">The type of the property value.</typeparam>
    public class DelegateEditableProperty<TTarget, TProp> : EditablePropertyBase
    {
        private readonly string _name;

        private readonly Func<TTarget, TProp> _getter;
        private readonly Action<TTarget, TProp> _setter;

        /// <summary>
        /// Initializes a new instance of <see cref="DelegateEditableProperty{TTarget,TProp}"/>.
        /// </summary>
        /// <param name="name">The name of the property to present.</param>
        /// <param name="getter">
        /// The <see cref="Func{TResult}" /> that gets the value of a property of a
        /// target object.
        /// </param>
        /// <param name="setter">
        /// The <see cref="Action{T1}" /> that sets the value of a <see cref="TProp" />
        /// for specified <see cref="TTarget" />.
        /// </param>
        public DelegateEditableProperty(string name, Func<TTarget, TProp> getter, Action<TTarget, TProp> setter)
        {
            // The name is fixed here; the base Name setter still stores a value, but this class's
            // getter never reads it.
            _name = name;
            _getter = getter;
            _setter = setter;
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public override string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the <see cref="Type"/> of the property.
        /// </summary>
        public override Type PropertyType
        {
            get { return typeof(TProp); }
        }

        /// <summary>
        /// Determines whether the current object is <see cref="TTarget"/>.
        /// </summary>
        /// <param name="obj">Object to verify.</param>
        public override bool IsDefinedFor(object obj)
        {
            // A null object never matches, even when TTarget is a reference type.
            return obj is TTarget;
        }

        /// <summary>
        /// Returns <paramref name="value"/>.
        /// </summary>
        public override object ConvertFrom(object value, MetadataService metadataService)
        {
            // Values pass through unconverted, so the control must already supply a TProp or
            // SetValue will fail its cast.
            return value;
        }

        /// <summary>
        /// Invokes the getter delegate.
        /// </summary>
        /// <param name="obj"></param>
        public override object GetValue(object obj)
        {
            // The cast throws InvalidCastException for objects that IsDefinedFor rejects; callers
            // are expected to check that first.
            return _getter((TTarget)obj);
        }

        /// <summary>
        /// Invokes the setter delegate.
        /// </summary>
        public override void SetValue(object obj, object value)
        {
            // Null casts only when TProp is a reference or nullable type; for other value types
            // this cast throws.
            _setter((TTarget)obj, (TProp)value);
        }
    }
}
