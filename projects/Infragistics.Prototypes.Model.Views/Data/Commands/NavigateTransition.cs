using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Describes the transition used for navigation.
    /// </summary>
	public class NavigateTransition : DataObject
	{
		/// <inheritdoc/>
		public NavigateTransition()
        {
            // Initialize sets Direction to Left so that it equals the DirectionProperty default.
            // Duration relies on the field's own 0.
            this.Initialize();
        }

		/// <inheritdoc/>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(TypeProperty);
            collection.Add(DurationProperty);
            collection.Add(DirectionProperty);
        }

		/// <inheritdoc/>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <inheritdoc/>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(TypeProperty, _type);
			writer.WriteDouble(DurationProperty, _duration);
			// Type and Direction are written as objects through their enum data types; Duration is
			// written as a plain double.
			writer.WriteObject(DirectionProperty, _direction);
			base.WriteValues(writer);
		}

		/// <inheritdoc/>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// The length picks the candidate: 4 is "Type", 8 is "Duration", 9 is "Direction". The
			// reference check then confirms it.
			switch(prop.Name.Length)
			{
				case 4:
					if (prop == TypeProperty)
						return this.Type;
					break;
				case 8:
					if (prop == DurationProperty)
						return this.Duration;
					break;
				case 9:
					if (prop == DirectionProperty)
						return this.Direction;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <inheritdoc/>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch(prop.Name.Length)
			{
				case 4:
					if (prop == TypeProperty)
					{
						this.Type = (NavigateTransitionType)value;
						return;
					}
					break;
				case 8:
					if (prop == DurationProperty)
					{
						this.Duration = (Double)value;
						return;
					}
					break;
				case 9:
					if (prop == DirectionProperty)
					{
						this.Direction = (Direction)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Type = NavigateTransitionType.None;
			// Left, not None, is the default direction here, to match DirectionProperty.
			this.Direction = Direction.Left;
		}

		/// <summary>
		/// Defines the <see cref="DataType"/> for the class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "NavigateTransition", DataTypeKind.Class, 
			typeof(NavigateTransition), typeof(DataObject), null, t => new NavigateTransition(), LoadTypeMembers, null);

		/// <summary>
		/// Gets the definition for the <see cref="Type"/> property.
		/// </summary>
		public static readonly DataProperty TypeProperty = DataProperty.Create(DataTypeInstance, "Type", NavigateTransitionTypeDataType.Instance, NavigateTransitionType.None);

		/// <summary>
		/// Gets the definition for the <see cref="Duration"/> property.
		/// </summary>
		public static readonly DataProperty DurationProperty = DataProperty.Create(DataTypeInstance, "Duration", typeof(Double), 0);

		/// <summary>
		/// Gets the definition for the <see cref="Direction"/> property.
		/// </summary>
		public static readonly DataProperty DirectionProperty = DataProperty.Create(DataTypeInstance, "Direction", DirectionDataType.Instance, Direction.Left);

		private NavigateTransitionType _type;
		private Double _duration;
		private Direction _direction;

		/// <summary>
		/// Gets or sets the type of the transition.
		/// </summary>
        public NavigateTransitionType Type
		{
			get { return _type; }
			set 
			{
				if (_type != value)
				{
					DataObjectImpl.SetValue<NavigateTransitionType>(this, TypeProperty, value, null, ref _type);
				}
			}
		}

		/// <summary>
		/// Gets or sets the duration.
		/// </summary>
        public Double Duration
		{
			get { return _duration; }
			set 
			{
				// A change-only write means that setting the same value never notifies.
				if (_duration != value)
				{
					DataObjectImpl.SetValue<Double>(this, DurationProperty, value, null, ref _duration);
				}
			}
		}

		/// <summary>
		/// Gets or sets the direction of the transition.
		/// </summary>
        public Direction Direction
		{
			get { return _direction; }
			set 
			{
				if (_direction != value)
				{
					DataObjectImpl.SetValue<Direction>(this, DirectionProperty, value, null, ref _direction);
				}
			}
		}

	}
}
