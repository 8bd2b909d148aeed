using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// Represents the base class for all data binding group classes.
    /// </summary>
    public abstract class DataBindingGroup
    {
        /// <summary>
        /// Definitions are applied when the object is converted, binding source to destination.
        /// </summary>
        private readonly DataBindingDefinition[] _bindings;

        /// <summary>
        /// Returns the type which represents the destination object of the data binding group.
        /// </summary>
        public abstract Type ToType { get; }

        /// <summary>
        /// Initializes new instance of <see cref="DataBindingGroup"/> class.
        /// </summary>
        /// <param name="bindings">Specifies the array of applicable <see cref="DataBindingDefinition"/> instances.</param>
        protected DataBindingGroup(DataBindingDefinition[] bindings)
        {
            _bindings = bindings;
        }

        /// <summary>
        /// Returns the array of applicable <see cref="DataBindingDefinition"/> instances;
        /// </summary>
        public DataBindingDefinition[] Bindings
        {
            get { return _bindings; }
        }

        /// <summary>
        /// Creates the instance of source object of the data binding group.
        /// </summary>
        /// <returns>Instance of source type.</returns>
        /// <remarks>
        /// Some data binding groups may not support conversion back to source object. In such case, source type may be <b>null</b> and this method should not be called at all.
        /// </remarks>
        protected abstract object CreateFromInstance();

        /// <summary>
        /// Creates the instance of destionation object of the data binding group.
        /// </summary>
        /// <returns>Instance of destination type.</returns>
        protected abstract object CreateToInstance();
    }

    /// <summary>
    /// Represents strongly typed data binding groups.
    /// </summary>
    /// <typeparam name="TFrom">Typeparam to create the instance of the source object.</typeparam>
    /// <typeparam name="TTo">Typeparam to create the instance of the destination object.</typeparam>
    public class DataBindingGroup<TFrom, TTo> : DataBindingGroup, IDataConverter
    {
        /// <summary>
        /// Creates new instance of <see cref="DataBindingGroup&lt;TFrom,TTo&gt;"/> class.
        /// </summary>
        /// <param name="definitions">Specifies the array of applicable <see cref="DataBindingDefinition"/> instances.</param>
        public DataBindingGroup(params DataBindingDefinition[] definitions)
            : base(definitions)
        {

        }

        /// <summary>
        /// Returns the type which represents the destination object of the data binding group.
        /// </summary>
        public override Type ToType
        {
            get { return typeof(TTo); }
        }
        #region IDataConverter Members

        /// <summary>
        /// Converts value by creating the destination instance and binding it to the value.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="context">Specifies the <see cref="IConvertContext"/> and also supports <see cref="IBindContext"/></param>
        /// <returns>Converted value.</returns>
        public object Convert(object value, IConvertContext context)
        {
            object obj = CreateToInstance();
            var bindingSource = obj as IDataBindingSource;

            if (bindingSource != null)
            {
                // The source value is set before any bindings run, so bindings can read it from
                // the new object.
                bindingSource.DataSource = value;
            }

            var evaluation = context as DataEvaluation;

            if (evaluation != null)
            {
                evaluation.NotifyBindingGroupCreatedObject(value, obj);
            }

            // Bind runs between the created and bound notifications. Listeners on "created" see an
            // object that is not yet initialized.
            context.Bind(value, obj, Bindings);

            if (evaluation != null)
            {
                evaluation.NotifyBindingGroupBoundObject(value, obj);
            }

            return obj;
        }

        /// <summary>
        /// Converts value back by creating the source instance and binding the value to it.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="context">Specifies the <see cref="IConvertContext"/> and also supports <see cref="IBindContext"/></param>
        /// <returns>Converted value.</returns>
        public object ConvertBack(object value, IConvertContext context)
        {
            var obj = CreateFromInstance();
            var evaluation = context as DataEvaluation;

            if (evaluation != null)
            {
                evaluation.NotifyBindingGroupCreatedObject(value, obj);
            }

            // In reverse the roles swap: the new object is the source and value is the target of
            // the same definitions. Unlike Convert, no bound notification is raised.
            context.Bind(obj, value, Bindings);

            return obj;
        }

        public void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
        {
            var evaluation = context as DataEvaluation;

            if (evaluation != null)
            {
                evaluation.NotifyBindingGroupAppliedObject(value, result);
            }
        }

        public void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context)
        {
            var evaluation = context as DataEvaluation;

            if (evaluation != null)
            {
                evaluation.NotifyBindingGroupAppliedObject(value, result);
            }
        }
        #endregion

        /// <summary>
        /// Creates the instance of source object of the data binding group.
        /// </summary>
        /// <returns>Instance of source type.</returns>
        /// <remarks>
        /// It uses TFrom typeparam to create such instance.
        /// </remarks>
        protected override object CreateFromInstance()
        {
            var type = typeof(TFrom);

            // TFrom needs a public parameterless constructor, or Activator throws.
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Creates the instance of destionation object of the data binding group.
        /// </summary>
        /// <returns>Instance of destination type.</returns>
        /// <remarks>
        /// It uses TTo typeparam to create such instance.
        /// </remarks>
        protected override object CreateToInstance()
        {
            var type = typeof(TTo);
            return Activator.CreateInstance(type);
        }
    }

    /// <summary>
    /// Represents data binding groups whose destination type is a <see cref="DataType"/>.
    /// </summary>
    public class DataBindingGroupDynamic : DataBindingGroup
    {
        private readonly DataType _toType;

        /// <summary>
        /// Creates new instance of <see cref="DataBindingGroupDynamic"/> class.
        /// </summary>
        /// <param name="toType">Specifies the data type of the destination object.</param>
        /// <param name="definitions">Specifies the array of applicable <see cref="DataBindingDefinition"/> instances.</param>
        public DataBindingGroupDynamic(DataType toType, DataBindingDefinition[] definitions)
            : base(definitions)
        {
            _toType = toType;
        }

        /// <summary>
        /// Returns the type which represents the destination object of the data binding group.
        /// </summary>
        public override Type ToType
        {
            get { return _toType.InstanceType; }
        }

        /// <summary>
        /// Creates the instance of source object of the data binding group.
        /// </summary>
        /// <returns>Instance of source type.</returns>
        /// <remarks>
        /// Conversion back to the source object is not supported, so this method always throws <see cref="NotSupportedException"/>.
        /// </remarks>
        protected override object CreateFromInstance()
        {
            // Because of this, ConvertBack on a dynamic group always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates the instance of destionation object of the data binding group.
        /// </summary>
        /// <returns>Instance of destination type.</returns>
        /// <remarks>
        /// It uses the destination data type to create such instance.
        /// </remarks>
        protected override object CreateToInstance()
        {
            return _toType.CreateInstance();
        }
    }
}
