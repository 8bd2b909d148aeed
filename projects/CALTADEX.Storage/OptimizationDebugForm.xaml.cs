/*
 * Builds an optimization statement from the planner's orders, vehicles and optionally its current
 * routes, sends it to the optimizer service, follows the run on a background thread and finally
 * writes the resulting routes to storage. In debug mode the page starts a BeginOptimizationRequest
 * and UpdateLog polls the message log, replays each message into a PlanningState, draws progress
 * on the map and fills LogGrid. In release mode a StartPlanningRequest is sent, GetResult polls
 * the planning state until it completes, and SaveRelRoutes then deletes the replaced routes and
 * fetches and saves each new route through a chain of callbacks. The polling threads block on the
 * shared Sync event while request callbacks fill Error and NewMessages, and all UI work goes
 * through Dispatcher.BeginInvoke. The stop button aborts whichever polling thread is running and
 * sends the matching stop request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Threading;
using System.IO;
using CALTADEX.JSON;

using CALTADEX.Data;
using CALTADEX.Optimizer;
using CALTADEX.Communication;
using CALTADEX.GUI;
using CALTADEX.Maps;
using Infragistics.Controls.Grids;

namespace CALTADEX.Storage
{
    public partial class OptimizationDebugForm : Page
    {
        public OptimizationDebugForm()
        {
            InitializeComponent();
            PollTimer = new TimerEx(1000, () => UpdateLog()); //Обновление окна наблюдения раз в секунду
            // Selecting a row in the log grid redraws the map with the planning state as it stood
            // at that message.
            LogGrid.ActiveCellChanged += new EventHandler<EventArgs>(LogGrid_ActiveCellChanged);
			// The page always switches to the release layout when it loads, whatever state the
			// debug checkbox started in.
			Loaded +=new RoutedEventHandler(OptimizationDebugForm_Loaded);
        }

		/// <summary>
		/// Hides the debug-only buttons, the log grid and its splitter, and stretches Map across
		/// columns 0 to 2 so it fills the freed width. Clearing IsDebug makes StartButton use the
		/// release planning path.
		/// </summary>
		private void SetRelease()
		{
			IsDebug = false;
			SaveRoutesButton.Visibility = Visibility.Collapsed;
			StartFromFileButton.Visibility = Visibility.Collapsed;
			LogGrid.Visibility = Visibility.Collapsed;
			LogSplitter.Visibility = Visibility.Collapsed;
			Grid.SetColumn(Map, 0);
			Grid.SetColumnSpan(Map, 3);
		}

		/// <summary>
		/// Shows the debug controls again and returns Map to column 2 with a span of 1, undoing
		/// SetRelease. Setting IsDebug makes StartButton start a logged optimization that UpdateLog
		/// follows.
		/// </summary>
		private void SetDebug()
		{
			IsDebug = true;
			SaveRoutesButton.Visibility = Visibility.Visible;
			StartFromFileButton.Visibility = Visibility.Visible;
			LogGrid.Visibility = Visibility.Visible;
			LogSplitter.Visibility = Visibility.Visible;
			Grid.SetColumn(Map, 2);
			Grid.SetColumnSpan(Map, 1);
		}

		private void OptimizationDebugForm_Loaded(object sender, RoutedEventArgs e)
		{
			SetRelease();
		}

        /// <summary>
        /// Rebuilds the state for the selected message. Only some messages carry a stored State, so
        /// for any other message the handler walks back to the nearest earlier message that has one
        /// and replays every message after it, up to and including the selected one. Example: if
        /// the user selects index 5 and the last stored state is on index 2, state 2 is cloned and
        /// messages 3, 4 and 5 are applied. Any exception during rebuilding or drawing is caught
        /// and ignored, so the map simply keeps its previous picture.
        /// </summary>
        private void LogGrid_ActiveCellChanged(object sender, EventArgs e)
        {
            try
            {
                PlanningState st = null;
                OptMessage msg = LogGrid.ActiveCell.Row.Data as OptMessage;
                if (msg == null) return;
                //Если сообщение оптимизатора не содержит состояния куска маршрута, то вычисляем
                if (msg.State == null)
                {
                   int index = Messages.IndexOf(msg);
                   // A message that is not in Messages cannot be replayed, so nothing is drawn.
                   if (index < 0) return;
                   int currentind = index;
                   while (currentind >= 0)
                    {
                        if (Messages[currentind].State != null) break;
                        currentind--;
                    }
                    if (currentind < 0) return; //Не было сообщений с состоянием куска маршрута
                    // The clone is required because ApplyMessage changes the state in place.
                    // Replaying directly on the stored object would corrupt that message's
                    // snapshot for later selections.
                    st = ((PlanningState)Messages[currentind].State).Clone();
                    currentind++;
                    while (currentind <= index)
                    {
                        st.ApplyMessage(Messages[currentind]);
                        currentind++;
                    }
                }
                //Сообщение оптимизатора содержит состояние куска маршрута
                if (msg.State != null) st = (PlanningState)msg.State;
                st.ShowOnMap(msg, Map, false);
            }
            catch (Exception)
            {
            }
   
        }

        /// <summary>
        /// Set only by SetDebug and SetRelease. It chooses which request StartButton sends, which
        /// thread StopButton aborts, and whether UpdateLog saves routes automatically on
        /// completion.
        /// </summary>
        bool IsDebug = false;

        /// <summary>
        /// Supplies the orders, vehicles, routes and service areas read by StartButton and
        /// SaveRelRoutes. It must be set before the start button is used.
        /// </summary>
        public DeliveryPlanner Planner 
        {
            get { return me; }
            set { me = value; }
        }
        DeliveryPlanner me;

        TimerEx PollTimer;
        int RqCount = 0;
        /// <summary>
        /// Identifies the run on the server. In debug mode it is a locally generated Guid; in
        /// release mode it comes from StartPlanningResponse.
        /// </summary>
        Guid TaskId;
        /// <summary>
        /// Holds every log message received so far, in server order. Its Count doubles as the
        /// Position of the next log request, so each poll asks only for messages not yet seen. It
        /// is also the grid's item source.
        /// </summary>
        List<OptMessage> Messages = new List<OptMessage>();
        /// <summary>
        /// The statement of the current run. UpdateLog attaches it to its fresh PlanningState so
        /// that messages can be applied against it.
        /// </summary>
        TSPStatement LastStatement;
        Thread UpdateThread = null;

        /// <summary>
        /// Сообщения метода UpdateLog от вспомогательного потока
        /// </summary>
        AutoResetEvent Sync;
        /// <summary>
        /// NewMessages and Error are written by a request callback and read by the polling thread
        /// only after Sync.WaitOne returns, so each poll sees the results of its own request.
        /// </summary>
        List<OptMessage> NewMessages;
        Exception Error;
        /// <summary>
        /// Set to true whenever a save sequence ends, whether it succeeds or fails, because stored
        /// routes may have changed by then.
        /// </summary>
        public bool NeedReload = false;
        /// <summary>
        /// When true, orders that are already planned are still sent, the planner's current routes
        /// go into the statement as source routes, and those same routes are the ones deleted
        /// before release-mode saving.
        /// </summary>
        public bool OptimizeRoutes = false;

        /// <summary>
        /// Основной цикл вспомогательного потока.
        /// Гетит сообщения оптимизатора и рисует их на карте
        /// </summary>
        void UpdateLog()
        {
           // Poll loop of the debug thread. Each pass asks for the log from Position =
           // Messages.Count and blocks until the callback signals. Every new message is applied to
           // CurrentState, appended to Messages and sometimes drawn. The loop stops on a request
           // error, on a message that fails to apply, or on a Complete message. It also ends when
           // StopButton aborts the thread. The outer catch absorbs the rethrow and the abort, so
           // the thread ends quietly.
           try
           {              
               // CurrentState is touched only by this thread. The UI thread receives clones of it,
               // never the live object.
               PlanningState CurrentState = new PlanningState();
               CurrentState.Statement = LastStatement;
               Sync = new AutoResetEvent(false);
               NewMessages = null;
               Error = null;
               while (true)
               {
                   GetOptimizationLogRequest rq = new GetOptimizationLogRequest { //Посылаем запрос на получение сообщений
                            APIKey = StorageCache.Current.APIKey,
                            TaskId = TaskId,
                            Position = Messages.Count
                   };
                   RqCount++;
                   // The callback only stores its results and signals Sync. It does nothing else,
                   // whichever thread it runs on.
                   rq.Send((GetOptimizationLogResponse Resp, Exception Ex) => 
                    {
                       Error = Ex;
                       if (Resp != null) NewMessages = Resp.Messages;
                       else NewMessages = null;
                       Sync.Set();
                    });
                   // The wait has no timeout, so the thread stays blocked until the callback
                   // fires.
                   Sync.WaitOne(); //Ждем получения ответа
                   if (Error != null) //Ошибка
                   {
                       Dispatcher.BeginInvoke(() =>
                        {
                            ProgressPage.EndLoading(this);
                            Desktop.ShowException(this, Error, () => 
                            {
                                StartButton.IsEnabled = true;
                            });
                        });
                       return;
                   }
                   // A null message list, whether from an empty response or a failed one, just
                   // leads to the next sleep and poll.
                   if (NewMessages != null)
                       foreach (OptMessage msg in NewMessages)
                       {
                           Iteration it;
                           OptMessage SolMsg;
                           bool ShowReq;
                           it = msg as Iteration;
                           SolMsg = msg;
                           // Iterations are always drawn, and other messages are drawn only when
                           // the count before adding is a multiple of 100. With 0, 100 or 200
                           // messages already stored, the next message is drawn; with 57 stored,
                           // it is not.
                           ShowReq = it != null || Messages.Count % 100 == 0;
                           if (ShowReq)
                           {
                               // The clone is taken before msg is applied, so the map shows the
                               // state as it was before this message, together with the message
                               // itself.
                               PlanningState ShowState = CurrentState.Clone(); //Делаем копию состояния, поддерживаемого в отдельном потоке
							   // it, SolMsg and ShowState are declared inside the loop, so each
							   // queued lambda keeps its own values even though the loop moves on
							   // before the UI runs it.
							   Dispatcher.BeginInvoke(() =>
							   {
								   if (it != null)
									   ProgressPage.SetProgress(this, "", "", it.Number, 30, it.Number > 0); //Обновляем окно, делалем копию состояния
								   ShowState.ShowOnMap(SolMsg, Map, false); //Рисуем на карте
                                   // StartButton resets ShowStep to 0. The first drawing raises it
                                   // to 1 and the second drawing fits the zoom, so the map zooms
                                   // only once per run.
                                   if (ShowStep == 1)
                                   {
                                       Map.SetOptimalZoom();
                                   }
                                   ShowStep++;
                               });
                           }
                           try
                           {
                               CurrentState.ApplyMessage(msg);
                           }
                           catch (Exception Ex)
                           {
                               // A message that fails to apply is still added and the grid is
                               // rebound, so the user can see where processing stopped.
                               Messages.Add(msg); //Показываем на гриде
                               msg.StrIndex = Messages.Count.ToString();
                               Dispatcher.BeginInvoke(() =>
                               {
                                   ProgressPage.EndLoading(this);
                                   LogGrid.ItemsSource = Messages;
                                   Desktop.ShowException(this, Ex, () => 
                                   {
                                       StartButton.IsEnabled = true;
                                   });
                               });
                               // Rethrowing leaves the message loop. The outer catch then swallows
                               // the exception, and the thread ends without further polling.
                               throw; //Прекращаем обработку сообщений
                           }
                           Messages.Add(msg); //Показываем на гриде
                           msg.StrIndex = Messages.Count.ToString();
                           // The final state is stored on Complete itself rather than as a clone,
                           // because nothing is applied afterwards. SaveRoutes later reads it from
                           // this last message. In debug mode saving waits for the Save routes
                           // button.
                           if (msg is Complete)
                           {
                               msg.State = CurrentState;
                               Dispatcher.BeginInvoke(() =>
                               {
                                   ProgressPage.EndLoading(this);
                                   StartButton.IsEnabled = true;
                                   LogGrid.ItemsSource = Messages;
                                   if (!IsDebug)
                                   {
                                       SaveRoutes();
                                   }
                               });
                               return;
                           }
                           else
                               if ((msg is Iteration) || (msg is NewSolution)) msg.State = CurrentState.Clone();
                       }
                   GC.Collect();
                   Thread.Sleep(1000);
               }
           }
           catch (Exception)
           {
           }
        }

        List<Guid> RoutesToDelete = new List<Guid>();
        int CurrentDeletedRouteIndex = 0;
        /// <summary>
        /// Deletes RoutesToDelete one at a time. Each next call is made from the previous delete's
        /// callback on the UI thread, so deletions never overlap. When the index reaches Count,
        /// saving of the new routes begins, and an empty list goes straight to saving. Any delete
        /// error ends the chain: the progress page closes, NeedReload is set and the page is
        /// accepted after the exception is shown.
        /// </summary>
        void DeleteNextRoute()
        {
            if (CurrentDeletedRouteIndex == RoutesToDelete.Count)
            {
                SaveNextRelRoute();
                return;
            }
            StorageCache.Current.Delete(new DeliveryRouteRef { Id = RoutesToDelete[CurrentDeletedRouteIndex] }, (Exception Ex) =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (Ex != null)
                        {
                            ProgressPage.EndLoading(this);
                            NeedReload = true;
                            Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                        }
                        else
                        {
                            CurrentDeletedRouteIndex++;
                            DeleteNextRoute();                           
                        }
                    });               
        });
        }
        
        List<Guid> NewOrders = new List<Guid>();
        int CurrentRouteIndex = 0;
        int NRoutesToSave = 0;
        /// <summary>
        /// Release mode save: fetch, delete the routes to be replaced (the planner's current routes
        /// when OptimizeRoutes is set, otherwise the server's list), then fetch and save each
        /// of the NRoutes optimized routes in order. With zero routes nothing is done and the
        /// progress page stays as it was.
        /// </summary>
        void SaveRelRoutes(int NRoutes)
        {
            if (NRoutes == 0) return;
            NewOrders.Clear();
            ProgressPage.BeginLoading(this, "Запись рейсов...");
            // These counters drive SaveNextRelRoute and must be reset before the delete chain
            // starts, because that chain ends by calling it.
            NRoutesToSave = NRoutes;
            CurrentRouteIndex = 0;
            GetDeletedRoutesRequest rq = new GetDeletedRoutesRequest { APIKey = StorageCache.Current.APIKey, TaskId = TaskId };
            rq.Send((GetDeletedRoutesResponse Resp, Exception Ex) =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    if (Ex != null)
                    {
                        ProgressPage.EndLoading(this);
                        NeedReload = true;
                        Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                    }
                    else
                    {
                        // With route optimization on, the list from the response is only reused
                        // as a container. It is cleared and refilled with the Ids of the planner's
                        // current routes, so those are the routes deleted. Otherwise the server's
                        // list is used as returned.
                        RoutesToDelete = Resp.Routes;
                        if (OptimizeRoutes)
                        {
                            RoutesToDelete.Clear();
                            foreach (DeliveryRouteRef dr in Planner.CurrentDeliveryRoutes)
                            {
                                RoutesToDelete.Add(dr.Id);
                            }
                        }
                        CurrentDeletedRouteIndex = 0;
                        DeleteNextRoute();
                    }
                });
            });
        }

        /// <summary>
        /// Fetches optimized route number CurrentRouteIndex from the server, builds a route through
        /// a DeliveryRouteEditor and saves it. The next route is requested only from the save
        /// callback, so routes are written strictly in order and the first failure stops the rest.
        /// Progress is updated before the end check, so the last update shows N of N before the
        /// page is accepted.
        /// </summary>
        void SaveNextRelRoute()
        {
            ProgressPage.SetProgress(this, "Рейс", Localization.Localize("From"), CurrentRouteIndex, NRoutesToSave);
            if (CurrentRouteIndex == NRoutesToSave)
            {
                ProgressPage.EndLoading(this);
                NeedReload = true;
                AcceptPage.Do(this);
                return;
            }
               GetRouteRequest rq = new GetRouteRequest
               {
                   APIKey = StorageCache.Current.APIKey,
                   TaskId = TaskId,
                   Route = CurrentRouteIndex,
                   ExceptionsPanel = LayoutRoot
               };
               rq.Send((GetRouteResponse Resp, Exception Ex) =>
               {
                   Dispatcher.BeginInvoke(() =>
                   {
                       if (Ex != null)
                       {
                           ProgressPage.EndLoading(this);
                           NeedReload = true;
                           Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                       }
                       else
                       {
                           DeliveryRouteRef dr = new DeliveryRouteRef();
                           // A route with an empty Id gets a fresh Guid; otherwise the server's Id
                           // is kept.
                           if (Resp.Route.Id == Guid.Empty)
                           {
                               dr.Id = Guid.NewGuid(); 
                           }
                           else
                           {
                               dr.Id = Resp.Route.Id;
                           }

                           // Routes without points are skipped but still counted. Example: with 3
                           // routes where route 1 is empty, routes 0 and 2 are saved and the index
                           // still reaches 3.
                           if (Resp.Route.Points.Count == 0)
                           {
                               CurrentRouteIndex++;
                               SaveNextRelRoute();
                               return;
                           }

                           dr.CreateData(); //Чтобы открылся редактор
                           DeliveryRouteEditor Ed = new DeliveryRouteEditor(dr);
                           Ed.AutoSave = false;
                           dr.TagEditor = Ed; //Редактор заранее открыт
                           // The route's date comes from the optimized start time, and its vehicle
                           // comes from the optimized route's vehicle Id.
                           dr.Date = Resp.Route.StartTime;
                           dr.Vehicle.Id = Resp.Route.Vehicle;
                           Ed.SetTSPRoute(Resp.Route); //Записываем в редактор куски маршрута
                           StorageCache.Current.Save(Ed.DR, (Exception Ex2) =>
                               {
                                   Dispatcher.BeginInvoke(() =>
                                   {
                                       if (Ex2 != null)
                                       {
                                           ProgressPage.EndLoading(this);
                                           NeedReload = true;
                                           Desktop.ShowException(this, Ex2, () => { AcceptPage.Do(this); });
                                       }
                                       else
                                       {
                                           CurrentRouteIndex++;
                                           SaveNextRelRoute();
                                       }
                                   });                                   
                               }, LayoutRoot);
                       }
                   });                   
               });
        }

        /// <summary>
        /// Release-mode poll loop that asks for the planning state once a second. While the run is
        /// incomplete, the callback queues a progress update with the server's description and its
        /// progress cast to int, out of 100. On completion it queues closing of the progress page
        /// followed by SaveRelRoutes with the returned route count, then sets IsCompleted.
        /// IsCompleted is a captured local written before Sync.Set and read after WaitOne, which
        /// ends the loop. Errors, and the abort from StopButton, end the thread the same way as in
        /// UpdateLog.
        /// </summary>
        void GetResult()
        {
            try
            {
                Sync = new AutoResetEvent(false);              
                Error = null;
                bool IsCompleted = false;
                while (true)
                {
                    GetPlanningStateRequest rq = new GetPlanningStateRequest
                    {
                       APIKey = StorageCache.Current.APIKey,
                       TaskId = TaskId,
                       ExceptionsPanel = LayoutRoot
                    };
                    rq.Send((GetPlanningStateResponse Resp, Exception Ex) =>
                    {
                       Error = Ex;
                       if (Resp != null)
                       {
						   if (Resp.IsCompleted)
						   {
							   Dispatcher.BeginInvoke(() =>
							   {
								   ProgressPage.EndLoading(this);
								   SaveRelRoutes(Resp.Routes);
							   });
							   IsCompleted = true;
						   }
						   else
						   {
							   Dispatcher.BeginInvoke(() =>
							   {
								   ProgressPage.SetProgress(this, Resp.Description, "", (int)Resp.Progress, 100, true);
							   });
						   }
                       }
                       Sync.Set();
                    });
                    Sync.WaitOne(); //Ждем получения ответа
                    if (Error != null) //Ошибка
                    {
                        Dispatcher.BeginInvoke(() =>
                         {
                             ProgressPage.EndLoading(this);
                             Desktop.ShowException(this, Error, () =>
                                     {
                                         StartButton.IsEnabled = true;
                                     });
                         });
                        return;
                    }
                    if (IsCompleted) break;

                    Thread.Sleep(1000);
                }
            }
            catch (Exception)
            {
            }

        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        int ShowStep = 0;

        /// <summary>
        /// Builds a TSPStatement from the planner's data and starts either a debug run or a release
        /// run. The button stays disabled until the run completes or fails.
        /// </summary>
        private void StartButton_Click_1(object sender, EventArgs e)
        {
           StartButton.IsEnabled = false;
           LogGrid.ItemsSource = null;
           ShowStep = 0;
           //Строим TSPStatement
           TSPStatement Statement = new TSPStatement();
           LastStatement = Statement;
           Statement.PlanningDate = Planner.CurrentScope.PlanningDate;
           int NOrders = 0;
           // Must run before GetServiceAreas and the VehiclesToAreas and VehiclesToBannedAreas
           // lookups below.
           Planner.PrepareServiceAreas();
           //Заявки
           foreach (DeliveryOrderExRef dor in Planner.CurrentDeliveryOrders)
           {
              // Orders that are already planned are left out unless existing routes are being
              // reoptimized.
              if (!OptimizeRoutes && Planner.IsDeliveryOrderAlreadyPlanned(dor))
              {
                  continue;
              }
              TSPOrder T = new TSPOrder();
              T.CopyFrom(dor);
              // Orders are tagged with the Ids of the service areas containing their arrival
              // location. Vehicles get allowed and banned tags in the same Guid string format, so
              // a tag for the same area compares equal on both sides.
              List<ServiceAreaRef> AList = Planner.GetServiceAreas(dor.ArrivalTask.ADR.Location);
              foreach (ServiceAreaRef sa in AList)
              {
                  T.Tags.Add(sa.Id.ToString());
              }
              Statement.Orders.Add(T);
              NOrders++;
           }
           Statement.Orders.Sort(((TSPOrder a, TSPOrder b) => { return a.Id.CompareTo(b.Id); })); //Сортируем по Id, чтобы в окне отладки удобно было проверить
           // Existing routes, listed by their order Ids, are sent only when OptimizeRoutes is set.
           if (OptimizeRoutes)
           {
               foreach (DeliveryRouteRef route in Planner.CurrentDeliveryRoutes)
               {
                   TSPSourceRoute sroute = new TSPSourceRoute();
                   sroute.Id = route.Id;
                   foreach (RouteOrderLine rol in route.Orders)
                   {
                       sroute.Orders.Add(rol.Order.Id);
                   }
                   Statement.Routes.Add(sroute);
               }
           }
           //ТС
           foreach (VehicleRef v in Planner.CurrentVehicles)
           {
              TSPVehicle V = new TSPVehicle();
              V.CopyFrom(v);
              V.StartDate = Planner.CurrentScope.PlanningDate;
              V.EndDate = Planner.CurrentScope.PlanningDate;
              // Only the time of day is meaningful here, since MinValue plus 2 and 22 hours gives
              // 02:00 and 22:00. The date comes from StartDate and EndDate.
              V.StartTime = DateTime.MinValue.AddHours(2);
              V.EndTime = DateTime.MinValue.AddHours(22);
              if (Planner.VehiclesToAreas.ContainsKey(v))
              {
                  foreach (ServiceAreaRef sa in Planner.VehiclesToAreas[v])
                  {
                      V.Tags.Add(sa.Id.ToString());
                  }
              }
              if (Planner.VehiclesToBannedAreas.ContainsKey(v))
              {
                  foreach (ServiceAreaRef sa in Planner.VehiclesToBannedAreas[v])
                  {
                      V.BannedTags.Add(sa.Id.ToString());
                  }
              }
              Statement.Vehicles.Add(V);
           }
           // In debug mode the TaskId is generated locally and the log thread starts only after
           // the server accepts the statement. In release mode the server assigns the TaskId and
           // GetResult polls with it.
           if (IsDebug)
           {
               TaskId = Guid.NewGuid();
               //Начинаем оптимизировать
               BeginOptimizationRequest brq = new BeginOptimizationRequest
               {
                   APIKey = StorageCache.Current.APIKey,
                   TaskId = TaskId,
                   Statement = Statement
               };
               // Clearing Messages before the thread starts makes the first log request ask from
               // position 0.
               Messages.Clear();
               ProgressPage.BeginLoading(this, "Планирование рейсов...");
               brq.Send((BeginOptimizationResponse Resp, Exception Ex) =>
                   {
                       Dispatcher.BeginInvoke(() =>
                        {
                            if (Ex != null)
                            {
                                ProgressPage.EndLoading(this);
                                Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                            }
                            else
                            {
                                UpdateThread = new Thread(new ThreadStart(UpdateLog));
                                UpdateThread.Start();
                            }
                        });
                   });
           }  
           else
           {
               StartPlanningRequest srq = new StartPlanningRequest
               {
                   APIKey = StorageCache.Current.APIKey,
                   Statement = Statement
               };
               ProgressPage.BeginLoading(this, "Планирование рейсов...");
               srq.Send((StartPlanningResponse Resp, Exception Ex) =>
               {
                   Dispatcher.BeginInvoke(() =>
                    {
                        if (Ex != null)
                        {
                            ProgressPage.EndLoading(this);
                            Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                        }
                        else
                        {
                            TaskId = Resp.TaskId;
                            GetResultThread = new Thread(new ThreadStart(GetResult));
                            GetResultThread.Start();
                        }
                    });
               });
           }
        }

        Thread GetResultThread = null;

        /// <summary>
        /// Aborts the running poll thread first, so that no further drawing or saving is queued. It
        /// then sends the stop request for TaskId. Afterwards the page is accepted either way,
        /// after the exception dialog if the request failed. The abort ends inside the thread's
        /// outer catch.
        /// </summary>
        private void StopButton_Click_1(object sender, EventArgs e)
        {
            if (IsDebug)
            {
                //Пока выключим все сообщения от оптимизатора
                //остановка
                if (UpdateThread != null)
                {
                    UpdateThread.Abort();
                    UpdateThread = null;
                }
                StopOptimizationRequest rq = new StopOptimizationRequest
                {
                    APIKey = StorageCache.Current.APIKey,
                    TaskId = TaskId
                }; 
                rq.Send((StopOptimizationResponse Resp, Exception Ex) =>
                {
                    Dispatcher.BeginInvoke(()=>{            
                        if (Ex != null)
                        {
                            Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                        }
                        else AcceptPage.Do(this);
                    });
                });
            }
            else
            {
                //Пока выключим все сообщения от оптимизатора
                //остановка
                if (GetResultThread != null)
                {
                    GetResultThread.Abort();
                    GetResultThread = null;
                }
                StopPlanningRequest rq = new StopPlanningRequest
                {
                    APIKey = StorageCache.Current.APIKey,
                    TaskId = TaskId
                };
                rq.Send((StopPlanningResponse Resp, Exception Ex) =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        if (Ex != null)
                        {
                            Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                        }
                        else AcceptPage.Do(this);
                    });
                });
            }
        }

        /// <summary>
        /// Saves the routes held by the state stored on the last message. That state is present
        /// only when the last message is an Iteration, NewSolution or Complete; otherwise nothing
        /// happens. The callback closes progress, sets NeedReload and accepts the page, after
        /// showing any error first.
        /// </summary>
        void SaveRoutes()
        {
            if (Messages.Count == 0) return;
            PlanningState st = Messages[Messages.Count - 1].State as PlanningState;
            if (st == null) return;
            ProgressPage.BeginLoading(this, "Запись рейсов...");
            st.SaveRoutes(Planner, this, (Exception Ex2) =>
            {
                ProgressPage.EndLoading(this);
                NeedReload = true;
                if (Ex2 != null)
                {
                    Desktop.ShowException(this, Ex2, () => { AcceptPage.Do(this); });
                }
                else AcceptPage.Do(this);               
            });
        }

		/// <summary>
		/// Debug-mode manual save of the last stored state, available even before the run is
		/// complete.
		/// </summary>
		private void SaveRoutesButton_Click_1(object sender, EventArgs e)
		{
			SaveRoutes();
		}

		private void DebugBox_Checked_1(object sender, RoutedEventArgs e)
		{
			SetDebug();
		}

		private void DebugBox_Unchecked_1(object sender, RoutedEventArgs e)
		{
			SetRelease();
		}

        /// <summary>
        /// Starts a debug run from a serialized StartPlanningRequest read from a .txt or .json
        /// file, using its Statement with a fresh TaskId, as the debug branch of StartButton does.
        /// The whole file is read with a single Read into a buffer sized to the stream length.
        /// </summary>
        private void StartFromFileButton_Click_1(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Filter = "(*.txt, *.json)|*.txt; *.json";
            if (fd.ShowDialog() == true)
            {
                try
                {
                    using (FileStream stream = fd.File.OpenRead())
                    {
                        byte[] bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                        // If the file holds another type, the cast throws and the catch below
                        // shows the error. Because the button is disabled only after this point,
                        // StartButton stays usable when loading fails.
                        StartPlanningRequest srq = (StartPlanningRequest)Serializer.Deserialize(bytes);
                        TaskId = Guid.NewGuid();
                        BeginOptimizationRequest brq = new BeginOptimizationRequest
                        {
                            APIKey = StorageCache.Current.APIKey,
                            TaskId = TaskId,
                            Statement = srq.Statement
                        };
                        StartButton.IsEnabled = false;
                        LogGrid.ItemsSource = null;
                        ShowStep = 0;
                        LastStatement = srq.Statement;
                        Messages.Clear();
                        ProgressPage.BeginLoading(this, "Планирование рейсов...");
                        brq.Send((BeginOptimizationResponse Resp, Exception Ex) =>
                        {
                            Dispatcher.BeginInvoke(() =>
                            {
                                if (Ex != null)
                                {
                                    ProgressPage.EndLoading(this);
                                    Desktop.ShowException(this, Ex, () => { AcceptPage.Do(this); });
                                }
                                else
                                {
                                    UpdateThread = new Thread(new ThreadStart(UpdateLog));
                                    UpdateThread.Start();
                                }
                            });
                        });
                    }
                }
                catch (Exception Ex)
                {
                    Desktop.ShowException(this, Ex, null);
                }
            }
        }

    }
}
