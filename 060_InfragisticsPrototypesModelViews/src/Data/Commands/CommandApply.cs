using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class CommandApply : Command
	{
		// data members
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandApply", DataTypeKind.Class, typeof( CommandApply ), typeof( Command ), null, t => new CommandApply( ), LoadTypeMembers, null );
		public static readonly DataProperty SceneIdProperty = DataProperty.Create( DataTypeInstance, "SceneId", typeof( string ), string.Empty, DataPropertyFlags.None );

		private string _sceneId;

		public CommandApply( string sceneId ) : this( )
		{
			this.SceneId = sceneId;
		}
		
		public override string ToString( )
		{
			return "Apply " + this.SceneId;
		}

		// structure
		public override void Visit<T>( ICommandVisitor<T> visitor, T arg )
		{
			visitor.Visit( this, arg );
		}

		public override bool Execute( CommandExecuteContext context )
		{
		    var newTarget = (ViewElement)context.Source;
		    SceneManager.Apply(this.SceneId, newTarget, this);
		    return true;
		}

        public override bool Matches(Command command)
        {
            var apply = command as CommandApply;
            return apply != null && apply.SceneId == this.SceneId;
        }

		public CommandApply( )
		{
			Initialize( );
		}

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 1;
			collection.Add( SceneIdProperty );
		}

		public override DataType GetDataType( )
		{
			return DataTypeInstance;
		}

		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteString( SceneIdProperty, _sceneId );
			base.WriteValues( writer );
		}

		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			if ( prop == SceneIdProperty )
				return this.SceneId;
			return base.GetValue( prop, createDefaultInstance );
		}

		protected override void SetValue( DataProperty prop, object value )
		{
			if ( prop == SceneIdProperty )
			{
				this.SceneId = (string)value;
				return;
			}
			base.SetValue( prop, value );
		}

		private void Initialize( )
		{
			this.SceneId = string.Empty;
		}

		public string SceneId
		{
			get { return _sceneId; }
			set
			{
				if ( _sceneId != value )
				{
					DataObjectImpl.ValidateStringValue( value, "SceneId" );
					DataObjectImpl.SetValue<string>( this, SceneIdProperty, value, null, ref _sceneId );
				}
			}
		}
	}
}
