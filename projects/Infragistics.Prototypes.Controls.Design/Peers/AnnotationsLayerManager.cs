/*
 * Lets an annotations layer accept drops only of annotation elements.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;

    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;

    public class AnnotationsLayerManager : PanelManager
    {
        public AnnotationsLayerManager(AnnotationsLayer control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }

        /// <summary>
        /// Checks each item's metadata flag and ignores the bounds. An empty item set passes, since
        /// All is true for an empty sequence.
        /// </summary>
        public override bool CanDrop(IEnumerable<DataObject> item, Rect itemsBounds)
        {
            return item.All(x => this.Helper.GetMetadata(x).IsAnnotation);
        }
    }
}
