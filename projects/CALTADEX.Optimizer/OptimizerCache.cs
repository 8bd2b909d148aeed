/*
 * Sends a travelling-salesman statement to a remote solver, then polls once a second for the
 * result using the task id the solver returns. The outcome goes to OnComplete as routes or an
 * exception. Both network callbacks are moved onto the UI dispatcher, so the timer, the captured
 * task id and OnComplete run on that thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;

using CALTADEX.Communication;
using CALTADEX.Optimizer;


namespace CALTADEX.Optimizer
{
    public class OptimizerCache
    {
        public static OptimizerCache Current = new OptimizerCache();

        public void SolveTSP(TSPStatement Statement, Action<List<TSPRoute>, Exception> OnComplete)
        {
            BeginSolveTSPRequest Request = new BeginSolveTSPRequest()
            {
                Statement = Statement
            };

            // Captured by the tick handler. It is set from the first response before the timer is
            // started.
            Guid TaskId = Guid.Empty;

            var Timer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromSeconds(1)
            };

            Timer.Tick += (Sender, Args) =>
            {
                // Stopping first keeps at most one result request in flight. The timer restarts
                // only when the job is still pending.
                Timer.Stop();

                GetTSPResultRequest ResultRequest = new GetTSPResultRequest()
                {
                    TaskId = TaskId
                };

                ResultRequest.Send((ResultResponse, ResultException) => Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (ResultException != null)
                        OnComplete(null, ResultException);
                    else if (ResultResponse != null)
                    {
                        // A null result with blank error text means the solver is still working,
                        // so polling resumes.
                        if (ResultResponse.Result == null && string.IsNullOrWhiteSpace(ResultResponse.ErrorDescription))
                        {
                            Timer.Start();                                                       
                        } else 
                        if (ResultResponse.Result == null)
                        {
                            OnComplete(null, new Exception(ResultResponse.ErrorDescription));
                        } else
                            OnComplete(ResultResponse.Result.Routes, null);
                    }
                    else Timer.Start();                    
                }));
            };

            Request.Send((Response, Exception) => Deployment.Current.Dispatcher.BeginInvoke(() => {

                // If the submission fails, no task id exists and polling never starts.
                if (Response == null)
                    OnComplete(null, Exception);
                else
                {
                    TaskId = Response.TaskId;

                    Timer.Start();                    
                }
            }));
        }
    }
}
