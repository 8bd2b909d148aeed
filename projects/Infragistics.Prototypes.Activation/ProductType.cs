/*
 * Lists the component platforms that a product entry can belong to.
 */
namespace Infragistics.Prototypes.Activation
{
    public enum ProductType
    {
        WinFormsComponent,
        WebFormsComponent,
        WpfComponent
    }
}
