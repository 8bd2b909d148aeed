using System;
using System.Linq.Expressions;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Fluent metadata for the binding members that ControlBindings registers.
    /// </summary>
    internal static class DataBindingsExtensions
    {
        /// <summary>
        /// Sets the member's metadata capacity, adds the given metadata and returns the member.
        /// </summary>
        public static DataBindings Metadata(this DataBindings bindings, int capacity, params DataObject[] metadata)
        {
            DataObjectImpl.SetMetadataCapacity(bindings, capacity);
            foreach (DataObject item in metadata)
            {
                DataObjectImpl.AddMetadata(bindings, item);
            }

            return bindings;
        }

        /// <summary>
        /// Registers a dependency on the property that <paramref name="property"/> names (x =&gt; x.Text names Text).
        /// </summary>
        public static T RegisterDependency<T, TValue>(this IConvertContext context, T obj, Expression<Func<T, TValue>> property)
        {
            return context.RegisterDependency(obj, ((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// Registers the bound property that <paramref name="property"/> names, declared by <typeparamref name="TOwner"/>.
        /// </summary>
        public static T RegisterBoundProperty<T, TOwner, TValue>(this DataEvaluation evaluation, T obj, Expression<Func<TOwner, TValue>> property)
        {
            return evaluation.RegisterBoundProperty(obj, (Type)null, ((MemberExpression)property.Body).Member.Name);
        }
    }
}
