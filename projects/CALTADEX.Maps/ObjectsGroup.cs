/*
 * Combines several grouping map objects into one cluster marker whose figures are the sums and
 * shared values of its members. AddSubObject flattens nested groups so that GroupMembers holds
 * only leaf objects, while keeping running totals and sorting the leaves into buckets by their
 * Presenter. GetPresentation turns those buckets and totals into a circle with a row of
 * presenter-made icons above a weight and volume line, and Size measures one such visual and keeps
 * it. The other properties read the leaf members: selection is shared by all of them, and times,
 * customers and addresses show either a merged value or a blank.
 */
namespace CALTADEX.Maps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using CALTADEX.Maps;
    using CALTADEX.Data;
    using System.Windows.Input;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;
    using System.Windows.Media;

    public class ObjectsGroup : IGroupingMapObject
    {
        private const double Padding = 4;
        public double Radius;

        public double Width;
        public double Height;
        /// <summary>
        /// GroupMembers holds only leaf objects, while GroupContent records every object passed to
        /// AddSubObject. Adding a group with members a and b stores the group, a and b in
        /// GroupContent, but only a and b in GroupMembers.
        /// </summary>
        public List<IGroupingMapObject> GroupMembers = new List<IGroupingMapObject>();
        public List<IGroupingMapObject> GroupContent = new List<IGroupingMapObject>();

        private GeoPoint _Coordinates;

        public ObjectsGroup()
        {
            this._Coordinates = new GeoPoint();
            this.Width = 64;
            this.Height = 64;
        }

        /// <summary>
        /// Leaf members sorted into buckets by the presenter that draws them; GetPresentation asks
        /// each presenter for one element for its whole bucket.
        /// </summary>
        private Dictionary<GroupingPresenter, Grouping> InnerGrouping = new Dictionary<GroupingPresenter, Grouping>();
        private double TotalWeight = 0;
        private double TotalVolume1 = 0;
        private double TotalVolume2 = 0;

        public void CalcTotals()
        {
            // Rebuilds the three totals from zero over GroupMembers. When member figures are
            // unchanged, this gives the same sums that AddSubObject keeps as running totals.
            this.TotalWeight = 0;
            this.TotalVolume1 = 0;
            this.TotalVolume2 = 0;
            foreach (IGroupingMapObject Obj in GroupMembers)
            {
                this.TotalWeight += Obj.Weight;
                this.TotalVolume1 += Obj.Volume1;
                this.TotalVolume2 += Obj.Volume2;
            }
        }

        public void AddSubObject(IGroupingMapObject Sub)
        {
            this.GroupContent.Add(Sub);
                
            //Обработка подгрупп
            if (Sub is ObjectsGroup)
            {
                // Nested groups are expanded recursively instead of being stored as members. This
                // also keeps a group's null Presenter out of InnerGrouping, since a Dictionary
                // rejects null keys.
                foreach (IGroupingMapObject SubGroup in (Sub as ObjectsGroup).GroupMembers)
                {
                    this.AddSubObject(SubGroup);
                }
            }
            else
            {
                // A leaf object goes into the members, the totals and its presenter's bucket.
                // Adding the same object twice counts it twice.
                GroupMembers.Add(Sub);

                this.TotalWeight += Sub.Weight;
                this.TotalVolume1 += Sub.Volume1;
                this.TotalVolume2 += Sub.Volume2;

                Grouping G = null;
                if (!this.InnerGrouping.TryGetValue(Sub.Presenter, out G))
                {
                    G = new Grouping();
                    this.InnerGrouping.Add(Sub.Presenter, G);
                }
                G.Members.Add(Sub);
            }
        }

        #region IMapObject Members

        public GeoPoint Coordinates
        {
            get { return _Coordinates; }
        }

        private FrameworkElement VisualBuffer;

        private bool HaveDetalization;

        public System.Windows.Size Size
        {
            get
            {
                // The visual is built once from GetPresentation(null) and measured with no size
                // limit. Later reads return the same desired size, so members added after the
                // first read do not change it.
                if (this.VisualBuffer == null)
                {
                    VisualBuffer = GetPresentation(null);
                    VisualBuffer.Measure(new Size(double.MaxValue, double.MaxValue));
                }
                return VisualBuffer.DesiredSize;
            }
        }
        /// <summary>
        /// Half of the measured size, truncated to whole pixels; for example, 53 by 41 gives (26,
        /// 20).
        /// </summary>
        public System.Windows.Point Center { get { return new Point((int)(this.Size.Width / 2), (int)(this.Size.Height / 2)); } }

        public FrameworkElement GetPresentation(MapControl Map)
        {
            Grid RG = new Grid();
            
            //Фон-круг
            if (this.Radius > 0)
            {
                // The background diameter is twice D, where D is the ceiling of Radius plus 10,
                // with a floor of 10. Radius 3.2 gives D = 10 and a 20-pixel circle, while Radius
                // 15.3 gives 16+10 = 26 and a 52-pixel circle. A zero or negative Radius uses the
                // same 20 pixels as the smallest case.
                double D = Math.Ceiling(this.Radius);
                if (D <= 10)
                    D = 10;
                else
                    D = (D + 10);
                Ellipse Circle = new Ellipse() { Stroke = new SolidColorBrush(Color.FromArgb(128, 0, 0, 255)), Fill = new SolidColorBrush(Color.FromArgb(128, 255, 255, 240)), Width = D * 2, Height = D * 2, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
                RG.Children.Add(Circle);
            }
            else
            {
                Ellipse Circle = new Ellipse() { Stroke = new SolidColorBrush(Color.FromArgb(128, 0, 0, 255)), Fill = new SolidColorBrush(Color.FromArgb(128, 255, 255, 240)), Width = 20, Height = 20, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center }; ;
                RG.Children.Add(Circle);
            }
            

            // Two auto-sized columns and two auto-sized rows: presenter icons across the top row,
            // and weight and first volume side by side below.
            Grid Table = new Grid() { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            //Добавим колонки не чтобы их через конструктор, тупо нет под silverlight.
            Table.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            Table.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            Table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            Table.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            StackPanel UpperRowPanel = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(Padding, Padding, Padding, 0) };
            Grid.SetColumn(UpperRowPanel, 0);
            Grid.SetColumnSpan(UpperRowPanel, 2);
            Grid.SetRow(UpperRowPanel, 0);
            // The flag means at least one element has already been placed, so every element after
            // the first gets a left gap of Padding. The order follows the dictionary's
            // enumeration.
            Boolean FirstGrouping = false;
            foreach (KeyValuePair<GroupingPresenter, Grouping> KeyVal in this.InnerGrouping)
            {
                FrameworkElement CStat = KeyVal.Key.CreateGroup(KeyVal.Value.Members);
                if (FirstGrouping)
                {
                    CStat.Margin = new Thickness(Padding, 0, 0, 0);
                }
                else FirstGrouping = true;
                UpperRowPanel.Children.Add(CStat);
            }
            Table.Children.Add(UpperRowPanel);

            // Weight uses default number formatting, while the volume block uses N1 with one
            // decimal. The brushes come from application resources and are null when a resource is
            // not a Brush.
            TextBlock BlockWeight = new TextBlock() { Text = TotalWeight.ToString(), Margin = new Thickness(Padding, 0, Padding, 0), Foreground = Application.Current.Resources["WeightBrush"] as Brush, FontWeight = FontWeights.Bold, FontSize = 13, HorizontalAlignment = HorizontalAlignment.Left };
            Grid.SetColumn(BlockWeight, 0);
            Grid.SetRow(BlockWeight, 1);
            Table.Children.Add(BlockWeight);

            TextBlock BlockVolume = new TextBlock() { Text = TotalVolume1.ToString("N1"), Margin = new Thickness(Padding, 0, Padding, 0), Foreground = Application.Current.Resources["VolumeBrush"] as Brush, FontWeight = FontWeights.Bold, FontSize = 13, HorizontalAlignment = HorizontalAlignment.Left };
            Grid.SetColumn(BlockVolume, 1);
            Grid.SetRow(BlockVolume, 1);
            Table.Children.Add(BlockVolume);
            RG.Children.Add(Table);
            
            return RG;
        }
        
        private void Group_MouseRightButtonUp(Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (GroupMembers.Count <= 5)
            {
                foreach (IGroupingMapObject IGMO in GroupMembers)
                {
                }
            }
        }

        /// <summary>
        /// A group has no presenter of its own. AddSubObject never reads this value for a group,
        /// because groups are expanded before their members are sorted into buckets.
        /// </summary>
        public GroupingPresenter Presenter { get { return null; } }

        public FrameworkElement GetDetalizationPresentation(MapControl Map)
        {
            StackPanel SPan = new StackPanel() { Orientation = Orientation.Vertical };

            return SPan;
        }

        public bool Selected
        {
            // True when any leaf member is selected, and false when none is or the group is empty.
            get
            {
                foreach (IGroupingMapObject IGMO in GroupMembers)
                {
                    if (IGMO.Selected) return true;
                }
                return false;
            }
            set
            {
                // Setting the value applies it to every leaf member.
                foreach (IGroupingMapObject IGMO in GroupMembers)
                {
                    IGMO.Selected = value;
                }
            }
        }

        public void OpenEditForm(FrameworkElement Place)
        {
        }

        #endregion

        public double Weight { get { return this.TotalWeight; } }
        public double Volume1 { get { return this.TotalVolume1; } }
        public double Volume2 { get { return this.TotalVolume2; } }
        public DateTime StartTime
        {
            get
            {
                // Returns the start time shared by all members, or DateTime.MinValue when any
                // member differs; WindowStr treats MinValue as a mixed value. At least one member
                // is needed, because GroupMembers[0] throws on an empty list.
                DateTime ST = this.GroupMembers[0].StartTime;
                foreach (IGroupingMapObject IGMO in this.GroupMembers)
                {
                    if (IGMO.StartTime != ST)
                    {
                        ST = DateTime.MinValue;
                        break;
                    }
                }
                return ST;
            }
        }
        public DateTime EndTime
        {
            get
            {
                // Follows the same rule as StartTime, for the end of the window.
                DateTime ET = GroupMembers[0].EndTime;
                foreach (IGroupingMapObject IGMO in this.GroupMembers)
                {
                    if (IGMO.EndTime != ET)
                    {
                        ET = DateTime.MinValue;
                        break;
                    }
                }
                return ET;
            }
        }

        public string Customers 
        { 
            get 
            {
                // A single member's value is returned as it is, and more than five members give an
                // empty string. Otherwise the distinct values are listed in first-seen order, one
                // per line; for example, A, B, A gives A, a line break, then B. An empty group
                // also takes the listing branch and returns an empty string.
                if (this.GroupMembers.Count == 1)
                {
                    return this.GroupMembers[0].Customers;
                }
                else
                {
                    if (this.GroupMembers.Count > 5) return "";
                    List<String> cs = new List<string>(this.GroupMembers.Count);
                    String Temp;
                    foreach (IGroupingMapObject IGMO in this.GroupMembers)
                    {
                        Temp = IGMO.Customers;
                        if (!cs.Contains(Temp))
                        {
                            cs.Add(Temp);
                        }
                    }
                    StringBuilder SB = new StringBuilder();
                    int Counter = cs.Count;
                    foreach (String C in cs)
                    {
                        Temp = C;
                        // Counter reaches zero on the last distinct value, which is appended
                        // without a trailing line break.
                        if (--Counter == 0)
                        {
                            SB.Append(Temp);
                        }
                        else
                        {
                            SB.AppendLine(Temp);
                        }
                    }
                    return SB.ToString();
                }
            } 
            // Assignments are ignored; the value is always derived from the members.
            set { }
        }
        public string Address 
        { 
            get 
            {
                // Merged the same way as Customers: a single member's address, a blank above five
                // members, or else the distinct addresses one per line.
                if (this.GroupMembers.Count == 1)
                {
                    return this.GroupMembers[0].Address;
                }
                else
                {
                    if (this.GroupMembers.Count > 5) return "";
                    List<String> cs = new List<string>(this.GroupMembers.Count);
                    String Temp;
                    foreach (IGroupingMapObject IGMO in this.GroupMembers)
                    {
                        Temp = IGMO.Address;
                        if (!cs.Contains(Temp))
                        {
                            cs.Add(Temp);
                        }
                    }
                    StringBuilder SB = new StringBuilder();
                    int Counter = cs.Count;
                    foreach (String C in cs)
                    {
                        Temp = C;
                        if (--Counter == 0)
                        {
                            SB.Append(Temp);
                        }
                        else
                        {
                            SB.AppendLine(Temp);
                        }
                    }
                    return SB.ToString();
                }
            } 
            set { }
        }
        public string DownWeightStr { get { return this.Weight.ToString(); } set { } }
        /// <summary>
        /// Fixed one-decimal format; 12.36 becomes 12.4, using the current culture's decimal
        /// separator.
        /// </summary>
        public string DownVolume1Str { get { return string.Format("{0:F1}", this.Volume1); } }
        public string DownVolume2Str { get { return string.Format("{0:F1}", this.Volume2); } }
        /// <summary>
        /// Empty when members disagree on either time; otherwise a range such as 09:00-17:30 built
        /// from the shared start and end.
        /// </summary>
        public string WindowStr { get { if (this.StartTime == DateTime.MinValue || this.EndTime == DateTime.MinValue) return ""; else return this.StartTime.ToString("HH:mm") + "-" + this.EndTime.ToString("HH:mm"); } set { } }

        /// <summary>
        /// Bucket of leaf members that share one presenter.
        /// </summary>
        private class Grouping
        {
            public List<IGroupingMapObject> Members = new List<IGroupingMapObject>();
            
        }
    }
}
