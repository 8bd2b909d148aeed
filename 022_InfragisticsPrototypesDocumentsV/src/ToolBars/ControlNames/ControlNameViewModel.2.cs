/*
 * View model behind a control-name field: it exposes the element's label as ControlName and holds
 * edit-state flags for the view. OnBind binds the ControlLabel calculated property to Control, and
 * that property's change events re-raise ControlName until OnUnbind detaches them. Writing a
 * different ControlName passes it to the scene editor services, so Control and Services must be
 * set beforehand.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using System;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Expressions;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Interactions;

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
            get
            {
                // Empty while unbound, since OnUnbind clears ControlNameProperty.
                return ControlNameProperty != null ? ControlNameProperty.Get() : string.Empty;
            }
            set
            {
                if (value != ControlName)
                {
                    // Entering the control's default description counts as no custom name: for an
                    // unnamed control it compares as the empty string, matches Control.Name, and
                    // no update call is made.
                    var newName = value == ViewElementModel.GetDefaultDescription(Control) ? string.Empty : value;
                    if (newName != Control.Name)
                    {
                        Services.SceneEditorServices.UpdateElementName(Control, value);
                    }
                    // ControlName is raised at once and again through RunOnUi.
                    RaisePropertyChanged("ControlName");
                    Action action = () => RaisePropertyChanged("ControlName");
                    action.RunOnUi(true);
                }
            }
        }

        public ViewElement Control { get; set; }

        protected internal ViewDesignerServices Services { get; set; }

        protected ICalculatedProperty<string> ControlNameProperty { get; set; }

        protected override void OnBind()
        {
            // Requires Control to be set; the final ControlName notification lets the view read
            // the freshly bound label.
            ControlNameProperty = ViewElementModel.ControlLabel.Bind(Control);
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
