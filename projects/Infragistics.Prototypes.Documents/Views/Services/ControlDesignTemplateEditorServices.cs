/*
 * Exposes TemplateEditorServices through ITemplateEditorServices. Both EditTemplate overloads, one
 * for templated items controls and one for shared parts, and the CanEditTemplate check are
 * forwarded unchanged to the constructor's instance.
 */
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlDesignTemplateEditorServices : ITemplateEditorServices

    {
        private readonly TemplateEditorServices _templateEditorServices;

        public ControlDesignTemplateEditorServices(TemplateEditorServices templateEditorServices)
        {
            _templateEditorServices = templateEditorServices;
        }

        public void EditTemplate(ITemplatedItemsControl control)
        {
            _templateEditorServices.EditTemplate(control);
        }

        public void EditTemplate(ISharedPart control)
        {
            _templateEditorServices.EditTemplate(control);
        }

        /// <summary>
        /// Only templated items controls get a capability check; the shared-part overload has no
        /// matching query here.
        /// </summary>
        public bool CanEditTemplate(ITemplatedItemsControl control)
        {
            return _templateEditorServices.CanEditTemplate(control);
        }
    }
}
