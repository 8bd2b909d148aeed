/*
 * Items container driven by a Template that creates templated items, copies the item at an index
 * and returns an item's shared part.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    public interface ITemplatedItemsControl : IItemsControl, IContainer
    {
        Template Template { get; set; }

        SharedPart GetSharedPart(IContentItem item);
        
        IContentItem CreateTemplatedItem(string id = null);
        
        IContentItem CopyItem(int index, string id = null);
    }
}
