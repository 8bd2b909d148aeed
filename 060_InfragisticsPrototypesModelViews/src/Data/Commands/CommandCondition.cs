using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public abstract class CommandCondition : DataObject
	{
		// data members
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandCondition", DataTypeKind.Class, typeof( CommandCondition ), typeof( DataObject ), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null );
		public static readonly DataProperty IsWhileProperty = DataProperty.Create( DataTypeInstance, "IsWhile", typeof( bool ), false, DataPropertyFlags.None );

		private bool _isWhile;

		// structure
		public virtual new void Visit<TArg>( ICommandVisitor<TArg> visitor, TArg args )
		{
			// new virtual method created because the signatures conflict between different base classes
			visitor.Visit( this, args );
		}

		public abstract bool Matches( CommandCondition condition );
		public abstract bool Matches( CommandExecuteContext context );

		public static bool Matches( CommandCondition conditionA, CommandCondition conditionB )
		{
			return conditionA == conditionB || conditionA != null && conditionA.Matches( conditionB );
		}

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 1;
			collection.Add( IsWhileProperty );
		}

		public override DataType GetDataType( )
		{
			return DataTypeInstance;
		}

		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteBool( IsWhileProperty, _isWhile );
			base.WriteValues( writer );
		}

		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			if ( prop == IsWhileProperty )
				return this.IsWhile;
			return base.GetValue( prop, createDefaultInstance );
		}

		protected override void SetValue( DataProperty prop, object value )
		{
			if ( prop == IsWhileProperty )
			{
				this.IsWhile = (bool)value;
				return;
			}
			base.SetValue( prop, value );
		}

		public bool IsWhile
		{
			get { return _isWhile; }
			set
			{
				if ( _isWhile != value )
					DataObjectImpl.SetValue<bool>( this, IsWhileProperty, value, null, ref _isWhile );
			}
		}
	}
}
