using System.Collections.Generic;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// The layering actions of the context menu and the contextual actions bar: they change the
    /// z-order of the given elements through the designer services, each as one undoable step.
    /// </summary>
    public static class ZOrderActions
    {
        public static void BringToFront(DesignerServices services, DataObject model) { BringToFront(services, new[] { model }); }

        public static void BringForward(DesignerServices services, DataObject model) { BringForward(services, new[] { model }); }

        public static void SendBackward(DesignerServices services, DataObject model) { SendBackward(services, new[] { model }); }

        public static void SendToBack(DesignerServices services, DataObject model) { SendToBack(services, new[] { model }); }

        public static void BringToFront(DesignerServices services, ICollection<DataObject> models) { services.ExecuteInsideTransaction(SR.BringToFront, () => services.BringToFront(models)); }

        public static void BringForward(DesignerServices services, ICollection<DataObject> models) { services.ExecuteInsideTransaction(SR.BringForward, () => services.BringForward(models)); }

        public static void SendBackward(DesignerServices services, ICollection<DataObject> models) { services.ExecuteInsideTransaction(SR.SendBackward, () => services.SendBackward(models)); }

        public static void SendToBack(DesignerServices services, ICollection<DataObject> models) { services.ExecuteInsideTransaction(SR.SendToBack, () => services.SendToBack(models)); }
    }
}
