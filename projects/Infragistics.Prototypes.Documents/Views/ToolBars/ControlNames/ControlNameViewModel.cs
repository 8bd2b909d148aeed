/*
 * Exposes a ViewElement's label as an editable ControlName along with edit-state flags, each of
 * which raises a change notice on every set. OnBind binds the calculated ControlLabel for Control
 * and forwards its changes as ControlName notices; OnUnbind detaches and clears it, after which
 * ControlName reads as empty. Control must be set before binding, and Control and Services before
 * ControlName is assigned.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Models.Injection;
    using Infragistics.Prototypes.Model.Expressions;

    public class ControlNameViewModel : ViewModelBase
    {
        private bool _editEnabled;
        private bool _editing;

        private bool _isReadonly;

        public bool IsReadonly
        {
            get { return _isReadonly; }
            set
            {
                _isReadonly = value;
                RaisePropertyChanged("IsReadonly");
            }
        }

        public bool EditEnabled
        {
            get { return _editEnabled; }
            set
            {
                _editEnabled = value;
                RaisePropertyChanged("EditEnabled");
            }
        }

        public bool Editing
        {
            get { return _editing; }
            set
            {
                _editing = value;
                RaisePropertyChanged("Editing");
            }
        }

        public virtual string ControlName
        {
            // Read through the bound calculated property; empty while unbound.
            get { return ControlNameProperty != null ? ControlNameProperty.Get() : string.Empty; }
            set
            {
                if (value != ControlName)
                {
                    // A value equal to the element's default description counts as an empty name
                    // for the comparison, so typing the default over an unnamed element makes no
                    // update call; when an update is made, the service receives the value itself.
                    var elementName = value != ViewElementModel.GetDefaultDescription(Control) ? value : string.Empty;
                    if (elementName != Control.Name)
                    {
                        Services.SceneEditorServices.UpdateElementName(Control, value);
                    }

                    RaisePropertyChanged("ControlName");
                    // Raised directly and once more through UIElementExtensions.RunOnUi, so
                    // bindings read the label again.
                    UIElementExtensions.RunOnUi(() => RaisePropertyChanged("ControlName"), true);
                }
            }
        }

        public ViewElement Control { get; set; }

        protected internal ViewDesignerServices Services { get; set; }

        protected ICalculatedProperty<string> ControlNameProperty { get; set; }

        protected override void OnBind()
        {
            ControlNameProperty = ViewElementModel.ControlLabel.Bind(Control);
            // Later recalculations of the label reach bindings through this handler.
            ControlNameProperty.PropertyChanged += OnControlNamePropertyPropertyChanged;
            RaisePropertyChanged("ControlName");
        }

        protected override void OnUnbind()
        {
            if (ControlNameProperty != null)
            {
                ControlNameProperty.PropertyChanged -= OnControlNamePropertyPropertyChanged;
                ControlNameProperty = null;
            }
        }

        protected void OnControlNamePropertyPropertyChanged(object sender, CalculatedPropertyChangedEventArgs e)
        {
            RaisePropertyChanged("ControlName");
        }
    }
}
