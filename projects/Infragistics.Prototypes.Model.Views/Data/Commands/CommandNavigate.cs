#pragma warning disable 108

using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;



namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate")]
    public class CommandNavigate : Command
    {
        /// <summary>
        /// Defines the instance of the <see cref="DataType"/> type
        /// that represents the type of the <see cref="CommandNavigate"/> type. This type
        /// instance can also be accessed via the <see cref="DataObject.GetDataType"/>
        /// method on an instance of the <see cref="CommandNavigate"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandNavigate",
            DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.CommandNavigate),
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.Command),
                null /* implementsTypes */,
            (type) => new CommandNavigate(),
            (type, collection) => LoadTypeMembers(type, collection));

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="Screen"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the screen to navigate to.
        /// </remarks>
        /// <seealso cref="Screen"/>
        public static readonly DataProperty ScreenProperty = DataProperty.Create(DataTypeInstance, "Screen", DocRefDataType.Instance, null, DataPropertyFlags.None);

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="State"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the state on the screen to navigate to.
        /// </remarks>
        /// <seealso cref="State"/>
        public static readonly DataProperty StateProperty = DataProperty.Create(DataTypeInstance, "State", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="Transition"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the transition during the navigation.
        /// </remarks>
        /// <seealso cref="Transition"/>
        public static readonly DataProperty TransitionProperty = DataProperty.Create(DataTypeInstance, "Transition", typeof(NavigateTransition), null, DataPropertyFlags.None);

        private DocRef _screen;
        private string _state;
        private NavigateTransition _transition;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNavigate"/> class.
        /// </summary>
        /// <param name="screen"> The screen to navigate to. </param>
        /// <param name="state"> The state on the screen to navigate to. </param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandNavigate(DocRef screen, string state)
        {
            this.Screen = screen;
            this.State = state ?? string.Empty;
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
        /// Navigates the view host of the source element to the screen and state.
        /// </summary>
        /// <param name="context">The command execution context.</param>
        /// <returns>Always true.</returns>
        public override bool Execute(CommandExecuteContext context)
        {
            ViewHost viewHost = context.ViewHost;
            if (viewHost == null)
            {
                throw new ArgumentException(EX.ViewMustBeContainedInAViewHostToSupportNavigation);
            }

            viewHost.NavigateTo(this.Screen, this.State);
            return true;
        }

        /// <summary>
        /// Determines if the given command navigates to the same screen and state.
        /// </summary>
        /// <param name="command">The command to compare.</param>
        /// <returns>True if the commands match.</returns>
        public override bool Matches(Command command)
        {
            CommandNavigate other = command as CommandNavigate;
            return other != null && other.Screen == this.Screen && other.State == this.State;
        }

        private void OnInitialized()
        {
            this.Transition = new NavigateTransition();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNavigate"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CommandNavigate()
        {
            Initialize();
            this.OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(ScreenProperty);
            collection.Add(StateProperty);
            collection.Add(TransitionProperty);
        }

        /// <summary>
        /// Gets the <see cref="DataType"/> instance that represents the <see cref="DataObject"/> type.
        /// </summary>
        /// <returns>An instance of <see cref="DataType"/>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        public override DataType GetDataType()
        {
            return CommandNavigate.DataTypeInstance;
        }

        /// <summary>
        /// This method is used to write the current state of the object using the given <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer"> The property value writer to write the current state of the data object. </param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ScreenProperty, this._screen);
            writer.WriteString(StateProperty, this._state);
            writer.WriteDataObject(TransitionProperty, this._transition);
            base.WriteValues(writer);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, StateProperty))
                    {
                        return this.State;
                    }

                    break;
                case 6:
                    if (object.ReferenceEquals(prop, ScreenProperty))
                    {
                        return this.Screen;
                    }

                    break;
                case 10:
                    if (object.ReferenceEquals(prop, TransitionProperty))
                    {
                        return this.Transition;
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
                case 5:
                    if (object.ReferenceEquals(prop, StateProperty))
                    {
                        this.State = (string)value;
                        return ;
                    }

                    break;
                case 6:
                    if (object.ReferenceEquals(prop, ScreenProperty))
                    {
                        this.Screen = (DocRef)value;
                        return ;
                    }

                    break;
                case 10:
                    if (object.ReferenceEquals(prop, TransitionProperty))
                    {
                        this.Transition = (NavigateTransition)value;
                        return ;
                    }

                    break;
            }

            base.SetValue( prop, value);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void Initialize()
        {
            State = string.Empty;
        }

        /// <summary>
        /// Gets or sets the screen for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the screen to navigate to.
        /// </remarks>
        /// <value>A <see cref="Infragistics.Prototypes.Model.Views.Data.DocRef"/> instance or null.</value>
        public DocRef Screen
        {
            get
            {
                return this._screen ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (this._screen != value)
                {
                    DataObjectImpl.SetValue<DocRef>(this, CommandNavigate.ScreenProperty, value, null, ref this._screen);
                }
            }
        }
        /// <summary>
        /// Gets or sets the state for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the state on the screen to navigate to.
        /// </remarks>
        /// <value>A System.String instance or null.</value>
        public string State
        {
            get
            {
                return this._state ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (this._state != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "State");
                    DataObjectImpl.SetValue<string>(this, CommandNavigate.StateProperty, value, null, ref this._state);
                }
            }
        }
        /// <summary>
        /// Gets or sets the transition for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the transition during the navigation.
        /// </remarks>
        /// <value>A <see cref="Infragistics.Prototypes.Model.Views.Data.NavigateTransition"/> instance or null.</value>
        public NavigateTransition Transition
        {
            get
            {
                return this._transition ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (!object.ReferenceEquals(this._transition, value))
                {
                    DataObjectImpl.SetDataObjectValue<NavigateTransition>(this, CommandNavigate.TransitionProperty, value, null, ref this._transition);
                }
            }
        }
    }
}
