namespace Infragistics.Prototypes.Activation
{
  /// <summary>
  /// Defines the kind of a product.
  /// </summary>
  public enum ProductType
  {
    WinFormsComponent = 0,
    WebFormsComponent = 1,
    WpfComponent = 2,
  }
}
