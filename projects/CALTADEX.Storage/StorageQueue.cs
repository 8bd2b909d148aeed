/*
 * Runs storage requests one after another, in the order Send received them. Send enqueues a
 * request and tries to start it. When a reply arrives on the UI dispatcher, its OnComplete runs,
 * the slot is cleared and the next queued request starts. The lock on Requests guards both the
 * queue and CurrentRequest.
 */
using System;
using System.Collections.Generic;

using System.Windows;

using CALTADEX.Communication;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
  public class StorageQueue
  {
    private volatile QueuedRequest CurrentRequest;
    private Queue<QueuedRequest> Requests = new Queue<QueuedRequest>();

    public UIElement ExceptionsPanel;
    public Action<Exception> OnFault;

    public void Send(StorageRequest Request, Action<CommunicationResponse> OnComplete)
    {
      Request.ExceptionsPanel = this.ExceptionsPanel;
      lock (Requests)
        Requests.Enqueue(new QueuedRequest() { Request = Request, OnComplete = OnComplete });
      TryExecuteNextRequest();
    }

    private void ExecuteCurrentRequest()
    {
      CurrentRequest.Request.Send((Response, Exception) => {
        Deployment.Current.Dispatcher.BeginInvoke(
        () =>
          {
            if (Exception != null)
              OnFault(Exception);
            else
            {
              // OnComplete runs before the slot is cleared, so a Send made inside it only
              // enqueues, because CurrentRequest is still set. The call below then starts that
              // request.
              CurrentRequest.OnComplete(Response);
              lock (Requests)
                CurrentRequest = null;
              TryExecuteNextRequest();
            }
          }
        );
      });
    }

    private void TryExecuteNextRequest()
    {
      lock (Requests)
      {
        if (CurrentRequest != null)
          return;
        if (Requests.Count == 0)
          return;
        CurrentRequest = Requests.Dequeue();
        if (CurrentRequest == null)
          return;
        ExecuteCurrentRequest();
      }
    }

    class QueuedRequest
    {
      public StorageRequest Request;
      public Action<CommunicationResponse> OnComplete;
    }
  }
}
