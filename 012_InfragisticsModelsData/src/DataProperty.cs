using System;
using System.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
	#region DataProperty Class

	[System.CodeDom.Compiler.GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class DataProperty :
		DataMember
	{
		private DataType		_type;
		private DataPropertyFlags	_flags;
		private readonly System.Type	_instanceType;
		private object			_defaultValue;
		private readonly int		_globalIndex = Global.GetNextIndex();

		public DataProperty()
		{
			Initialize();
		}

		public static readonly DataType DataTypeInstance =
			new DataType(
				"Infragistics.Models.Data",
				"DataProperty",
				DataTypeKind.CompositeType,
				typeof( DataProperty ),
				typeof( DataMember ),
				null,
				t => new DataProperty( ),
				LoadTypeMembers,
				new DataPropertySerializer( )
			);
		public static readonly DataProperty TypeProperty =
			Create( DataTypeInstance, "Type", typeof( DataType ), null, DataPropertyFlags.ReadOnly | DataPropertyFlags.Hidden );
		public static readonly DataProperty FlagsProperty =
			Create( DataTypeInstance, "Flags", DataPropertyFlagsDataType.Instance, DataPropertyFlags.None, DataPropertyFlags.ReadOnly );

		private static void LoadTypeMembers( DataType type,
			DataCollection<DataMember> collection )
		{
			collection.Capacity = 2;
			collection.Add( TypeProperty );
			collection.Add( FlagsProperty );
		}

		public override DataType GetDataType( )
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(
			IDataPropertyWriter writer )
		{
			writer.WriteEnum(
				FlagsProperty,
				_flags,
				DataPropertyFlagsDataType.Instance.Flags );
			base.WriteValues( writer );
		}

		protected override object GetValue( DataProperty prop,
			bool createDefaultInstance )
		{
			switch ( prop.Name.Length )
			{
				case 4:
					if ( prop == TypeProperty )
						return this.Type;
					break;
				case 5:
					if ( prop == FlagsProperty )
						return this.Flags;
					break;
			}

			return base.GetValue( prop, createDefaultInstance );
		}

		protected override void SetValue( DataProperty prop,
			object value )
		{
			switch ( prop.Name.Length )
			{
				case 4:
					if ( prop == TypeProperty )
					{
						this.Type = ( DataType )value;
						return;
					}
					break;
				case 5:
					if ( prop == FlagsProperty )
					{
						this.Flags = ( DataPropertyFlags )value;
						return;
					}
					break;
			}

			base.SetValue( prop, value );
		}

		private void Initialize( )
		{
			this.Flags = DataPropertyFlags.None;
		}

		#region Flags

		public DataPropertyFlags Flags
		{
			get
			{
				return _flags;
			}
			private set
			{
				if ( _flags != value )
					DataObjectImpl.SetValue<DataPropertyFlags>( this, FlagsProperty, value, null, ref _flags );
			}
		}
		#endregion
		#region Constructors

		protected DataProperty(
			DataType ownerDataType,
			string name,
			System.Type instanceType,
			DataType dataType,
			object defaultValue,
			DataPropertyFlags flags )
		{
			DataContract.NotNull( ownerDataType, "ownerDataType" );
			DataContract.NotNull( name, "name" );
			DataContract.NotNull( instanceType, "instanceType" );

			_instanceType = instanceType;
			Initialize( ownerDataType, name, dataType, defaultValue, flags );
		}
		#endregion

		#region Properties
		public bool IsCalculated
		{
			get
			{
				return ( this.Flags &
					( DataPropertyFlags.Calculated | DataPropertyFlags.Parent | DataPropertyFlags.ParentProperty ) ) != DataPropertyFlags.None;
			}
		}

		public bool IsReadWriteCalculated
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.ReadWriteCalculated ) != DataPropertyFlags.None;
			}
		}

		public bool IsCloneable
		{
			get
			{
				return !this.IsCalculated &&
					( this.Flags &
					DataPropertyFlags.NotCloneable ) == DataPropertyFlags.None;
			}
		}

		public bool IsExtension
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.Extension ) != DataPropertyFlags.None;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.ReadOnly ) != DataPropertyFlags.None;
			}
		}

		public bool IsParent
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.Parent ) != DataPropertyFlags.None;
			}
		}

		public bool IsParentProperty
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.ParentProperty ) != DataPropertyFlags.None;
			}
		}

		public bool IsPersistent
		{
			get
			{
				return !this.IsCalculated &&
					( this.Flags &
					DataPropertyFlags.NotPersistent ) == DataPropertyFlags.None;
			}
		}

		public bool IsSetParent
		{
			get
			{
				return !this.IsCalculated &&
					( this.Flags &
					DataPropertyFlags.NotSetParent ) == DataPropertyFlags.None;
			}
		}

		public bool IsUndoable
		{
			get
			{
				return !this.IsCalculated &&
					( this.Flags &
					DataPropertyFlags.NotUndoable ) == DataPropertyFlags.None;
			}
		}

		public bool IsWeak
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.Weak ) != DataPropertyFlags.None;
			}
		}

		public bool IsEventCommand
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.EventCommand ) != DataPropertyFlags.None;
			}
		}

		public bool IsHidden
		{
			get
			{
				return ( this.Flags &
					DataPropertyFlags.Hidden ) != DataPropertyFlags.None;
			}
		}

		public DataType Type
		{
			get
			{
				if ( _type == null )
				{
					Interlocked.CompareExchange(
						ref _type,
						DataTypeCatalog.GetDataType( _instanceType ),
						null );
				}

				return _type;
			}
			private set
			{
				if ( _type != value )
					DataObjectImpl.SetValue<DataType>( this, TypeProperty, value, null, ref _type );
			}
		}

		public override DataMemberType MemberType
		{
			get { return DataMemberType.Property; }
		}

		public int GlobalIndex { get { return _globalIndex; } }
		#endregion
		#region Factory

		public static DataProperty Create(
			DataType ownerDataType,
			string name,
			System.Type instanceType,
			object defaultValue,
			DataPropertyFlags flags )
		{
			return new DataProperty(
				ownerDataType, name, instanceType, null, defaultValue, flags );
		}

		public static DataProperty Create(
			DataType ownerDataType,
			string name,
			DataType dataType,
			object defaultValue,
			DataPropertyFlags flags )
		{
			return new DataProperty(
				ownerDataType,
				name,
				dataType.InstanceType,
				dataType,
				defaultValue,
				flags );
		}

		public static DataProperty Create<TValue>(
			DataType ownerDataType,
			string name,
			System.Type instanceType,
			TValue defaultValue,
			DataPropertyFlags flags,
			Action<DataObject, TValue> validate )
		{
			if (validate != null)
				return new DataPropertyValidateExtension<TValue>( ownerDataType, name, instanceType, null, defaultValue, flags, validate );

			return DataProperty.Create( ownerDataType, name, instanceType, defaultValue, flags );
		}

		public static DataProperty Create<TValue>(
			DataType ownerDataType,
			string name,
			DataType dataType,
			TValue defaultValue,
			DataPropertyFlags flags,
			Action<DataObject, TValue> validate )
		{
			if (validate != null)
				return new DataPropertyValidateExtension<TValue>( ownerDataType, name, dataType.InstanceType, dataType, defaultValue, flags, validate );

			return DataProperty.Create( ownerDataType, name, dataType, defaultValue, flags );
		}

		public static DataProperty Create<TOwner, TValue>( DataType ownerDataType, string name, DataType dataType,
			Func<TOwner, TValue> defaultValue,
			DataPropertyFlags flags )
			where TOwner : DataObject
		{
			if ( ownerDataType.InstanceType != typeof( TOwner ) )
				throw new ArgumentException( @"Owner data type instance must match the property TOwner type." );
			return new CustomDefaultDataProperty<TOwner, TValue>(
				ownerDataType, name, typeof(TValue), dataType, defaultValue, flags);
		}

		public static DataProperty Create<TOwner, TValue>(
			DataType ownerDataType,
			string name,
			DataType dataType,
			Func<TOwner, TValue> defaultValue,
			DataPropertyFlags flags,
			Action<DataObject, TValue> validate)
			where TOwner : DataObject
		{
			if ( ownerDataType.InstanceType != typeof( TOwner ) )
				throw new ArgumentException( @"Owner data type instance must match the property TOwner type." );

			if (validate != null)
				return new ValidateCustomDefaultDataProperty<TOwner, TValue>( ownerDataType, name, typeof( TValue ), dataType, defaultValue, flags, validate );

			return DataProperty.Create<TOwner, TValue>( ownerDataType, name, dataType, defaultValue, flags );
		}

		public static DataProperty Create<TOwner, TValue>( DataType ownerDataType,
			string name,
			Func<TOwner, TValue> defaultValue,
			DataPropertyFlags flags )
			where TOwner : DataObject
		{
			if ( ownerDataType.InstanceType != typeof( TOwner ) )
				throw new ArgumentException( @"Owner data type instance must match the property TOwner type." );
			return new CustomDefaultDataProperty<TOwner, TValue>(
				ownerDataType, name, typeof(TValue), null, defaultValue, flags );
		}

		public static DataProperty Create<TOwner, TValue>(
			DataType ownerDataType,
			DataType dataType,
			string name,
			Func<TOwner, TValue> defaultValue,
			DataPropertyFlags flags,
			Action<DataObject, TValue> validate)
			where TOwner : DataObject
		{
			if ( ownerDataType.InstanceType != typeof( TOwner ) )
				throw new ArgumentException( @"Owner data type instance must match the property TOwner type." );

			if (validate != null)
				return new ValidateCustomDefaultDataProperty<TOwner, TValue>( ownerDataType, name, typeof( TValue ), dataType, defaultValue, flags, validate );

			return DataProperty.Create<TOwner, TValue>( ownerDataType, name, dataType, defaultValue, flags );
		}

		public static DataProperty Create<TOwner, TValue>(
			DataType ownerDataType,
			string name,
			Func<TOwner, TValue> defaultValue,
			DataPropertyFlags flags,
			Action<DataObject, TValue> validate)
			where TOwner : DataObject
		{
			if ( ownerDataType.InstanceType != typeof( TOwner ) )
				throw new ArgumentException( @"Owner data type instance must match the property TOwner type." );

			if (validate != null)
				return new ValidateCustomDefaultDataProperty<TOwner, TValue>( ownerDataType, name, typeof( TValue ), null, defaultValue, flags, validate );

			return DataProperty.Create<TOwner, TValue>( ownerDataType, name, defaultValue, flags );
		}

		#endregion
		#region Methods

		public virtual object GetDefaultValue(
			DataObject obj )
		{
			return _defaultValue;
		}
		public object GetValue(
			DataObject obj )
		{
			return this.GetValue( obj, true );
		}

		public object GetValue(
			DataObject obj, bool createDefaultInstance )
		{
			DataContract.NotNull( obj, "obj" );
			return obj.InvokeGetValue( this, createDefaultInstance );
		}

		public string GetValueAsString(
			DataObject obj )
		{
			return this.GetValueAsString( obj, true );
		}

		public string GetValueAsString(
			DataObject obj, bool createDefaultInstance )
		{
			DataContract.NotNull( obj, "obj" );
			if ( this.Type.Serializer == null )
			{
				throw new ArgumentException(
					SR.PropertyNotSerializableCannotGetItAsString( this.Name, this.Type.Name ) );
			}
			return this.Type.Serializer.ObjectToString(
				this.Type, this.GetValue( obj, createDefaultInstance ) );
		}

		public void SetDefaultValue(
			DataObject obj )
		{
			this.SetValue( obj, this.GetDefaultValue( obj ) );
		}

		public void SetValue(
			DataObject obj, object value )
		{
			DataContract.NotNull( obj, "obj" );
			if ( this.IsReadOnly )
			{
				throw new ArgumentException(
					SR.CannotSetAValueOnAReadOnlyProperty( this.Name ) );
			}
			obj.InvokeSetValue( this, value );
		}

		public void SetValueFromString(
			DataObject obj, string value )
		{
			DataContract.NotNull( obj, "obj" );
			if ( this.Type.Serializer == null )
			{
				throw new ArgumentException(
					SR.PropertyNotSerializableCannotBeSetFromString( this.Name, this.Type.Name ) );
			}
			this.SetValue(
				obj, this.Type.Serializer.ObjectFromString( this.Type, value ) );
		}

		public bool HasDefaultValue(
			DataObject obj )
		{
			DataContract.NotNull( obj, "obj" );
			return obj.InvokeHasDefaultValue( this );
		}

		public void Reset( DataObject obj )
		{
			obj.InvokeReset( this );
		}

		public override string ToString()
		{
			return this.Name;
		}


		// Added an internal method for setting the value of a property that is read-only.
		internal void SetValueEvenReadOnly(
			DataObject obj, object value )
		{
			DataContract.NotNull( obj, "obj" );
			obj.InvokeSetValue( this, value );
		}
		internal void Initialize(
			DataType ownerDataType,
			string name,
			DataType type,
			object defaultValue,
			DataPropertyFlags flags )
		{
			if ( name == null )
				throw new ArgumentNullException( "name" );

			base.InitializeMember( ownerDataType, name );

			_type = type;
			_flags = flags;

			_defaultValue = defaultValue;
		}

		internal void InvokeValidate( DataObject obj, object value )
		{
			OnValidate( obj, value );
		}

		protected virtual void OnValidate( DataObject obj, object value )
		{
		}
		#endregion
		#region Private Members
		private static class Global
		{
			private static int _LastIndex;
			public static int GetNextIndex()
			{
				return Interlocked.Add( ref _LastIndex, 3 );
			}
		}

		private class DataPropertyValidateExtension<TValue> : DataProperty
		{
			private readonly Action<DataObject, TValue> _validate;

			public DataPropertyValidateExtension(DataType ownerDataType, string name, Type instanceType, DataType dataType, object defaultValue, DataPropertyFlags flags, Action<DataObject, TValue> validate) 
				: base(ownerDataType, name, instanceType, dataType, defaultValue, flags)
			{
				if (this.IsExtension == false)
					throw new ArgumentException(SR.ValidateMethodIsOnlyUsedForExtensionProperties);
	
				_validate = validate;
			}

			protected override void OnValidate( DataObject obj, object value )
			{
				_validate( obj, ( TValue )value );
				base.OnValidate( obj, value );
			}
		}

		#endregion // Private Members

		#region CustomDefaultDataProperty<TOwner, TValue> Class
		private class CustomDefaultDataProperty<TOwner, TValue> : DataProperty
			where TOwner : DataObject
		{
			private readonly Func<TOwner, TValue> _getDefaultValue;

			public CustomDefaultDataProperty(
				DataType ownerDataType, string name, Type instanceType,
				DataType dataType,
				Func<TOwner, TValue> getDefaultValue,
				DataPropertyFlags flags )
				: base( ownerDataType, name, instanceType, dataType, null, flags )
			{
				_getDefaultValue = getDefaultValue;
			}

			public override object GetDefaultValue( DataObject obj )
			{
				return _getDefaultValue( ( TOwner )obj );
			}
		}
		#endregion // CustomDefaultDataProperty<TOwner, TValue> Class

		#region ValidateCustomDefaultDataProperty<TOwner, TValue>
		private class ValidateCustomDefaultDataProperty<TOwner, TValue> : DataProperty
			where TOwner : DataObject
		{
			private readonly Func<TOwner, TValue> _getDefaultValue;
			private readonly Action<DataObject, TValue> _validate;

			public ValidateCustomDefaultDataProperty(
				DataType ownerDataType, string name, Type instanceType,
				DataType dataType,
				Func<TOwner, TValue> getDefaultValue,
				DataPropertyFlags flags,
				Action<DataObject, TValue> validate )
				: base( ownerDataType, name, instanceType, dataType, null, flags )
			{
				if (this.IsExtension == false)
					throw new ArgumentException(SR.ValidateMethodIsOnlyUsedForExtensionProperties);

				_validate = validate;
				_getDefaultValue = getDefaultValue;
			}

			public override object GetDefaultValue( DataObject obj )
			{
				return _getDefaultValue( ( TOwner )obj );
			}

			protected override void OnValidate( DataObject obj, object value )
			{
				_validate( obj, ( TValue )value );
				base.OnValidate( obj, value );
			}
		}
		#endregion // ValidateCustomDefaultDataProperty<TOwner, TValue>
	}

	#endregion // DataProperty Class

	#region DataEventCommandProperty Class

	[System.CodeDom.Compiler.GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class DataEventCommandProperty :
		DataProperty
	{
		private readonly DataEvent _evnt;

		public static readonly DataType DataTypeInstance =
			new DataType(
				"Infragistics.Models.Data",
				"DataEventCommandProperty",
				DataTypeKind.CompositeType,
				typeof( DataEventCommandProperty ),
				typeof( DataProperty ),
				null,
				t => new DataEventCommandProperty( ),
				null,
				new DataEventCommandPropertySerializer( )
			);

		private DataEventCommandProperty( DataEvent evnt )
		{
			_evnt = evnt;
			this.Initialize(
				evnt.OwnerDataType,
				evnt.Name,
				DataCollection<IDataEventCommand>.DataTypeInstance,
				null,
				DataPropertyFlags.EventCommand
				);
		}

		public DataEvent Event
		{
			get { return _evnt; }
		}

		public static DataEventCommandProperty Create( DataEvent evnt )
		{
			return new DataEventCommandProperty( evnt );
		}

		public DataEventCommandProperty()
		{
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}

	#endregion // DataEventCommandProperty Class
}
