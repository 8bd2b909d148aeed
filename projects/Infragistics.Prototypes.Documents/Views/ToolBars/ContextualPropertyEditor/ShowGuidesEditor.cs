/*
 * Provides a property-editor check box that reads and writes the show-guides design setting of a
 * View. The editor hands its ViewDesignerServices to its EditableProperty whenever the value
 * changes. This lets SetValue record an analytics event and apply the change through
 * SceneEditorServices.UpdateViewObject.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Models.Data;
    using Infragistics.Models.PropertyEditor;
    using Infragistics.Models.PropertyEditor.EditControls;
    using Infragistics.Models.PropertyEditor.PropertyAttributes;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Services.Analytics;
    using System;

    public class ShowGuidesEditor : CheckBoxEditor
    {
        private readonly ViewDesignerServices _services;

        public ShowGuidesEditor(ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Services are assigned before base.ValueChanged runs, because SetValue ignores writes
        /// while Services is null.
        /// </summary>
        protected override void ValueChanged()
        {
            EditableProperty property = this.Property as EditableProperty;
            if (property != null)
            {
                property.Services = _services;
            }

            base.ValueChanged();
        }

        public class EditableProperty : EditablePropertyWithServices
        {
            public EditableProperty()
            {
                // Ties this property to ShowGuidesEditor, so the property editor creates that
                // check box for it.
                this.Editor = new EditorAttribute(typeof(ShowGuidesEditor), "ShowGridCheckBoxEditor");
            }

            public override string Name
            {
                get { return Design.ShowGuidesExtensionProperty.Name; }
            }

            public override Type PropertyType
            {
                get { return typeof(bool); }
            }

            /// <summary>
            /// Reports true for any object that is not a View.
            /// </summary>
            public override object GetValue(object obj)
            {
                View view = obj as View;
                if (view == null)
                {
                    return true;
                }
                return Design.GetShowGuides(view);
            }

            /// <summary>
            /// Does nothing when Services is null. Otherwise the casts throw if obj is not a View
            /// or value is not a bool.
            /// </summary>
            public override void SetValue(object obj, object value)
            {
                if (this.Services != null)
                {
                    View view = (View) obj;
                    bool bValue = (bool) value;
                    AnalyticsTracker.Track(AnalyticsTracker.CViewDesigner, bValue ? AnalyticsTracker.ATurnOnGuides : AnalyticsTracker.ATurnOffGuides);
                    // Applies the change through UpdateViewObject rather than setting the value on
                    // the view directly.
                    this.Services.SceneEditorServices.UpdateViewObject(view, x =>
                    {
                        Design.SetShowGuides(x, bValue);
                    }, null, true);
                }
            }

            public override bool IsDefinedFor(object obj)
            {
                return obj is View;
            }

            /// <summary>
            /// Any value that is not a bool, including null, becomes true.
            /// </summary>
            public override object ConvertFrom(object value, IMetadataService metadataService)
            {
                if (value is bool)
                {
                    return value;
                }
                return true;
            }
        }
    }
}
