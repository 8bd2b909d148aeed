using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class CommandGoTo : Command
	{
		// data members
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandGoTo", DataTypeKind.Class, typeof( CommandGoTo ), typeof( Command ), null, t => new CommandGoTo( ), LoadTypeMembers, null );
		public static readonly DataProperty SceneIdProperty = DataProperty.Create( DataTypeInstance, "SceneId", typeof( string ), string.Empty, DataPropertyFlags.None );

		private string _sceneId;

		public CommandGoTo( string sceneId )
		{
			this.SceneId = sceneId;
		}

		public override string ToString( )
		{
			return "Go To " + this.SceneId;
		}

		// structure
		public override void Visit<T>( ICommandVisitor<T> visitor, T arg )
		{
			visitor.Visit( this, arg );
		}

		public override bool Execute( CommandExecuteContext context )
		{
		    var newTarget = (ViewElement)context.Source;
			SceneManager.GoTo(this.SceneId, newTarget, true, true);
			return true;
		}

        public override bool Matches(Command command)
        {
            var goTo = command as CommandGoTo;
            return goTo != null && goTo.SceneId == this.SceneId;
        }

		public CommandGoTo( )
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
