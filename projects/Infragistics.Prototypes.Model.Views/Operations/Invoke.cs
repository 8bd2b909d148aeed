using Infragistics.Models.Data;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    ///     Class representing Invoke operation.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Invoke : Operation
    {
        /// <summary>
        ///     Data type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Operations", "Invoke", DataTypeKind.Class, typeof(Invoke), typeof(Operation), null, t => new Invoke(), LoadTypeMembers, null);
        /// <summary>
        ///     Data property singleton for <see cref="Action"/> property.
        /// </summary>
        public static readonly DataProperty ActionProperty = DataProperty.Create(DataTypeInstance, "Action", typeof(DataAction), default(DataAction));
        private DataAction _action;
        /// <summary>
        ///     Gets a value that determines which operation type is represented by current instance.
        /// </summary>
        public override OperationType OperationType { get { return OperationType.Invoke; } }
        /// <summary>
        ///     Visits the operation instance.
        /// </summary>
        /// <typeparam name="T">The type of the additional parameter.</typeparam>
        /// <param name="visitor">The visitor object.</param>
        /// <param name="arg">The additional parameter.</param>
        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }
        /// <summary>
        ///     Determines whether the current <see cref="IViewValue"/> is equal to second <see cref="IViewValue"/>.
        /// </summary>
        /// <param name="value">The <see cref="IViewValue"/> to compare.</param>
        /// <returns>True if the current <see cref="IViewValue"/> is equal to <paramref name="value"/> second <see cref="IViewValue"/>.</returns>
        public override bool Equals(IViewValue value)
        {
            var invoke = value as Invoke;
            return invoke != null && invoke.Target == Target && invoke.Action == Action;
        }
        protected override IAppliedOperation Execute(OperationContext context)
        {
            ViewElement target = context.Resolve(Target, false);
            if (target == null) return null;
            IAnimationInstance animation = OperationAnimations.ApplyInvoke(context, target, Action, null, context.ApplyEffects ? Duration : 0, context.ApplyEffects ? StartTimeMilliseconds : 0, Easing, this);
            return new AppliedInvoke(this, target, animation.Rollback, animation);
        }
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1; collection.Add((DataMember)ActionProperty);
        }
        /// <summary>
        ///     Gets the data type of the current instance.
        /// </summary>
        /// <returns>The <see cref="DataType"/> instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ActionProperty, _action);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
            case 6:
                if (object.ReferenceEquals(prop, ActionProperty))
                {
                  return Action;
                }
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
            case 6:
                if (object.ReferenceEquals(prop, ActionProperty))
                {
                  Action = (DataAction)value;
                  return;
                }
                break;
            }
            base.SetValue(prop, value);
        }
        /// <summary>
        ///     Gets the value of <see cref="ActionProperty"/> property.
        /// </summary>
        public DataAction Action
        {
            get { return _action; }
            set
            {
                if (_action != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ActionProperty, value, null, ref _action);
                }
            }
        }
    }
}
