namespace Infragistics.Prototypes.Model
{
    /// <summary>
    /// Allder delegate for a callback void methods with the strongly typed result containing additional user-data state.
    /// </summary>
    /// <typeparam name="TResult">The type of result from the callback</typeparam>
    /// <typeparam name="TState">The type of state specified by the caller to help with maintaining additional user state 
    /// around an asynchronous operation.</typeparam>
    /// <param name="result">Results produced from the callback</param>
    public delegate void Callback<TResult, TState>(CallbackResult<TResult, TState> result);
}
