/*
 * Escape-key counterpart of the double-click end-edit task: the handler leaves template editing
 * and then marks the gesture as handled.
 */
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class EscEndTemplateEditTask : Documents.Tasks.BaseTask
    {
        readonly ViewDesignerServices _services;

        public EscEndTemplateEditTask(ViewDesignerServices services)
        {
            _services = services;
            SubscribeAndActivate(EscapeKeyInput, EndEditTemplate);
        }

        void EndEditTemplate(object sender, ExecutedToolEventArgs e)
        {
            // The tool parameter is cast to the GestureData of the key press, whose Handled flag
            // is set once editing has been exited.
            GestureData gestureData = (GestureData)e.Parameter;

            _services.TemplateEditorServices.ExitTemplateEdit();
            gestureData.Handled = true;
        }
       
    }
}
