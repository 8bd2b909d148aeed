#pragma warning disable 108

using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Interactions;



namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate")]
    public class CommandNext : Command, IWithAutoRevertCommand
    {
        /// <summary>
        /// Defines the instance of the <see cref="DataType"/> type
        /// that represents the type of the <see cref="CommandNext"/> type. This type
        /// instance can also be accessed via the <see cref="DataObject.GetDataType"/>
        /// method on an instance of the <see cref="CommandNext"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandNext",
            DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.CommandNext),
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.Command),
                null /* implementsTypes */,
            (type) => new CommandNext(),
            (type, collection) => LoadTypeMembers(type, collection));

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="SceneId"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the scene id to access next from the current scene id.
        /// </remarks>
        /// <seealso cref="SceneId"/>
        public static readonly DataProperty SceneIdProperty = DataProperty.Create(DataTypeInstance, "SceneId", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="AutoRevertEvent"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the event which triggers the reverting of this new scene after the specified time has elapsed
        /// </remarks>
        /// <seealso cref="AutoRevertEvent"/>
        public static readonly DataProperty AutoRevertEventProperty = DataProperty.Create(DataTypeInstance, "AutoRevertEvent", typeof(Infragistics.Models.Data.DataEventCommandProperty), null, DataPropertyFlags.None);

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="AutoRevertDuration"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the min time after triggering the AutoRevertEvent after which to revert
        /// </remarks>
        /// <seealso cref="AutoRevertDuration"/>
        public static readonly DataProperty AutoRevertDurationProperty = DataProperty.Create(DataTypeInstance, "AutoRevertDuration", typeof(int), -1, DataPropertyFlags.None);

        private string _sceneId;
        private Infragistics.Models.Data.DataEventCommandProperty _autoRevertEvent;
        private int _autoRevertDuration;



        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNext"/> class.
        /// </summary>
        /// <param name="sceneId"> The scene id to access next from the current scene id. </param>
        /// <param name="autoRevertEvent"> The event which triggers the reverting of this new scene after the specified time has elapsed </param>
        /// <param name="autoRevertDuration"> The min time after triggering the AutoRevertEvent after which to revert </param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandNext(string sceneId, Infragistics.Models.Data.DataEvent autoRevertEvent, int autoRevertDuration)
            : this(sceneId)
        {
            this.AutoRevertEvent = autoRevertEvent == null ? null : autoRevertEvent.CommandProperty;
            this.AutoRevertDuration = autoRevertDuration;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNext"/> class.
        /// </summary>
        /// <param name="sceneId"> The scene id to access next from the current scene id. </param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandNext(string sceneId)
            : this()
        {
            this.SceneId = sceneId;
        }

        /// <summary>
        /// Returns a text describing this command.
        /// </summary>
        /// <returns>The text describing this command.</returns>
        public override string ToString()
        {
            return "Next " + this.SceneId;
        }

        /// <summary>
        /// Calls the visitor's type specific visit method.
        /// </summary>
        /// <param name="visitor">The visitor to call.</param>
        /// <param name="arg">The argument passed to the visitor.</param>
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        /// <summary>
        /// Opens the next scene on the owner view of the source element and registers the auto revert, if any.
        /// </summary>
        /// <param name="context">The command execution context.</param>
        /// <returns>Always true.</returns>
        public override bool Execute(CommandExecuteContext context)
        {
            ViewElement element = (ViewElement)context.Source;
            ISceneInstance sceneInstance = SceneManager.Next(this.SceneId, element.OwnerView, this);
            if (sceneInstance != null && this.AutoRevertEvent != null && this.ParentElement != null && element.OwnerView != null)
            {
                AppliedAddRevertHandler.Apply(sceneInstance, context, this.AutoRevertEvent.Event, new RevertNextCommand(sceneInstance.Id, this.AutoRevertDuration));
            }

            return true;
        }

        /// <summary>
        /// Determines if the given command opens the same scene with the same auto revert settings.
        /// </summary>
        /// <param name="command">The command to compare.</param>
        /// <returns>True if the commands match.</returns>
        public override bool Matches(Command command)
        {
            CommandNext other = command as CommandNext;
            return other != null && other.SceneId == this.SceneId && object.ReferenceEquals(other.AutoRevertEvent, this.AutoRevertEvent) && other.AutoRevertDuration == this.AutoRevertDuration;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNext"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandNext()
        {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(SceneIdProperty);
            collection.Add(AutoRevertEventProperty);
            collection.Add(AutoRevertDurationProperty);
        }

        /// <summary>
        /// Gets the <see cref="DataType"/> instance that represents the <see cref="DataObject"/> type.
        /// </summary>
        /// <returns>An instance of <see cref="DataType"/>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        public override DataType GetDataType()
        {
            return CommandNext.DataTypeInstance;
        }

        /// <summary>
        /// This method is used to write the current state of the object using the given <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer"> The property value writer to write the current state of the data object. </param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(SceneIdProperty, this._sceneId);
            writer.WriteDataObject(AutoRevertEventProperty, this._autoRevertEvent);
            writer.WriteInt(AutoRevertDurationProperty, this._autoRevertDuration);
            base.WriteValues(writer);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (object.ReferenceEquals(prop, SceneIdProperty))
                    {
                        return this.SceneId;
                    }

                    break;
                case 15:
                    if (object.ReferenceEquals(prop, AutoRevertEventProperty))
                    {
                        return this.AutoRevertEvent;
                    }

                    break;
                case 18:
                    if (object.ReferenceEquals(prop, AutoRevertDurationProperty))
                    {
                        return this.AutoRevertDuration;
                    }

                    break;
            }

            return base.GetValue( prop, createDefaultInstance);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (object.ReferenceEquals(prop, SceneIdProperty))
                    {
                        this.SceneId = (string)value;
                        return ;
                    }

                    break;
                case 15:
                    if (object.ReferenceEquals(prop, AutoRevertEventProperty))
                    {
                        this.AutoRevertEvent = (Infragistics.Models.Data.DataEventCommandProperty)value;
                        return ;
                    }

                    break;
                case 18:
                    if (object.ReferenceEquals(prop, AutoRevertDurationProperty))
                    {
                        this.AutoRevertDuration = (int)value;
                        return ;
                    }

                    break;
            }

            base.SetValue( prop, value);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void Initialize()
        {
            SceneId = string.Empty;
            AutoRevertDuration = -1;
        }

        /// <summary>
        /// Gets or sets the scene id for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the scene id to access next from the current scene id.
        /// </remarks>
        /// <value>A System.String instance or null.</value>
        public string SceneId
        {
            get
            {
                return this._sceneId ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (this._sceneId != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "SceneId");
                    DataObjectImpl.SetValue<string>(this, CommandNext.SceneIdProperty, value, null, ref this._sceneId);
                }
            }
        }
        /// <summary>
        /// Gets or sets the autoRevertEvent for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the event which triggers the reverting of this new scene after the specified time has elapsed
        /// </remarks>
        /// <value>A <see cref="Infragistics.Models.Data.DataEventCommandProperty"/> instance or null.</value>
        public Infragistics.Models.Data.DataEventCommandProperty AutoRevertEvent
        {
            get
            {
                return this._autoRevertEvent ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (!object.ReferenceEquals(this._autoRevertEvent, value))
                {
                    DataObjectImpl.SetDataObjectValue<Infragistics.Models.Data.DataEventCommandProperty>(this, CommandNext.AutoRevertEventProperty, value, null, ref this._autoRevertEvent);
                }
            }
        }
        /// <summary>
        /// Gets or sets the autoRevertDuration for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the min time after triggering the AutoRevertEvent after which to revert
        /// </remarks>
        /// <value>A System.Int32 value.</value>
        public int AutoRevertDuration
        {
            get
            {
                return this._autoRevertDuration ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (this._autoRevertDuration != value)
                {
                    DataObjectImpl.SetValue<int>(this, CommandNext.AutoRevertDurationProperty, value, null, ref this._autoRevertDuration);
                }
            }
        }
    }
}
