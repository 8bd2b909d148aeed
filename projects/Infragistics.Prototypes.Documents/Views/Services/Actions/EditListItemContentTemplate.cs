/*
 * Lets the item-template edit action target list item content: the shared part is looked up on the
 * content's parent element.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class EditListItemContentTemplate : EditItemTemplateEditorAction
    {
        public EditListItemContentTemplate(ViewDesignerServices services) : base(services)
        {
        }

        protected override ISharedPart GetSharedPart(DataObject model)
        {
            var listItemContent = model as ListItemContent;

            if (listItemContent == null)
                return null;

            // The parent is passed to the base cast, so a parent that is not an ISharedPart yields
            // null and Load hides the action.
            return base.GetSharedPart(listItemContent.ParentElement);
        }
    }
}
