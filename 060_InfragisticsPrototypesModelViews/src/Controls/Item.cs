/*
 * When unwrapped, an Item is replaced by a new Label carrying its Text.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;

    public partial class Item
    {
        protected override Control UnwrapChild()
        {
            return new Label { Text = this.Text };
        }
    }
}
