/*
 * Watches the model services for a change to SharedControl.InstanceProperty on one specific
 * control and passes the owning action to a callback when that change happens. Load replaces any
 * earlier target and subscribes only when both the control and the callback are non-null. Unload
 * detaches only when a control is set, so calling it repeatedly is harmless.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class OnTemplateAppliedReloader
    {
        private readonly EditorAction _action;
        private readonly ViewDesignerServices _services;
        private SharedControl _control;
        private Action<EditorAction> _onChanged;

        public OnTemplateAppliedReloader(EditorAction action, ViewDesignerServices services)
        {
            _action = action;
            _services = services;
        }

        public void Unload()
        {
            // A null control means nothing was subscribed, so there is nothing to remove.
            if (_control != null)
            {
                _control = null;
                _onChanged = null;
                _services.ModelServices.ModelPropertyChanged -= OnModelPropertyChanged;
            }
        }

        public void Load(SharedControl control, Action<EditorAction> onChanged)
        {
            // Unloading first guarantees at most one subscription from this reloader.
            Unload();

            // With a null callback nothing is watched, because the handler could not report the
            // change.
            if (control != null && onChanged != null)
            {
                this._control = control;
                this._onChanged = onChanged;
                _services.ModelServices.ModelPropertyChanged += OnModelPropertyChanged;
            }
        }

        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Property changes arrive for every model object, so the sender check limits reloads
            // to the tracked control.
            if (e.Property == SharedControl.InstanceProperty && sender == _control)
                _onChanged(_action);
        }
    }
}
