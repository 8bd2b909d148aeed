namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Allder delegate for a callback void methods with the strongly typed result.
    /// </summary>
    /// <typeparam name="TResult">The type of result from the callback</typeparam>
    /// <param name="result">Results produced from the callback</param>
    public delegate void Callback<TResult>(CallbackResult<TResult> result);
}
