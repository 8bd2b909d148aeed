using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows.Media;
using System.ComponentModel.DataAnnotations;

namespace CALTADEX.Data
{
    /// <summary>
    /// Планируемая точка маршрута, статическая версия.
    /// </summary>
    [DataContract]
    public class PlannedRoutePoint : INotifyPropertyChanged
    {
        #region PropertyChanged implementation

        /// <summary>
        /// Backing delegate for PropertyChanged. It is updated only through the compare-and-swap
        /// loops below, so add and remove never take a lock.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>Оповещает об изменении значения свойства.</summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe. It combines the new handler with a snapshot of the current list
            // and publishes the result only if no other thread changed the list in between.
            // Otherwise it retries with the newer list.
            add
            {
                PropertyChangedEventHandler handler = _propertyChanged;
                PropertyChangedEventHandler newHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(
                                  ref _propertyChanged, newHandler, previous);
                } while (handler != previous);
            }
            // Lock-free unsubscribe, using the same retry scheme as add. Removing a handler that
            // is not subscribed leaves the list as it was.
            remove
            {
                PropertyChangedEventHandler handler = _propertyChanged;
                PropertyChangedEventHandler newHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(
                                  ref _propertyChanged, newHandler, previous);
                } while (handler != previous);
            }
        }

        /// <summary>Оповещает об изменении значения свойства определённого свойства.</summary>
        /// <param name="propertyName">Имя изменённого свойства.</param>
        public void NotifyPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Порядковый номер точки в маршруте
        /// </summary>
        [DataMember]
        public int Index;

        /// <summary>
        /// порядковый номер точки в маршруте в виде строки 
        /// </summary>
        public string IndexStr
        {
            get
            {
                return Index.ToString();
            }
            // The setter does nothing, so IndexStr is effectively read-only even though it has a
            // set accessor.
            set
            {
            }
        }

        /// <summary>
        /// Заглавное название точки в маршруте
        /// </summary>
        [Display(Name = "Метка:", Description = "Метка")]
        public string Label
        {
            // With tasks, point 0 shows its address and other points show Index as it is. Without
            // tasks, the label is one-based. For example, Index 3 shows "3" with tasks and "4"
            // without.
            get 
            {
                if (Tasks.Count != 0)
                {
                    if (Index == 0)
                        return Address;
                    else 
                        return Index.ToString();
                }
                else
                    return (Index + 1).ToString();
            }
            // Assignments are ignored; the label is always derived from Index, Tasks and Address.
            set { }
        }

        /// <summary>
        /// Минимальное заглавное название точки в маршруте
        /// </summary>
        [Display(Name = "Метка:", Description = "Метка")]
        public string MiniLabel
        {
            // Same numbering rule as Label, but point 0 with tasks shows "S" instead of the full
            // address.
            get 
            {
                if (Tasks.Count != 0)
                {
                    if (Index == 0)
                        return "S";
                    else
                        return Index.ToString();
                }
                else
                    return (Index + 1).ToString();
            }
            set { }
        }

        /// <summary>
        /// Координаты точки в маршруте
        /// </summary>
        [DataMember]
        public GeoPoint Location = new GeoPoint();

        /// <summary>Адрес</summary>
        [DataMember]
        [Display(Name = "Адрес:", Description = "Адрес")]
        public string Address
        {
            get { return _Address; }
            // The value is stored only when it differs, and no change notification is raised.
            set
            {
                if (value != _Address)
                {
                    _Address = value;
                }
            }
        }

        /// <summary>Адрес</summary>
        string _Address;
        /// <summary>
        /// Время прибытия в точку маршрута по тайм-матрице
        /// </summary>
        [DataMember]
        [Display(Name = "Время прибытия:", Description = "Время прибытия")]
        public DateTime ArrivalTime
        {
            get { return _ArrivalTime; }
            set
            {
                if (value != _ArrivalTime)
                {
                    _ArrivalTime = value;
                }
            }
        }

        /// <summary>Время прибытия в точку маршрута по тайм-матрице</summary>
        DateTime _ArrivalTime;
        /// <summary>
        /// Дата прибытия в точку маршрута по тайм-матрице
        /// </summary>
        public string ArrivalDateStr
        {
            get { return ArrivalTime.ToShortDateString(); }
        }
        /// <summary>
        /// Время прибытия в точку маршрута в виде строки
        /// </summary>
        [Display(Name = "Прибытие:", Description = "Время прибытия")]
        public string ArrivalTimeStr
        {
            // Only the time of day is shown; the date is in ArrivalDateStr.
            get { return ArrivalTime.ToString("HH:mm"); }
        }
        /// <summary>
        /// Время ожидания до доступности точки по тайм-матрице
        /// </summary>
        [DataMember]
        public TimeSpan WaitTime
        {
            get { return _WaitTime; }
            set
            {
                if (value != _WaitTime)
                {
                    _WaitTime = value;
                }
            }
        }

        TimeSpan _WaitTime;

        /// <summary>
        /// Строка времени ожидания до доступности точки по тайм-матрице
        /// </summary>
        public string WaitTimeStr
        {
            // The "hh" format shows only the hours within a day and drops whole days. A 26-hour
            // wait prints as "02:00".
            get { return WaitTime.ToString(@"hh\:mm"); }
        }

        /// <summary>Длительность пребывания в точке маршрута</summary>
        [DataMember]
        [Display(Name = "Длительность пребывания:", Description = "Длительность пребывания")]
        public TimeSpan StayTime
        {
            get { return _StayTime; }
            set
            {
                if (value != _StayTime)
                {
                    _StayTime = value;
                }
            }
        }

        /// <summary>Длительность пребывания в точке маршрута</summary>
        TimeSpan _StayTime;

        /// <summary>Длительность пребывания в точке в виде строки</summary>
        [Display(Name = "Пребывание:", Description = "Длительность пребывания")]
        public string StayTimeStr
        {
            // Only the Hours and Minutes components are used, so days and seconds are dropped. One
            // day and 5 minutes prints as "00:05".
            get { return StayTime.Hours.ToString("D2") + ":" + StayTime.Minutes.ToString("D2"); }
            set
            { }
        }

        #region StartDate, EndDate

        /// <summary>
        /// Дата начала окна отгрузки-разгрузки в точке
        /// </summary>
        [DataMember]
        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                if (value != _StartDate)
                {
                    _StartDate = value;
                }
            }
        }

        /// <summary>
        /// Дата начала окна отгрузки-разгрузки в точке
        /// </summary>
        DateTime _StartDate;

        /// <summary>
        /// Дата окончания окна отгрузки-разгрузки в точке
        /// </summary>
        [DataMember]
        public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                if (value != _EndDate)
                {
                    _EndDate = value;
                }
            }
        }

        /// <summary>
        /// Дата окончания окна отгрузки-разгрузки в точке
        /// </summary>
        DateTime _EndDate;

        /// <summary>
        /// Окно доставки в днях в виде строки
        /// </summary>
        public string DateWindowStr
        {
            // Uses the current culture's short date format.
            get { return StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString(); }
        }

        #endregion

        #region StartTime, EndTime

        /// <summary>
        /// Начальное время окна отгрузки-разгрузки в точке
        /// </summary>
        [DataMember]
        [Display(Name = "Начало окна посещения:", Description = "Начало окна посещения")]
        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                if (value != _StartTime)
                {
                    _StartTime = value;
                }
            }
        }

        /// <summary>
        /// Начальное время окна отгрузки-разгрузки в точке
        /// </summary>
        DateTime _StartTime;

        /// <summary>
        /// Конечное время окна отгрузки-разгрузки в точке
        /// </summary>
        [DataMember]
        [Display(Name = "Конец окна посещения:", Description = "Конец окна посещения")]
        public DateTime EndTime
        {
            get { return _EndTime; }
            set
            {
                if (value != _EndTime)
                {
                    _EndTime = value;
                }
            }
        }

        /// <summary>
        /// Конечное время окна отгрузки-разгрузки в точке
        /// </summary>
        DateTime _EndTime;

        /// <summary>
        /// Окно доставки в часах в виде строки
        /// </summary>
        [Display(Name = "Окно посещения:", Description = "Окно посещения")]
        public string TimeWindowStr
        {
            // Only times of day are printed; the dates in StartTime and EndTime are ignored.
            get { return StartTime.ToString("HH:mm") + "-" + EndTime.ToString("HH:mm"); }
        }

        // The start and the end of the window, as the route's delivery window column shows them.
        public string StartTimeStr
        {
            get { return StartTime.ToString("HH:mm"); }
        }

        public string EndTimeStr
        {
            get { return EndTime.ToString("HH:mm"); }
        }

        #endregion

        /// <summary>Кисть времени вхождения в доставочное окно</summary>
        public Brush ArrivalTimeBrush
        {
            get
            {
                // The date and the time of day are checked separately. The date must fall inside
                // StartDate..EndDate, and the time of day must fit the daily StartTime..EndTime
                // window.
                DateTime ArrivalDay = ArrivalTime.Date;
                if (ArrivalDay < StartDate || ArrivalDay > EndDate)
                    return System.Windows.Application.Current.Resources["BreakDeliveryWindowBrush"] as Brush;
                TimeSpan ArrivalTod = ArrivalTime.TimeOfDay;
                // The stay must also end inside the window. With a 09:00-18:00 window and a
                // 20-minute stay, the latest arrival that fits is 17:40, so 17:45 is marked as
                // breaking the window.
                if (ArrivalTod >= StartTime.TimeOfDay && ArrivalTod <= EndTime.TimeOfDay - StayTime)
                    return System.Windows.Application.Current.Resources["FitToDeliveryWindowBrush"] as Brush;
                else
                    return System.Windows.Application.Current.Resources["BreakDeliveryWindowBrush"] as Brush;
            }
        }

        /// <summary>
        /// Загруженный вес
        /// </summary>
        [DataMember]
        [Display(Name = "Загруженный вес:", Description = "Загруженный вес")]
        public double UpWeight
        {
            get { return _UpWeight; }
            set
            {
                if (value != _UpWeight)
                {
                    _UpWeight = value;
                }
            }
        }

        /// <summary>Загруженный вес</summary>
        double _UpWeight;

        /// <summary>
        /// Общая разгрузка в точке по весу.
        /// </summary>
        [Display(Name = "Разгруженный вес:", Description = "Разгруженный вес")]
        [DataMember]
        public double DownWeight
        {
            get { return _DownWeight; }
            set
            {
                if (value != _DownWeight)
                {
                    _DownWeight = value;
                }
            }
        }

        /// <summary>Разгруженный вес</summary>
        double _DownWeight;

        /// <summary>
        /// Общая разгрузка в точке по весу.
        /// </summary>
        [Display(Name = "Вес:", Description = "Общая разгрузка в точке по весу.")]
        public string DownWeightStr
        {
            get
            {
                return DownWeight.ToString();
            }
        }

        /// <summary>
        /// Загруженный объем.
        /// </summary>
        [Display(Name = "Загруженный объем:", Description = "Загруженный объем")]
        [DataMember]
        public double UpVolume1
        {
            get { return _UpVolume1; }
            set
            {
                if (value != _UpVolume1)
                {
                    _UpVolume1 = value;
                }
            }
        }

        /// <summary>Загруженный объем.</summary>
        double _UpVolume1;

        /// <summary>
        /// Общая разгрузка в точке по объему.
        /// </summary>
        [Display(Name = "Разгруженный объем:", Description = "Разгруженный объем")]
        [DataMember]
        public double DownVolume1
        {
            get { return _DownVolume1; }
            set
            {
                if (value != _DownVolume1)
                {
                    _DownVolume1 = value;
                }
            }
        }

        /// <summary>Разгруженный объем.</summary>
        double _DownVolume1;



        /// <summary>
        /// Общая разгрузка в точке по объему.
        /// </summary>
        [Display(Name = "Объем:", Description = "Общая разгрузка в точке по объему.")]
        public string DownVolume1Str
        {
            // Shown with one decimal place; 2.35 prints as "2.4" or "2,4" depending on the
            // culture's decimal separator.
            get { return String.Format("{0:F1}", DownVolume1); }
        }

        /// <summary>
        /// Загруженный объем 2.
        /// </summary>
        [DataMember]
        public double UpVolume2
        {
            get { return _UpVolume2; }
            set
            {
                if (value != _UpVolume2)
                {
                    _UpVolume2 = value;
                }
            }
        }

        /// <summary>Загруженный объем 2</summary>
        double _UpVolume2;

        /// <summary>
        /// Общая разгрузка в точке по объему 2.
        /// </summary>
        [DataMember]
        public double DownVolume2
        {
            get { return _DownVolume2; }
            set
            {
                if (value != _DownVolume2)
                {
                    _DownVolume2 = value;
                }
            }
        }

        double _DownVolume2;

        /// <summary>
        /// Общая разгрузка в точке по объему.
        /// </summary>
        public string DownVolume2Str
        {
            get { return String.Format("{0:F1}", DownVolume2); }
        }

        /// <summary>
        /// Список заказчиков, связанных с точкой
        /// </summary>
        public string Customers
        {
            // Point 0 is treated as the route's start and lists its address instead of customers.
            // Every other point needs a Customer on each task.
            get
            {
                if (Index == 0) return Address;
                if (Tasks.Count == 1)
                {
                    return Tasks[0].Customer.PublicName;
                }
                else
                {
                    // Names are de-duplicated and kept in order of first appearance.
                    List<string> CustList = new List<string>(Tasks.Count);
                    string Item;
                    foreach (DeliveryTaskRef Task in Tasks)
                    {
                        Item = Task.Customer.PublicName;
                        if (!CustList.Contains(Item))
                        {
                            CustList.Add(Item);
                        }
                    }
                    // Every name, including the last, is followed by ", ", so tasks for A, B and A
                    // give "A, B, ". A non-start point with no tasks gives "".
                    StringBuilder Builder = new StringBuilder();
                    foreach (string S in CustList)
                    {
                        Builder.Append(S);
                        Builder.Append(", ");
                    }
                    return Builder.ToString();
                }
            }
        }

        /// <summary>
        /// Список задач на разгрузку в точке.
        /// </summary>
        [DataMember]
        public List<DeliveryTaskRef> Tasks = new List<DeliveryTaskRef>();

        /// <summary>
        /// Расчет полей точки по списку задач
        /// </summary>
        public void Calculate()
        {
            if (Tasks.Count > 0)
            {
                // Reset before summing because the loop below accumulates with +=.
                UpWeight = 0;
                UpVolume1 = 0;
                UpVolume2 = 0;
                DownWeight = 0;
                DownVolume1 = 0;
                DownVolume2 = 0;
                // Address and Location are cleared so that the loop can take the first non-blank
                // address and the first non-empty location among the tasks.
                Address = "";
                Location = new GeoPoint();
                WaitTime = TimeSpan.Zero;
                StayTime = TimeSpan.Zero;
                StartDate = DateTime.MinValue;
                // Starting from the widest range makes the first intersection adopt the first
                // task's window unchanged.
                EndDate = DateTime.MaxValue;
                StartTime = DateTime.MinValue;
                EndTime = DateTime.MaxValue;
            }

            foreach (var Task in Tasks)
            {
                if (Task.IsUpload)
                {
                    UpWeight += Task.Order.Weight;
                    UpVolume1 += Task.Order.Volume1;
                    UpVolume2 += Task.Order.Volume2;
                }
                if (Task.IsUnload)
                {
                    DownWeight += Task.Order.Weight;
                    DownVolume1 += Task.Order.Volume1;
                    DownVolume2 += Task.Order.Volume2;
                }
                // Only the first task with a non-blank address sets the point's address; later
                // tasks do not override it.
                if (String.IsNullOrWhiteSpace(Address))
                {
                    Address = Task.ADR.Raw;
                }
                if (Location.IsEmpty)
                {
                    Location.CopyFrom(Task.ADR.Location);
                }

                // Учитываем время на разгрузку при проведении расчетов
                if (Task.IsUnload)
                {
                    // Each unloading task overwrites StayTime, so the last unloading task decides
                    // it. Upload-only tasks do not change it.
                    if (Task.StayTime.TotalSeconds < 60) // если время разгрузки менее минуты, устаналиваем 20 минут по умолчанию
                    {
                        StayTime = TimeSpan.FromMinutes(20);
                    }
                    else
                    {
                        StayTime = Task.StayTime;
                    }
                }

                // ширина окна доставки - то, что покрывает все окна доставки заказов (берем пересечение)
                DateTime tmpS, tmpE;
                // The dates and the times of day are intersected separately, so the point's window
                // narrows with every task.
                DateTimeHelper.GetIntersection(StartDate, EndDate, Task.StartDate, Task.EndDate, out tmpS, out tmpE);
                StartDate = tmpS;
                EndDate = tmpE;
                DateTimeHelper.GetIntersection(StartTime, EndTime, Task.StartTime, Task.EndTime, out tmpS, out tmpE);
                StartTime = tmpS;
                EndTime = tmpE;
            }

            // Принудительно обновляем все значения, связанные UI, т.к. текущие значения динамически не обновляются.
            NotifyPropertyChanged("DownWeight");
            NotifyPropertyChanged("DownWeightStr");
            NotifyPropertyChanged("DownVolume1");
            NotifyPropertyChanged("DownVolume1Str");
            NotifyPropertyChanged("DownVolume2");
            NotifyPropertyChanged("DownVolume2Str");
            NotifyPropertyChanged("Customers");
            NotifyPropertyChanged("Address");
            NotifyPropertyChanged("ArrivalDateStr");
            NotifyPropertyChanged("ArrivalTimeStr");
            NotifyPropertyChanged("ArrivalTimeBrush");
            NotifyPropertyChanged("StayTimeStr");
            NotifyPropertyChanged("StartDateStr");
            NotifyPropertyChanged("EndDateStr");
            NotifyPropertyChanged("StartTimeStr");
            NotifyPropertyChanged("EndTimeStr");
        }

        /// <summary>
        /// Копирует точку доставки из другого объекта
        /// </summary>
        public void CopyFrom(PlannedRoutePoint Source)
        {
            Index = Source.Index;
            Address = Source.Address;
            Location.CopyFrom(Source.Location);
            UpWeight = Source.UpWeight;
            DownWeight = Source.DownWeight;
            UpVolume1 = Source.UpVolume1;
            UpVolume2 = Source.UpVolume2;
            DownVolume1 = Source.DownVolume1;
            DownVolume2 = Source.DownVolume2;
            ArrivalTime = Source.ArrivalTime;
            WaitTime = Source.WaitTime;
            StayTime = Source.StayTime;
            StartDate = Source.StartDate;
            EndDate = Source.EndDate;
            StartTime = Source.StartTime;
            EndTime = Source.EndTime;
            // A new list is created instead of clearing the old one, so any list previously
            // obtained from this point is left unchanged.
            Tasks = new List<DeliveryTaskRef>(Source.Tasks.Count);
            foreach (var task in Source.Tasks)
            {
                DeliveryTaskRef ref2 = new DeliveryTaskRef();
                ref2.CopyFrom(task);
                Tasks.Add(ref2);
            }
            if (Source.DepartureTrack == null)
            {
                DepartureTrack = null;
            }
            else
            {
                DepartureTrack = new Track();
                DepartureTrack.CopyFrom(Source.DepartureTrack);
            }
        }

        /// <summary>
        /// Добавляет в результат уникальные ссылки на заказы, связанные с этой точкой 
        /// </summary>
        public List<DeliveryOrderExRef> GetOrders()
        {
            // Orders are kept in the order of first appearance; an order shared by several tasks
            // is listed once, according to the Contains check.
            List<DeliveryOrderExRef> res = new List<DeliveryOrderExRef>();
            foreach (DeliveryTaskRef Task in Tasks)
            {
                DeliveryOrderExRef Order = Task.Order;
                if (!res.Contains(Order))
                    res.Add(Order);
            }
            return res;
        }

        /// <summary>Удаляет из маршрутной точки задачи на перевозку заданного заказа.</summary>
        /// <param name="Order">Заказ, задачи на перевозку которого нужно удалить из точки.</param>
        public void RemoveOrder(DeliveryOrderExRef Order)
        {
            // The loop goes backwards so that RemoveAt does not shift the tasks still to be
            // checked.
            for (int i = Tasks.Count - 1; i >= 0; i--)
            {
                // Orders are compared with ==, the same operator the type defines or inherits for
                // this comparison.
                if (Tasks[i].Order == Order)
                {
                    Tasks.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Координаты остановочного пункта в маршруте
        /// (только для разведки треков)
        /// </summary>
        [DataMember]
        public Track DepartureTrack;

        /// <summary>
        /// Серийный номер остановочного пункта из маршрута
        /// (только для разведки треков)
        /// </summary>
        public int DepartureTrackRequest;
    }

    /// <summary>
    /// Прогнозируемый визит на точку (однодневный)
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlannedVisit
    {
        /// <summary>
        /// Адрес точки
        /// </summary> 
        [DataMember]
        [DatabaseField]
        public AddressInfo ADR = new AddressInfo();

        #region Address : string - Адрес, заполняется из ADR либо из Store

        /// <summary>
        /// Адрес точки
        /// </summary> 
        public string Address
        {
            get
            {
                if (Store.IsEmpty)
                {
                    return ADR.Raw;
                }
                else
                {
                    return Store.PublicName;
                }
            }
        }

        /// <summary>
        /// Кисть адреса, пустых координат не имеет или имеет
        /// </summary>
        public Brush AddressBrush
        {
            // Chooses the display brush by whether the effective Location, from the store or ADR,
            // is empty.
            get
            {
                if (Location.IsEmpty)
                {
                    return System.Windows.Application.Current.Resources["AddressWithoutLocationBrush"] as Brush;
                }
                else
                {
                    return System.Windows.Application.Current.Resources["AddressBrush"] as Brush;
                }
            }
            // Assignments are ignored; the brush is always derived from Location.
            set { }
        }

        /// <summary>
        /// Копирует из другого объекта
        /// </summary>
        /// <param name="Source">Объект для копирования</param> 
        public void CopyFrom(PlannedVisit Source)
        {
            ADR.CopyFrom(Source.ADR);
            Store.CopyFrom(Source.Store);
            StartTime = Source.StartTime;
            EndTime = Source.EndTime;
            Stay = Source.Stay;
        }

        #endregion

        /// <summary>
        /// Координаты точки, берутся из ADR.Location либо из Store.ADR, если точка у клиента
        /// </summary> 
        public GeoPoint Location
        {
            // Follows the same store-first rule as Address, so the name and the coordinates always
            // come from the same source.
            get { if (Store.IsEmpty) return ADR.Location; else return Store.ADR.Location; }
        }

        /// <summary>
        /// Время начала прогнозируемого визита в точку
        /// </summary> 
        [DataMember]
        [DatabaseField]
        public DateTime StartTime;

        /// <summary>
        /// Время окончания прогнозируемого визита в точку
        /// </summary> 
        [DataMember]
        [DatabaseField]
        public DateTime EndTime;

        /// <summary>
        /// Длительность пребывания
        /// </summary>
        [DataMember]
        [DatabaseField]
        public TimeSpan Stay;

        /// <summary>
        /// Ссылка на клиента, если точка - клиенторганизация
        /// </summary> 
        [DatabaseField]
        [DataMember]
        public StoreRef Store = new StoreRef();
    }
}
