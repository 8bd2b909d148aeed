/*
 * Base for editors that run an action on the edited model rather than editing a value; the action
 * is passed as the value to NotifyPropertyChanged.
 */
using System;
using System.Windows;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Design;
using System.Windows.Threading;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public abstract class ActionEditor : PropertyEditorControl
    {
        protected override void ConfigureEditEvents() { }

        protected void Perform(Action<object> action)
        {
            base.NotifyPropertyChanged(action);
        }
    }
}
