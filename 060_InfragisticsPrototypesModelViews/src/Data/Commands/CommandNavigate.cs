using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Provides an interaction command that navigates a view host to another screen.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandNavigate
        : Command
    {
        #region Constructors                
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNavigate"/> class.
        /// </summary>
        public CommandNavigate(DocRef screen, string state)
        {
            this.Screen = screen;
            this.State = state ?? string.Empty;
        }
        #endregion Constructors
        #region Base class overrides
        #region Public methods
        /// <inheritdoc/>
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }
        /// <inheritdoc/>
        public override bool Execute(CommandExecuteContext context)
        {
            if (!(context.ViewHost is ViewHost viewHost))
            {
                throw new ArgumentException(EX.ViewMustBeContainedInAViewHostToSupportNavigation);
            }
            viewHost.NavigateTo(this.Screen, this.State);
            return true;
        }
        /// <inheritdoc/>
        public override bool Matches(Command command)
        {
            return command is CommandNavigate typed
                && this.Screen == typed.Screen
                && this.State == typed.State
                && this.m_TransitionsMatch(typed);
        }
        #endregion Public methods
        #endregion Base class overrides

        #region Private methods
        private void OnInitialized()
        {
            this.Transition = new NavigateTransition();
        }
        #endregion Private methods
        #region Private/internal methods
        private bool m_TransitionsMatch(CommandNavigate command)
        {
            return (this.Transition == null && command.Transition == null)
                || (this.Transition != null
                    && command.Transition != null
                    && this.Transition.Matches(command.Transition));
        }
        #endregion Private /internal methods
    }
}
#region Generated Code
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using Infragistics.Models.Data;
    using System;
    using System.CodeDom.Compiler;
    #region CommandNavigate
    /// <summary>
    /// Provides an interaction command that navigates a view host to another screen.
    /// </summary>
    public partial class CommandNavigate : Command
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNavigate"/> class.
        /// </summary>
        public CommandNavigate()
            : base()
        {
            this.Initialize();
            this.OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(CommandNavigate.ScreenProperty);
            collection.Add(CommandNavigate.StateProperty);
            collection.Add(CommandNavigate.TransitionProperty);
        }
        #endregion Constructors

        #region Base class overrides
        /// <inheritdoc/>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <inheritdoc/>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(CommandNavigate.ScreenProperty, this._screen);
            writer.WriteString(CommandNavigate.StateProperty, this._state);
            writer.WriteDataObject(CommandNavigate.TransitionProperty, this._transition);
            base.WriteValues(writer);
        }

        /// <inheritdoc/>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == StateProperty)
                        return State;
                break;
                case 6:
                    if (prop == ScreenProperty)
                        return Screen;
                break;
                case 10:
                    if (prop == TransitionProperty)
                        return Transition;
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc/>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == StateProperty)
                    { State = (string)value; return; }
                break;
                case 6:
                    if (prop == ScreenProperty)
                    { Screen = (DocRef)value; return; }
                break;
                case 10:
                    if (prop == TransitionProperty)
                    { Transition = (NavigateTransition)value; return; }
                break;
            }
            base.SetValue(prop, value);
        }
        #endregion Base class overrides

        private void Initialize()
        {
            this.State = string.Empty;
        }
        #region Public Properties
        /// <summary>
        /// Returns or sets the <see cref="DataType"/> for the object.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandNavigate", DataTypeKind.Entity, typeof(CommandNavigate), typeof(Command), null, t => new CommandNavigate(), LoadTypeMembers, null);

        /// <summary>
        /// Gets or sets the value for the <see cref="Screen"/> property.
        /// </summary>
        /// <seealso cref="Screen"/>
        /// <seealso cref="ScreenProperty"/>
        public static readonly DataProperty ScreenProperty = DataProperty.Create(CommandNavigate.DataTypeInstance, "Screen", DocRefDataType.Instance, null, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the screen to navigate.
        /// </summary>
        /// <seealso cref="ScreenProperty"/>
        public DocRef Screen
        {
            get { return this._screen; }
            set
            {
                if (this._screen != value)
                    DataObjectImpl.SetValue<DocRef>(this, ScreenProperty, value, null, ref this._screen);
            }
        }

        /// <summary>
        /// Gets or sets the value for the <see cref="State"/> property.
        /// </summary>
        /// <seealso cref="State"/>
        /// <seealso cref="StateProperty"/>
        public static readonly DataProperty StateProperty = DataProperty.Create(CommandNavigate.DataTypeInstance, "State", typeof(string), string.Empty, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the state to navigate to.
        /// </summary>
        /// <seealso cref="StateProperty"/>
        public string State
        {
            get { return this._state; }
            set
            {
                if (this._state != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "State");
                    DataObjectImpl.SetValue<string>(this, StateProperty, value, null, ref this._state);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value for the <see cref="Transition"/> property.
        /// </summary>
        /// <seealso cref="Transition"/>
        /// <seealso cref="TransitionProperty"/>
        public static readonly DataProperty TransitionProperty = DataProperty.Create(CommandNavigate.DataTypeInstance, "Transition", typeof(NavigateTransition), null, DataPropertyFlags.None);

        /// <summary>
        /// Returns or sets the transition to use when switching to the new screen.
        /// </summary>
        /// <seealso cref="TransitionProperty"/>
        public NavigateTransition Transition
        {
            get { return this._transition; }
            set
            {
                if (this._transition != value)
                    DataObjectImpl.SetDataObjectValue<NavigateTransition>(this, TransitionProperty, value, null, ref this._transition);
            }
        }
        #endregion Public Properties

        #region Member Variables
        private DocRef _screen;
        private string _state;
        private NavigateTransition _transition;
        #endregion Member Variables
    }

    #endregion CommandNavigate

}
#endregion Generated Code
