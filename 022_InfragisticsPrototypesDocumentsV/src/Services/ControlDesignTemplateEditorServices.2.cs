/*
 * Implements ITemplateEditorServices by forwarding both EditTemplate overloads, one for templated
 * items controls and one for shared parts, to the TemplateEditorServices given at construction.
 * The argument's static type picks the overload at compile time.
 */
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ControlDesignTemplateEditorServices : ITemplateEditorServices

    {
        readonly TemplateEditorServices _templateEditorServices;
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
    }
}
