using System.CodeDom.Compiler;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class CommandSwitchTo : Command, IWithAutoRevertCommand
	{
		#region Nested types
        
        private class RevertSwitchToCommand : CommandRevert, IAutoRevertCommand
        {
            #region Fields

            private readonly ISceneInstance _parentScene;
            private readonly ISceneInstance _targetScene;
            private readonly int _autoRevertDuration;
            #endregion //Fields	
            
            #region Constructors
            public RevertSwitchToCommand(ISceneInstance parentScene, ISceneInstance targetScene, int autoRevertDuration)
            {
                _parentScene = parentScene;
                _targetScene = targetScene;
                _autoRevertDuration = autoRevertDuration;
            }
            #endregion //Constructors	

            #region Base class overrides

            #region Execute
            public override bool Execute(CommandExecuteContext context)
            {
                var control = (ViewElement)context.Source;
                Command controlCommand = context.Command;

                SceneManager.Revert(_targetScene.Id, control, controlCommand, _autoRevertDuration, result =>
                                                                                        {
                                                                                            if (result.Succeeded)
                                                                                                SceneManager.SwitchTo(_parentScene.Id, control, controlCommand);
                                                                                        });

                return true;
            }
            #endregion //Execute	

            #endregion //Base class overrides	
        }
		#endregion //Nested types

		#region Data type

		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandSwitchTo", DataTypeKind.Class, typeof(CommandSwitchTo), typeof(Command), null, t => new CommandSwitchTo(), LoadTypeMembers, null);
		public static readonly DataProperty SceneIdProperty = DataProperty.Create(DataTypeInstance, "SceneId", typeof(string), string.Empty, DataPropertyFlags.None);
		public static readonly DataProperty AutoRevertEventProperty = DataProperty.Create(DataTypeInstance, "AutoRevertEvent", typeof(DataEventCommandProperty), null, DataPropertyFlags.None);
		public static readonly DataProperty AutoRevertDurationProperty = DataProperty.Create(DataTypeInstance, "AutoRevertDuration", typeof(int), -1, DataPropertyFlags.None);

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(SceneIdProperty);
			collection.Add(AutoRevertEventProperty);
			collection.Add(AutoRevertDurationProperty);
		}
		#endregion //Data type

		#region Fields
		private string _sceneId;
		private DataEventCommandProperty _autoRevertEvent;
		private int _autoRevertDuration;
		#endregion //Fields

		#region Constructors
        public CommandSwitchTo()
        {
            this.Initialize();
        }

        public CommandSwitchTo(string sceneId)
            : this()
        {
            this.SceneId = sceneId;
        }

        public CommandSwitchTo(string sceneId, DataEvent autoRevertEvent, int autoRevertDuration)
            : this(sceneId)
        {
            this.AutoRevertEvent = autoRevertEvent != null ? autoRevertEvent.CommandProperty : null;
            this.AutoRevertDuration = autoRevertDuration;
        }

        private void Initialize()
        {
            this.SceneId = string.Empty;
            this.AutoRevertDuration = -1;
        }
        #endregion //Constructors

		#region Properties

		public string SceneId
		{
			get { return _sceneId; }
			set
			{
				if (_sceneId != value)
				{
					DataObjectImpl.ValidateStringValue(value, "SceneId");
					DataObjectImpl.SetValue<string>(this, SceneIdProperty, value, null, ref _sceneId);
				}
			}
		}

		public DataEventCommandProperty AutoRevertEvent
		{
			get { return _autoRevertEvent; }
			set
			{
				if (!ReferenceEquals(_autoRevertEvent, value))
				{
					DataObjectImpl.SetDataObjectValue<DataEventCommandProperty>(this, AutoRevertEventProperty, value, null, ref _autoRevertEvent);
				}
			}
		}

		public int AutoRevertDuration
		{
			get { return _autoRevertDuration; }
			set
			{
				if (_autoRevertDuration != value)
				{
					DataObjectImpl.SetValue<int>(this, AutoRevertDurationProperty, value, null, ref _autoRevertDuration);
				}
			}
		}
		#endregion //Properties

		#region Base class overrides 

		#region ToString

		public override string ToString()
		{
			return "Switch to " + this.SceneId;
		}
		#endregion //ToString

		#region Visit

		public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
		{
			visitor.Visit(this, arg);
		}
		#endregion //Visit

		#region Execute

		/// <summary>
		/// Performs the scene switching behavior - 
		/// </summary>
		/// <returns>Returns true if the command has been succesfully executed.</returns>
		public override bool Execute(CommandExecuteContext context)
		{
		    ViewElement sourceElement = (ViewElement) context.Source;
            ISceneInstance parentScene = ControlMap.GetOwnerScene(sourceElement, this, false); 
			ISceneInstance newScene = SceneManager.SwitchTo(this.SceneId, sourceElement.OwnerView, this);
            if (parentScene != null && parentScene.Id != SceneId && AutoRevertEvent != null && sourceElement.OwnerView != null)
            {
                AppliedAddRevertHandler.Apply(newScene, context, AutoRevertEvent.Event, new RevertSwitchToCommand(parentScene, newScene, AutoRevertDuration));
            }
			return true;
		}
		#endregion //Execute

		#region IsMatch

		public override bool Matches(Command command)
		{
			CommandSwitchTo innerCommand = command as CommandSwitchTo;
			return innerCommand != null && innerCommand.SceneId == this.SceneId && innerCommand.AutoRevertEvent == this.AutoRevertEvent && 
                innerCommand.AutoRevertDuration == this.AutoRevertDuration;
		}
		#endregion //Matches

		#region Data object members

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(SceneIdProperty, _sceneId);
			writer.WriteDataObject(AutoRevertEventProperty, _autoRevertEvent);
			writer.WriteInt(AutoRevertDurationProperty, _autoRevertDuration);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == SceneIdProperty)
				return this.SceneId;
			if (prop == AutoRevertEventProperty)
				return this.AutoRevertEvent;
			if (prop == AutoRevertDurationProperty)
				return this.AutoRevertDuration;
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == SceneIdProperty)
			{
				this.SceneId = (string)value;
				return;
			}
			if (prop == AutoRevertEventProperty)
			{
				this.AutoRevertEvent = (DataEventCommandProperty)value;
				return;
			}
			if (prop == AutoRevertDurationProperty)
			{
				this.AutoRevertDuration = (int)value;
				return;
			}
			base.SetValue(prop, value);
		}
		#endregion //Data object members

        #endregion //Base class overrides
	}
}
