/*
 * Ends template editing on double-click. The template editor root container lists this task type
 * as one of its two end-edit tasks. The constructor subscribes the handler to double-click input
 * and activates it, and the handler calls ExitTemplateEdit.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public partial class EndTemplateEditTask : Documents.Tasks.BaseTask
    {
        readonly ViewDesignerServices _services;

        public EndTemplateEditTask(ViewDesignerServices services)
        {
            _services = services;
            SubscribeAndActivate(DoubleClickInput, EndEditTemplate);
        }

        private void EndEditTemplate(object sender, Infragistics.Designers.Tools.ExecutedToolEventArgs e)
        {
            _services.TemplateEditorServices.ExitTemplateEdit();
        }
       
    }
}
