/*
 * Holds a set of delivery orders and summarizes them for binding: the count, the total weight, two
 * volume totals, a visibility value and groups by customer. The totals and the groups are cached
 * fields, so Update has to be called after Orders changes. Update recomputes them and raises
 * PropertyChanged for the summary properties, because the list itself sends no notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using CALTADEX.Data;

namespace CALTADEX.Storage
{ 
    public class DeliveryOrdersSet : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public Action OnCancelSelection;
        public Action OnAddToRouteClick;
        public Action<VehicleRef> OnNewRouteClick;

        List<DeliveryOrderExRef> _Orders;
        public List<DeliveryOrderExRef> Orders
        {
            get { return _Orders; }
            set { _Orders = value; }
        }

         List<GroupByCustomer> ordersByCustomer;
         /// <summary>
         /// These totals are valid only after Update, and they are reset at the start of each call.
         /// </summary>
         public double OrdersWeight = 0;
         public double OrdersVolume1 = 0;
         public double OrdersVolume2 = 0;

         public DeliveryOrdersSet()
         {
             Orders = new List<DeliveryOrderExRef>();
         }

        /// <summary>
        /// The empty setter throws away any assigned value. The result always comes from
        /// Orders.Count and is Collapsed when the list is empty.
        /// </summary>
        public Visibility OrdersVisibility
        {
            get { return Orders.Count == 0 ? Visibility.Collapsed : Visibility.Visible; }
            set { }
        }

        public string OrdersCountStr
        {
            get { return Orders.Count.ToString(); }
            set { }
        }

        public string OrdersWeightStr
        {
            // Weight uses the default ToString while the volumes use one decimal, so 12.345 shows
            // as "12.345" for weight but "12.3" for a volume.
            get { return OrdersWeight.ToString(); }
            set { }
        }

        public string OrdersVolume1Str
        {
            get { return string.Format("{0:F1}", OrdersVolume1); }
        }

        public string OrdersVolume2Str
        {
            get { return string.Format("{0:F1}", OrdersVolume2); }
        }

        public List<GroupByCustomer> OrdersByCustomer
        {
            get { return ordersByCustomer; }
            set { ordersByCustomer = value; }
        }





        public void Update()
        {
            OrdersWeight = 0;
            OrdersVolume1 = 0;
            OrdersVolume2 = 0;
            // Orders fall into one group only when their Customer keys are equal under
            // CustomerRef's equality and hash. A null Customer makes TryGetValue throw.
            Dictionary<CustomerRef, GroupByCustomer> hash = new Dictionary<CustomerRef, GroupByCustomer>();
            GroupByCustomer g;
            foreach (DeliveryOrderExRef order in Orders)
            {
                OrdersWeight += order.Weight;
                OrdersVolume1 += order.Volume1;
                OrdersVolume2 += order.Volume2;
                g = null;
                // The first order of a customer creates its group, and later orders join it.
                if (!hash.TryGetValue(order.Customer, out g))
                {
                    g = new GroupByCustomer()
                    {
                        Customer = order.Customer
                    };
                    hash.Add(order.Customer, g);
                }
                g.Orders.Add(order);
            }
            // Each group then sums its own orders.
            foreach (var v in hash.Values)
            {
                g = v;
                g.Update();
            }
            // A new list replaces the old one. Group order follows the dictionary's enumeration,
            // which may differ from the order of Orders.
            ordersByCustomer = new List<GroupByCustomer>(hash.Values.Count);
            ordersByCustomer.AddRange(hash.Values);
            // These names match the properties OrdersCountStr, OrdersWeightStr,
            // OrdersVolume1Str, OrdersVolume2Str and OrdersVisibility.
            NotifyPropertyChanged("OrdersCountStr");
            NotifyPropertyChanged("OrdersWeightStr");
            NotifyPropertyChanged("OrdersVolume1Str");
            NotifyPropertyChanged("OrdersVolume2Str");
            NotifyPropertyChanged("OrdersVisibility");
            // OrdersByCustomer is notified as well, so bound views take up the new groups list.
            NotifyPropertyChanged("OrdersByCustomer");

        }




        /// <summary>
        /// The orders of one customer with their own totals. The totals are private, shown only as
        /// strings, and valid only after Update.
        /// </summary>
        public class GroupByCustomer
        {
            CustomerRef _Customer;
            public CustomerRef Customer
            {
                get { return _Customer; }
                set { _Customer = value; }
            }

            public string OrdersWeightStr
            {
                get { return OrdersWeight.ToString(); }
                set { }
            }

            public string OrdersVolumeStr
            {
                // Formats only Volume1, with one decimal.
                get { return string.Format("{0:F1}", OrdersVolume1); }
                set { }
            }

            public void Update()
            {
                OrdersWeight = 0;
                OrdersVolume1 = 0;
                OrdersVolume2 = 0;
                foreach (DeliveryOrderExRef order in Orders)
                {
                    OrdersWeight += order.Weight;
                    OrdersVolume1 += order.Volume1;
                    OrdersVolume2 += order.Volume2;
                }
            }

            public List<DeliveryOrderExRef> Orders = new List<DeliveryOrderExRef>();
            double OrdersWeight = 0;
            double OrdersVolume1 = 0;
            double OrdersVolume2 = 0;
        }
    }
}
