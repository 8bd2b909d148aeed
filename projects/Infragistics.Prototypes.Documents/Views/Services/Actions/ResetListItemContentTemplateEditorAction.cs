/*
 * Lets the item-template reset target list item content by resolving the shared part from the
 * content's parent element.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class ResetListItemContentTemplateEditorAction : ResetItemTemplateEditorAction
    {
        public ResetListItemContentTemplateEditorAction(ViewDesignerServices services)
            : base(services)
        {
        }

        protected override ISharedPart GetSharedPart(DataObject model)
        {
            var listItemContent = model as ListItemContent;

            // Only the part lookup changes. Base Load still passes the original ListItemContent to
            // the key-frame check, so that check concerns the content, not its parent.
            if (listItemContent != null)
                return listItemContent.ParentElement as ISharedPart;

            return null;
        }
    }
}
