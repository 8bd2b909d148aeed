/*
 * Callback delegates that receive an asynchronous result: untyped, with a typed value, or with a
 * typed value and state.
 */
using System;

namespace Infragistics.Prototypes.Services
{
    public delegate void AsyncCallback(AsyncResult result);
    public delegate void AsyncCallback<TResult>(AsyncResult<TResult> result);
    public delegate void AsyncCallback<TResult, TState>(AsyncResult<TResult, TState> result);
}
