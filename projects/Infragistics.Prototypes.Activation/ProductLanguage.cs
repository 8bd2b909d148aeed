namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Specifies the language our product supports.
    /// </summary>
    public enum ProductLanguage
    {
        /// <summary>
        /// The default value, and what GetProductLanguage returns for a key that matches no
        /// product.
        /// </summary>
        Unkown,
        En,
        Jp,
    }
}
