namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Callback delegate for a callback void method.
    /// </summary>
    /// <param name="result">Results produced from the callback</param>
    public delegate void Callback(CallbackResult result);
}
