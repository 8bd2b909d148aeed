using System;
using Infragistics.Models.Data;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Primitives;
namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    ///     Class representing Move view element operation.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Move : ChangeOperation
    {
        /// <summary>
        ///     Data type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Operations", "Move", DataTypeKind.Class, typeof(Move), typeof(ChangeOperation), null, t => new Move(), LoadTypeMembers, null);
        /// <summary>
        ///     Data property singleton for <see cref="To"/> property.
        /// </summary>
        public static readonly DataProperty ToProperty = DataProperty.Create(DataTypeInstance, "To", OptionalPositionDataType.Instance, OptionalPosition.Empty);
        /// <summary>
        ///     Data property singleton for <see cref="At"/> property.
        /// </summary>
        public static readonly DataProperty AtProperty = DataProperty.Create(DataTypeInstance, "At", typeof(string), string.Empty);
        /// <summary>
        ///     Data property singleton for <see cref="Before"/> property.
        /// </summary>
        public static readonly DataProperty BeforeProperty = DataProperty.Create(DataTypeInstance, "Before", typeof(string), string.Empty);
        /// <summary>
        ///     Data property singleton for <see cref="Top"/> property.
        /// </summary>
        public static readonly DataProperty TopProperty = DataProperty.Create(DataTypeInstance, "Top", typeof(bool), false);
        private OptionalPosition _to;
        private string _at;
        private string _before;
        private bool _top;
        /// <summary>
        ///     Gets a value that determines which operation type is represented by current instance.
        /// </summary>
        public override OperationType OperationType { get { return OperationType.Move; } }
        /// <summary>
        /// Gets whether the current Move operation changes the parent of the target element.
        /// </summary>
        public bool ChangesParent { get { return !string.IsNullOrEmpty(At) || !string.IsNullOrEmpty(Before) || Top; } }
        /// <summary>
        /// Determines whether the current <see cref="IViewValue"/> is equal to second <see cref="IViewValue"/>.
        /// </summary>
        /// <param name="value">The <see cref="IViewValue"/> to compare.</param>
        /// <returns>True if the current <see cref="IViewValue"/> is equal to <paramref name="value"/> second <see cref="IViewValue"/>.</returns>
        public override bool Equals(IViewValue value)
        {
            var move = value as Move;
            return move != null && move.Target == Target && move.To == To && move.At == At && move.Before == Before;
        }
        /// <summary>
        /// Visits the operation instance.
        /// </summary>
        /// <typeparam name="T">The type of the additional parameter.</typeparam>
        /// <param name="visitor">The visitor object.</param>
        /// <param name="arg">The additional parameter.</param>
        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }
        public override string ToString()
        {
            if (Target == null) return "Move";
            return To.HasValue
                ? "Move " + Target + " to " + To.Value.X + ", " + To.Value.Y + (!string.IsNullOrEmpty(At) ? " at " + At : string.Empty) + (!string.IsNullOrEmpty(Before) ? " before " + Before : string.Empty)
                : "Z-order change";
        }
        public override void UpdateTargets(Func<string, string> mapper) {
            base.UpdateTargets(mapper);
            At = mapper(At);
            Before = mapper(Before);
        }
        protected override string[] GetDependsOnIds()
        {
            if (string.IsNullOrEmpty(At)) return new[] { Target };
            return new[] { Target, At };
        }
        protected override IAppliedOperation Execute(OperationContext context)
        {
            ViewElement target = context.Resolve(Target, false);
            if (target == null) return null;
            //not in layout
            if (target.ParentElement == null)
            {
                return IsChangePositionImmediatelyOperation(context) ? ExecuteChangePositionImmediately(target) : null;
            }
            IDataCollection oldContainer = (IDataCollection)target.ParentProperty.GetValue(target.ParentElement);
            IDataCollection newContainer = ResolveAt(context, oldContainer);
            if (newContainer == null) return null;
            var before = !string.IsNullOrEmpty(Before) ? context.Resolve(Before, false) as Control : null;
            int sourceIndex;
            int destinationIndex;
            LoadSourceAndDestinationIndex(target, before, oldContainer, newContainer, out sourceIndex, out destinationIndex);
            Bounds oldBounds = BoundsHelper.GetBounds(target, false);
            Bounds newBounds = To.HasValue && oldBounds != null ? oldBounds.MoveTo(To.Value) : oldBounds;
            var animation = OperationAnimations.ApplyMove(context, target, before, oldContainer, sourceIndex, oldBounds != null ? oldBounds.Location : (Position?)null, newContainer, destinationIndex, newBounds != null ? newBounds.Location : (Position?)null, context.ApplyEffects ? Duration : 0, context.ApplyEffects ? StartTimeMilliseconds : 0, Easing, this);
            return new AppliedMove(this, target, animation.Rollback, animation, oldContainer, sourceIndex, newContainer, destinationIndex, oldBounds, newBounds);
        }
        private IDataCollection ResolveAt(OperationContext context, IDataCollection sourceCollection)
        {
            if (!string.IsNullOrEmpty(At))
            {
                ViewElement container = context.Resolve(At, false);
                var providerContainer = container as IContainer;
                return providerContainer != null ? providerContainer.Children : null;
            }
            return sourceCollection;
        }
        private bool IsChangePositionImmediatelyOperation(OperationContext context)
        {
            return string.IsNullOrEmpty(At) && string.IsNullOrEmpty(Before) && To.HasValue && !context.ApplyEffects;
        }
        private IAppliedOperation ExecuteChangePositionImmediately(ViewElement target)
        {
            var oldBounds = BoundsHelper.GetBounds(target);
            var newBounds = oldBounds.MoveTo(To.Value);
            BoundsHelper.SetBounds(target, newBounds);

            return new AppliedMove(this, target, context =>
                {
                    BoundsHelper.SetBounds(target, oldBounds);
                    context.NotifyEnded(true);
                }, null, null, 0, null, 0, oldBounds, newBounds);
        }

        private void LoadSourceAndDestinationIndex(ViewElement target, ViewElement before, IDataCollection source, IDataCollection destination, out int sourceIndex, out int destinationIndex)
        {
            sourceIndex = source.IndexOf(target);
            if (string.IsNullOrEmpty(At) && string.IsNullOrEmpty(Before) && !Top)
            {
                destinationIndex = sourceIndex;
            }
            else
            {
                if (before != null)
                {
                    destinationIndex = destination.IndexOf(before);
                    if (destinationIndex == -1) destinationIndex = destination.Count;
                }
                else
                {
                    destinationIndex = destination.Count;
                }
                if (source == destination && destinationIndex > sourceIndex)
                {
                    destinationIndex = destinationIndex - 1;
                }
            }
        }
        private void OnInitialized()
        {
            UpdateDescriptionAndDuration();
            PropertyChanged += MovePropertyChanged;
        }

        private void MovePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property != ToProperty) return;
            UpdateDescriptionAndDuration();
        }
        private void UpdateDescriptionAndDuration()
        {
            if (To.HasValue)
            {
                Description = SR.ResourceManager.GetString(GetType().Name);
                CanDefineDuration = true;
            }
            else
            {
                Description = SR.ChangeLayer;
                CanDefineDuration = false;
            }
        }
        private void OnAtPropertyChanged(string arg1, string arg2)
        {
            UpdateDependsOnIds();
        }
        public Move()
        {
            Initialize();
            OnInitialized();
        }
        /// <summary>
        ///     Loads the type members in the specified collection.
        /// </summary>
        /// <param name="type">The owner type.</param>
        /// <param name="collection">The collection, which will contain the type members.</param>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4; collection.Add((DataMember)ToProperty); collection.Add((DataMember)AtProperty); collection.Add((DataMember)BeforeProperty); collection.Add((DataMember)TopProperty);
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
            writer.WriteObject(ToProperty, _to);
            writer.WriteString(AtProperty, _at);
            writer.WriteString(BeforeProperty, _before);
            writer.WriteBool(TopProperty, _top);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
            case 2:
                if (object.ReferenceEquals(prop, ToProperty))
                {
                  return To;
                }
                else if (object.ReferenceEquals(prop, AtProperty))
                {
                  return At;
                }
                break;
            case 3:
                if (object.ReferenceEquals(prop, TopProperty))
                {
                  return Top;
                }
                break;
            case 6:
                if (object.ReferenceEquals(prop, BeforeProperty))
                {
                  return Before;
                }
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
            case 2:
                if (object.ReferenceEquals(prop, ToProperty))
                {
                  To = (OptionalPosition)value;
                  return;
                }
                else if (object.ReferenceEquals(prop, AtProperty))
                {
                  At = (string)value;
                  return;
                }
                break;
            case 3:
                if (object.ReferenceEquals(prop, TopProperty))
                {
                  Top = (bool)value;
                  return;
                }
                break;
            case 6:
                if (object.ReferenceEquals(prop, BeforeProperty))
                {
                  Before = (string)value;
                  return;
                }
                break;
            }
            base.SetValue(prop, value);
        }
        private void Initialize()
        {
            To = OptionalPosition.Empty;
            At = string.Empty;
            Before = string.Empty;
        }
        /// <summary>
        ///     Gets the value of <see cref="ToProperty"/> property.
        /// </summary>
        public OptionalPosition To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    DataObjectImpl.SetValue(this, ToProperty, value, null, ref _to);
                }
            }
        }
        /// <summary>
        ///     Gets the value of <see cref="AtProperty"/> property.
        /// </summary>
        public string At
        {
            get { return _at; }
            set
            {
                if (_at != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "At");
                    DataObjectImpl.SetValue(this, AtProperty, value, OnAtPropertyChanged, ref _at);
                }
            }
        }
        /// <summary>
        ///     Gets the value of <see cref="BeforeProperty"/> property.
        /// </summary>
        public string Before
        {
            get { return _before; }
            set
            {
                if (_before != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Before");
                    DataObjectImpl.SetValue(this, BeforeProperty, value, null, ref _before);
                }
            }
        }
        /// <summary>
        ///     Gets the value of <see cref="TopProperty"/> property.
        /// </summary>
        public bool Top
        {
            get { return _top; }
            set
            {
                if (_top != value)
                {
                    DataObjectImpl.SetValue(this, TopProperty, value, null, ref _top);
                }
            }
        }
    }
}
