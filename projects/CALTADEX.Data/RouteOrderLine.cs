using System;
using System.Linq;
using System.Runtime.Serialization;

namespace CALTADEX.Data
{
    /// <summary>
    /// Связка заказа с конкретным маршрутом
    /// </summary>
    [DatabaseTable("RouteOrderLines")]
    [DataContract]
    [DatabaseScript(2, "delete routes", @"
        TRUNCATE TABLE #TABLE;
        TRUNCATE TABLE !DeliveryRoutes;
    ")]
    [DatabaseScript(3, "index Order", @"
        DROP INDEX IF EXISTS #TABLE_Ord_idx;

        CREATE UNIQUE INDEX #TABLE_Ord_idx
        ON #TABLE (!Order) WHERE !Active = true AND !RouteActive = true;
    ")]
    [DatabaseScript(0, "index Order,Route", @"
        DROP INDEX IF EXISTS #TABLE_OrdRoute_idx;

        CREATE INDEX #TABLE_OrdRoute_idx
        ON #TABLE (!Order, !Route) WHERE !Active = true AND !RouteActive = true;
    ")]
    [DatabaseScript(1, "index Route,Order", @"
        DROP INDEX IF EXISTS #TABLE_RouteOrd_idx;

        CREATE INDEX #TABLE_RouteOrd_idx
        ON #TABLE (!Route, !Order) WHERE !Active = true AND !RouteActive = true;
    ")]
    public class RouteOrderLine : GuidDataObj
    {
        /// <summary>
        /// Маршрут
        /// </summary>
        [DatabaseField]
        [DataMember]
        public DeliveryRouteRef Route = new DeliveryRouteRef();

        /// <summary>
        /// Заказ-задача
        ///
        /// В наборе данных связки заказов с маршрутами допускается наличие только одной
        /// строки с данным заказом.
        /// </summary>
        [DataMember]
        [DatabaseField]
        public DeliveryOrderExRef Order = new DeliveryOrderExRef();

        /// <summary>
        /// Порядковый номер клиента в связке
        /// </summary>
        [DataMember]
        [DatabaseField]
        public int Index;

        /// <summary>
        /// Признак активности маршрута
        /// </summary>
        [DatabaseField]
        [DataMember]
        public bool RouteActive = true;

        #region Ref

        /// <summary>
        /// Краткая ссылка на тело этого объекта
        /// </summary>
        RouteOrderLineRef _Ref;

        /// <summary>
        /// Краткая ссылка на тело этого объекта
        /// </summary>
        public new RouteOrderLineRef Ref
        {
            // Created once and cached. The back-link Data lets the ref reach this object without a
            // lookup.
            get
            {
                if (_Ref == null)
                {
                    _Ref = (RouteOrderLineRef)GetRef();
                    _Ref.Data = this;
                }
                return _Ref;
            }
        }

        #endregion

        /// <summary>
        /// Копирует данные из другого объекта
        /// </summary>
        public override void CopyFrom(DataObj Source)
        {
            // The base fields are copied first. The cast throws InvalidCastException if Source is
            // not a RouteOrderLine.
            base.CopyFrom(Source);

            RouteOrderLine Src = (RouteOrderLine)Source;
            // Route and Order are copied into the existing refs rather than replaced.
            Route.CopyFrom(Src.Route);
            Order.CopyFrom(Src.Order);
            Index = Src.Index;
            RouteActive = Src.RouteActive;
        }
    }

    /// <summary>
    /// Краткая ссылка на связку заказа с маршрутом
    /// </summary>
    [DataContract]
    public class RouteOrderLineRef : GuidDataRef
    {
        /// <summary>
        /// Доступ к телу объекта
        /// </summary>
        public RouteOrderLine Obj
        {
            // Every accessor below goes through this cast, so they need Object to be a loaded
            // RouteOrderLine.
            get
            {
                return (RouteOrderLine)Object;
            }
        }

        public DeliveryRouteRef Route
        {
            get
            {
                return Obj.Route;
            }
        }

        public DeliveryOrderExRef Order
        {
            get
            {
                return Obj.Order;
            }
        }

        public bool RouteActive
        {
            get
            {
                return Obj.RouteActive;
            }
            // Writes go straight to the underlying line, not to the ref.
            set
            {
                Obj.RouteActive = value;
            }
        }

        public int Index
        {
            get
            {
                return Obj.Index;
            }
            set
            {
                Obj.Index = value;
            }
        }
    }
}
