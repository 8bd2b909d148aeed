using System.CodeDom.Compiler;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    /// Represents an operation that changes an element's width and height.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Resize : ChangeOperation
    {
        private Dimensions _to;

        /// <summary>
        /// Initializes a new resize operation.
        /// </summary>
        public Resize()
        {
            OnInitialized();
        }

        /// <summary>
        /// Implements <see cref="Operation.OperationType"/>
        /// </summary>
        /// <returns><see cref="OperationType.Resize"/></returns>
        public override OperationType OperationType => OperationType.Resize;

        /// <summary>
        /// Implements the visitor pattern accept method.
        /// </summary>
        /// <typeparam name="T">The arg type.</typeparam>
        /// <param name="visitor">The visitor to visit.</param>
        /// <param name="arg">The arg</param>
        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        /// <summary>
        /// Implements <see cref="Operation.ToString"/>.
        /// </summary>
        /// <returns><see cref="object.ToString"/></returns>
        public override string ToString()
        {
            if (Target == null)
                return "Resize";

            return "Resize " + string.Join(".", Target) + " to " + To.Width + "x" + To.Height;

        }

        /// <summary>
        /// Implements <see cref="Operation.Equals"/>.
        /// </summary>
        /// <param name="other">The other operation</param>
        /// <returns>True if equal</returns>
        public override bool Equals(IViewValue value)
        {
            Resize other = value as Resize;

            return other != null && other.Target == Target && other.To == To;
        }

        /// <summary>
        /// Implements <see cref="Operation.Execute"/>.
        /// </summary>
        /// <param name="context">The context in which to execute the operation.</param>
        /// <returns>The applied operation that can be rolled back.</returns>
        protected override IAppliedOperation Execute(OperationContext context)
        {
            ViewElement target = context.Resolve(this.Target, false);
            if (target == null)
                return null;

            Bounds currentBounds = BoundsHelper.GetBounds(target) ?? Bounds.Zero;
            Bounds newBounds = currentBounds.ResizeTo(To);

            if (context.ApplyEffects)
            {
                var animation = OperationAnimations.ApplyResize(context, target, To, context.ApplyEffects ? this.Duration : 0, context.ApplyEffects ? this.StartTimeMilliseconds : 0, Easing, this);
                return new AppliedResize(this, target, new RollbackAction(animation.Rollback), animation, currentBounds, newBounds);
            }
            else
            {
                BoundsHelper.SetBounds(target, newBounds);
                return new AppliedResize(this, target, CreateRollback(target, currentBounds), null, currentBounds, newBounds);
            }
        }

        private RollbackAction CreateRollback(ViewElement target, Bounds oldBounds)
        {
            DataContract.NotNull(target, "target");
            return new RollbackAction((context) =>
                {
                    Bounds actualBounds = BoundsHelper.GetBounds(target);
                    BoundsHelper.SetBounds(target, actualBounds.ResizeTo(oldBounds.Size));
                });
        }

        private void OnInitialized()
        {
            this.Description = SR.ResizeOperationDescription;
            this.CanDefineDuration = true;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ToProperty);
        }

        /// <summary>
        /// Gets the data type of this operation.
        /// </summary>
        /// <returns>The data type instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the property values.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ToProperty, _to);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="createDefaultInstance">True to create a default instance.</param>
        /// <returns>The value.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop.Name.Length == 2 && prop == ToProperty)
                return To;

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop.Name.Length == 2 && prop == ToProperty)
            {
                To = (Dimensions)value;
                return;
            }

            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets or sets the dimensions to resize to.
        /// </summary>
        public Dimensions To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                    DataObjectImpl.SetValue<Dimensions>(this, ToProperty, value, null, ref _to);
            }
        }

        /// <summary>
        /// The data type of the resize operation.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Operations", "Resize", DataTypeKind.Class, typeof(Resize), typeof(ChangeOperation), (Type[])null, t => new Resize(), LoadTypeMembers, (DataSerializer)null);

        /// <summary>
        /// The To property.
        /// </summary>
        public static readonly DataProperty ToProperty = DataProperty.Create(DataTypeInstance, "To", DimensionsDataType.Instance, default(Dimensions), DataPropertyFlags.None);
    }
}
