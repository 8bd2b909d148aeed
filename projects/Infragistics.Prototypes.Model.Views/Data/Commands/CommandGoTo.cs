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
    public class CommandGoTo : Command
    {
        /// <summary>
        /// Defines the instance of the <see cref="DataType"/> type
        /// that represents the type of the <see cref="CommandGoTo"/> type. This type
        /// instance can also be accessed via the <see cref="DataObject.GetDataType"/>
        /// method on an instance of the <see cref="CommandGoTo"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandGoTo",
            DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.CommandGoTo),
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.Command),
                null /* implementsTypes */,
            (type) => new CommandGoTo(),
            (type, collection) => LoadTypeMembers(type, collection));

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="SceneId"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the scene id to go to.
        /// </remarks>
        /// <seealso cref="SceneId"/>
        public static readonly DataProperty SceneIdProperty = DataProperty.Create(DataTypeInstance, "SceneId", typeof(string), string.Empty, DataPropertyFlags.None);

        private string _sceneId;



        /// <summary>
        /// Initializes a new instance of the <see cref="CommandGoTo"/> class.
        /// </summary>
        /// <param name="sceneId"> The scene id to go to. </param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandGoTo(string sceneId)
        {
            this.SceneId = sceneId;
        }

        /// <summary>
        /// Returns a text describing this command.
        /// </summary>
        /// <returns>The text describing this command.</returns>
        public override string ToString()
        {
            return "Go To " + this.SceneId;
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
        /// Goes to the scene from the source element of the context.
        /// </summary>
        /// <param name="context">The command execution context.</param>
        /// <returns>Always true.</returns>
        public override bool Execute(CommandExecuteContext context)
        {
            ViewElement element = (ViewElement)context.Source;
            SceneManager.GoTo(this.SceneId, element, true, true);
            return true;
        }

        /// <summary>
        /// Determines if the given command goes to the same scene.
        /// </summary>
        /// <param name="command">The command to compare.</param>
        /// <returns>True if the commands match.</returns>
        public override bool Matches(Command command)
        {
            CommandGoTo other = command as CommandGoTo;
            return other != null && other.SceneId == this.SceneId;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CommandGoTo"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandGoTo()
        {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(SceneIdProperty);
        }

        /// <summary>
        /// Gets the <see cref="DataType"/> instance that represents the <see cref="DataObject"/> type.
        /// </summary>
        /// <returns>An instance of <see cref="DataType"/>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        public override DataType GetDataType()
        {
            return CommandGoTo.DataTypeInstance;
        }

        /// <summary>
        /// This method is used to write the current state of the object using the given <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer"> The property value writer to write the current state of the data object. </param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(SceneIdProperty, this._sceneId);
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
            }

            base.SetValue( prop, value);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void Initialize()
        {
            SceneId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the scene id for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the scene id to go to.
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
                    DataObjectImpl.SetValue<string>(this, CommandGoTo.SceneIdProperty, value, null, ref this._sceneId);
                }
            }
        }
    }
}
