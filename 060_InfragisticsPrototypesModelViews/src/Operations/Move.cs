using System;

using __OperationType__ = Infragistics.Prototypes.Model.Views.Operations.OperationType;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	using Infragistics.Prototypes.Model.Views.Animations;
	/// <summary>
	/// Defines an operation, which contains the delta parameters required to move an element.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Move : ChangeOperation
	{
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[Data]////////////////////////
		private Infragistics.Prototypes.Model.Views.Primitives.OptionalPosition _to;
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[Data]////////////////////////
		private System.String _at;
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[Data]////////////////////////
		private System.String _before;
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[Data]////////////////////////
		private System.Boolean _top;
		/// <summary>
		/// Gets a value indicating the type of operation represented by this instance.
		/// </summary>
		public override __OperationType__ OperationType
		{
			get
			{
				return __OperationType__.Move;
			}
		}
		/// <summary>
		/// Gets a value indicating whether this operation changes the parent of the object
		/// </summary>
		public bool ChangesParent
		{
			get
			{
				//we don't have Map/Unmap ability, so moving objects around will only work when the parent changes
				return !string.IsNullOrEmpty(this.At) || !string.IsNullOrEmpty(this.Before) || this.Top;
			}
		}
		/// <summary>
		/// Determines whether the specified System.Object is equal to this instance.
		/// </summary>
		/// <remarks>
		/// Executes a custom equals operation for the implementing type.
		/// </remarks>
		public override bool Equals(IViewValue value)
		{
			var right = value as Move;

			return (right != null) && (right.Target == this.Target) && (right.To == this.To) && (right.At == this.At) && (right.Before == this.Before);
		}

		public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
		{
			visitor.Visit( this, arg );
		}
		public override string ToString()
		{
			if (this.Target == null)
			{
				return "Move";
			}

			if (this.To.HasValue)
			{
				return "Move " + this.Target + " to " + To.Value.X + ", " + To.Value.Y + (!String.IsNullOrEmpty(At) ? " at " + At : String.Empty) + (!String.IsNullOrEmpty(Before) ? " before " + Before : String.Empty);
			}

			return "Z-order change";
		}

		public override string[] GetQualifiedDependsOnIds()
		{
			if (String.IsNullOrEmpty(this.At))
			{
				return new string[] { this.Target };
			}

			return new string[] { this.Target, this.At };
		}

		/// <summary>
		/// Executes the operation in a specific context
		/// </summary>
		protected override IAppliedOperation Execute(OperationContext context)
		{
			var target = context.Resolve(this.Target, false);
			if (target == null)
			{
				return null;
			}

			if (target.ParentElement == null)
			{
				if (IsChangePositionImmediatelyOperation(context))
				{
					return ExecuteChangePositionImmediately(target);
				}

				return null;
			}

			var sourceCollection = (IDataCollection)target.ParentProperty.GetValue(target.ParentElement);
			var destinationCollection = ResolveAt(context, sourceCollection);
			if (destinationCollection == null)
			{
				return null;
			}

			var containerSource = destinationCollection.OwnerObject as ViewElement;
			if (containerSource != null)
			{
				if (target.IsAncestorOf(containerSource))
				{
					return null;
				}
			}

			var before = !String.IsNullOrEmpty(this.Before) ? context.Resolve(this.Before, false) as Control : null;

			int sourceItemIndex;
			int destinationItemIndex;
			LoadSourceAndDestinationIndex(target, before, sourceCollection, destinationCollection, out sourceItemIndex, out destinationItemIndex);

			var oldBounds = BoundsHelper.GetBounds(target, false);
			Bounds newBounds = (this.To.HasValue && oldBounds != null) ? oldBounds.MoveTo(this.To.Value) : oldBounds;

			if (context.ApplyEffects)
			{
				var moveAnimation = OperationAnimations.ApplyMove(context, target, before, sourceCollection, sourceItemIndex, oldBounds != null ? (Position?)oldBounds.Location : null, destinationCollection, destinationItemIndex, newBounds != null ? (Position?)newBounds.Location : null,
					context.ApplyEffects ? this.Duration : 0, context.ApplyEffects ? this.StartTimeMilliseconds : 0, this.Easing, this);

				return new AppliedMove(this, target, new RollbackAction(moveAnimation.Rollback), moveAnimation, sourceCollection, sourceItemIndex, destinationCollection, destinationItemIndex, oldBounds, newBounds);			
			}
			
			if (destinationCollection != sourceCollection || sourceItemIndex != destinationItemIndex)
			{
				// remove from source collection
				sourceCollection.RemoveAt(sourceItemIndex);

				//set the location of the destination
				if (oldBounds != null)
				{
					target.SetBounds(oldBounds.MoveTo(newBounds.Location));
				}

				//insert into the destination collection
				destinationCollection.Insert(destinationItemIndex, target);
			}
			else if (oldBounds != null)
			{
				target.SetBounds(oldBounds.MoveTo(newBounds.Location));
			}

			return new AppliedMove(this, target, CreateRollback(target, sourceCollection, destinationCollection, sourceItemIndex, destinationItemIndex, oldBounds), null, sourceCollection, sourceItemIndex, destinationCollection, destinationItemIndex, oldBounds, newBounds);						
		}

		private RollbackAction CreateRollback(ViewElement target, IDataCollection source, IDataCollection destination, int sourceIndex, int destinationIndex, Bounds sourceBounds)
		{
			DataContract.NotNull(target, "target");

			return new RollbackAction(
				context =>
				{
					if (destination != source || sourceIndex != destinationIndex)
					{
						if (destinationIndex < destination.Count && ReferenceEquals(destination[destinationIndex], target))
						{
							destination.RemoveAt(destinationIndex);
						}
						else
						{
							destination.Remove(target);
						}

						Bounds currentBounds = target.GetBounds(false);
						if (currentBounds != null)
						{
							target.SetBounds(currentBounds.MoveTo(sourceBounds.Location));
						}

						source.Insert(sourceIndex, target);
					}
					else
					{
						Bounds currentBounds = target.GetBounds(false);
						if (currentBounds != null)
						{
							target.SetBounds(currentBounds.MoveTo(sourceBounds.Location));
						}
					}
				});
		}

		private IDataCollection ResolveAt(OperationContext context, IDataCollection sourceCollection)
		{
			if (!string.IsNullOrEmpty(this.At))
			{
				var destinationContainer = context.Resolve(this.At, false);
				var container = destinationContainer as IContainer;
				return container != null ? container.Children : null;
			}

			return sourceCollection;
		}

		private bool IsChangePositionImmediatelyOperation(OperationContext context)
		{
			return string.IsNullOrEmpty(At) && string.IsNullOrEmpty(Before) && this.To.HasValue && !context.ApplyEffects;
		}

		private IAppliedOperation ExecuteChangePositionImmediately(ViewElement target)
		{
			var oldBounds = target.GetBounds();
			var newBounds = oldBounds.MoveTo(this.To.Value);
			target.SetBounds(newBounds);
			return new AppliedMove(this, target, new RollbackAction((context) =>
			                                                        	{
			                                                        		target.SetBounds(oldBounds);
			                                                        		context.NotifyEnded(true); //This is applied immediatelly
			                                                        	}), 
			                      null, null, 0, null, 0, oldBounds, newBounds);
		}

		private void LoadSourceAndDestinationIndex(ViewElement target, ViewElement before, IDataCollection source, IDataCollection destination, out int sourceIndex, out int destinationIndex)
		{
			sourceIndex = source.IndexOf(target);

			if (string.IsNullOrEmpty(this.At) && string.IsNullOrEmpty(this.Before) && !this.Top)
			{
				destinationIndex = sourceIndex;
				return;
			}

			if (before != null)
			{
				destinationIndex = destination.IndexOf(before);

				if (destinationIndex == -1)
				{
					destinationIndex = destination.Count;
				}
			}
			else
			{
				destinationIndex = destination.Count; //this includes Top being true
			}

			if (source == destination && destinationIndex > sourceIndex)
			{
				--destinationIndex;
			}
		}

		private void OnInitialized()
		{
			UpdateDescriptionAndDuration();
			this.PropertyChanged += this.MovePropertyChanged;
		}

		private void MovePropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property != Move.ToProperty)
			{
				return;
			}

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
    
		/// <summary>
		/// Initializes a new instance of this type of System.Object.
		/// </summary>
		public Move()
		{
			this.Initialize();
			this.OnInitialized();
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[LoadTypeMembers]/////////////
		private static new void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add( ToProperty );
			collection.Add( AtProperty );
			collection.Add( BeforeProperty );
			collection.Add( TopProperty );
      }
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[DataType]////////////////////
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Operations", "Move", DataTypeKind.Object, typeof(Move), typeof(ChangeOperation), null, (DataType t) => { return new Move(); }, Move.LoadTypeMembers, null );
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[GetDataType]/////////////////
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[WriteValues]//////////////////
		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteObject( ToProperty, this._to );
			writer.WriteString( AtProperty, this._at );
			writer.WriteString( BeforeProperty, this._before );
			writer.WriteBool( TopProperty, this._top );
			base.WriteValues(writer);
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members.Dynamic]///[GetValue]///////////////
		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			switch (prop.Name.Length)
			{
				case 2:
					if (prop == ToProperty)
						return this.To;
					if (prop == AtProperty)
						return this.At;
					break;
				case 3:
					if (prop == TopProperty)
						return this.Top;
					break;
					case 6:
					if (prop == BeforeProperty)
						return this.Before;
					break;
			}

			return base.GetValue( prop, createDefaultInstance );
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members.Dynamic]///[SetValue]///////////////
		protected override void SetValue( DataProperty prop, object value )
		{
			switch (prop.Name.Length)
			{
				case 2:
					if (prop == Move.ToProperty)
					{
						this.To = (Primitives.OptionalPosition)value;
						return;
					}
					if (prop == AtProperty)
					{
						this.At = (System.String)value;
						return;
					}
					break;
					case 3:
					if (prop == TopProperty)
					{
						this.Top = (System.Boolean)value;
						return;
					}
					break;
					case 6:
					if (prop == BeforeProperty)
					{
						this.Before = (System.String)value;
						return;
					}
					break;
			}

			base.SetValue( prop, value );
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members.Dynamic]///[Initialize]/////////////
		private void Initialize()
		{
			this.To = (Infragistics.Prototypes.Model.Views.Primitives.OptionalPosition)Infragistics.Prototypes.Model.Views.Primitives.OptionalPosition.Empty;
			this.At = (System.String)String.Empty;
			this.Before = (System.String)String.Empty;
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Properties]/////[Property]/////////////////
		public Infragistics.Prototypes.Model.Views.Primitives.OptionalPosition To
		{
			get 
			{
				return this._to;
			}
			set 
			{
				if (this._to != value)
				{
					DataObjectImpl.SetValue<Infragistics.Prototypes.Model.Views.Primitives.OptionalPosition>( this, ToProperty, value, null, ref _to );
				}
			}
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Properties]/////[Property]/////////////////
		public System.String At
		{
			get 
			{
				return this._at;
			}
			set 
			{
				if (this._at != value)
				{
					DataObjectImpl.ValidateStringValue(value, "At");
					DataObjectImpl.SetValue<System.String>( this, AtProperty, value, OnAtPropertyChanged, ref _at );
				}
			}
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Properties]/////[Property]/////////////////
		public System.String Before
		{
			get 
			{
				return this._before;
			}
			set 
			{
				if (this._before != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Before");
					DataObjectImpl.SetValue<System.String>( this, BeforeProperty, value, null, ref _before );
				}
			}
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Properties]/////[Property]/////////////////
		public System.Boolean Top
		{
			get 
			{
				return this._top;
			}
			set 
			{
				if (this._top != value)
				{
					DataObjectImpl.SetValue<System.Boolean>( this, TopProperty, value, null, ref _top );
				}
			}
		}
		/////////////////////////////////////////////////////////////
		///////[Scene]///[Members]/////[PropertyDeclaration]/////////
		public static readonly DataProperty ToProperty = DataProperty.Create( DataTypeInstance, "To", Infragistics.Prototypes.Model.Views.Primitives.OptionalPositionDataType.Instance, Infragistics.Prototypes.Model.Views.Primitives.OptionalPosition.Empty );
		public static readonly DataProperty AtProperty = DataProperty.Create( DataTypeInstance, "At", typeof(String), String.Empty );
		public static readonly DataProperty BeforeProperty = DataProperty.Create( DataTypeInstance, "Before", typeof(String), String.Empty );
		public static readonly DataProperty TopProperty = DataProperty.Create( DataTypeInstance, "Top", typeof(Boolean), false );
	}
}
