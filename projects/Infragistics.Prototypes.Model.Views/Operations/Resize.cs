using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	// Resize
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Resize : ChangeOperation
    {
		#region Fields

		/// <summary>
        /// Identifies the Resize data type. This field is read-only.
	/// </summary>
    public static readonly DataType DataTypeInstance = new DataType(
        "Infragistics.Prototypes.Model.Views.Operations",
        "Resize",
        DataTypeKind.Object,
        typeof(Resize),
        typeof(ChangeOperation),
        null,
        (t) => new Resize(),
        LoadTypeMembers,
        null
    );

		/// <summary>
        /// Identifies the To property. This field is read-only.
	/// </summary>
    public static readonly DataProperty ToProperty = DataProperty.Create(
        DataTypeInstance, 
        "To",
        DimensionsDataType.Instance, 
        default(Dimensions)
    );
		#endregion

		#region Private fields

		private Dimensions _to;

		#endregion
		#region Public Properties

		public Dimensions To
		{
			get
			{
				return _to;
			}
			set
			{
				if (_to != value)
				{
					DataObjectImpl.SetValue(this, ToProperty, value, null, ref _to);
				}
			}
		}
		#endregion

		#region Public Overrides / New

		public override OperationType OperationType
		{
			get
			{
				return OperationType.Resize;
			}
		}

        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg); 
        }

        public override string ToString()
        {
            if (Target == null)
            {
                return "Resize";
            }
            else
            {
                return "Resize " + string.Join(".", Target) +
                                " to " + To.Width + "x" + To.Height;
            }
        }

        public override bool Equals(IViewValue value)
        {
            Resize resize = value as Resize;
            return resize != null && resize.Target == Target && resize.To == To;
        }

        protected override IAppliedOperation Execute(OperationContext context)
        {
            var target = context.Resolve(Target);
            if (target == null)
            {
                return null;
            }

            var bounds = BoundsHelper.GetBounds(target) ?? Bounds.Zero;
            var newBounds = bounds.ResizeTo(To);

            var animationInstance = OperationAnimations.ApplyResize(
                context, 
                target, 
                To, 
                context.ApplyEffects ? this.Duration : 0, 
                context.ApplyEffects ? this.StartTimeMilliseconds : 0, 
                this.Easing, 
                this
            );
            
            return new AppliedResize(
                this, 
                target, 
                new RollbackAction(animationInstance.Rollback), 
                animationInstance, 
                bounds, 
                newBounds
            );
        }

		#endregion

		private void OnInitialized()
		{
            this.Description = SR.ResizeOperationDescription;
            this.CanDefineDuration = true;
		}

	    public Resize()
	    {
			OnInitialized();
	    }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ToProperty);
        }

		public override DataType GetDataType()
        {
            return DataTypeInstance;
        }


		protected override void WriteValues(IDataPropertyWriter writer)
		{
            writer.WriteObject(ToProperty, _to);
            base.WriteValues(writer);
		}


		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			int propMemberNameLength = prop.Name.Length;
			if (propMemberNameLength == 2)
			{
                {
                    if ((object)prop == (object)ToProperty) { return To; }
                }
			}

			return base.GetValue(prop, createDefaultInstance);
		}


		protected override void SetValue(DataProperty prop, object value)
		{
			int propMemberNameLength = prop.Name.Length;
			if (propMemberNameLength == 2)
			{
                {
                    if ((object)prop == (object)ToProperty) { To = (Dimensions)value; return; }
                }
			}

			base.SetValue(prop, value);
		}
    }
}
