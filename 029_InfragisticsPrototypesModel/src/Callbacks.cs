/*
 * Declares callback delegates, each taking one result object, generic over result type and
 * optionally a state type.
 */
namespace Infragistics.Prototypes.Model
{
    public delegate void Callback(CallbackResult result);
    public delegate void Callback<TResult>(CallbackResult<TResult> result);
    public delegate void Callback<TResult, TState>(CallbackResult<TResult, TState> result);

}
