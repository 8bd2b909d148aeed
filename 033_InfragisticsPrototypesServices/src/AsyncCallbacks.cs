namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Async Callback that accepts only <see cref="AsyncResult"/>.
    /// </summary>
    /// <param name="result">Result object that is returned to the callback.</param>
    public delegate void AsyncCallback(AsyncResult result);
    
    /// <summary>
    /// Async callback that returns a specific result object
    /// </summary>
    /// <typeparam name="TResult">Return type.</typeparam>
    /// <param name="result">Result object that is returned to the callback.</param>
    public delegate void AsyncCallback<TResult>(AsyncResult<TResult> result);
    
    /// <summary>
    /// Callback that is same as <see cref="AsyncCallback"/> including a state object.
    /// </summary>
    /// <typeparam name="TResult">Return type.</typeparam>
    /// <typeparam name="TState">State type.</typeparam>
    /// <param name="result">Result object that is returned to the callback.</param>
    public delegate void AsyncCallback<TResult, TState>(AsyncResult<TResult, TState> result);
}
