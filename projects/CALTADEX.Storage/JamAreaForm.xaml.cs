/*
 * Edits one jam area, taken from DataContext, as an editable map polygon and a 24-hour grid of
 * speed choices. On Loaded the page rebinds its DataContext, builds the speed list and the hour
 * combos, copies the area's points into the polygon and registers save and accept actions. Combo
 * changes write straight into Ref.Profile, but polygon edits reach Ref.Area.Points only when the
 * save action runs. The accept action sends a DumpJamAreas request and reacts only to a failure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Infragistics.Controls.Editors;
using CALTADEX.GUI;
using CALTADEX.Data;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public partial class JamAreaForm : Page
    {
        /// <summary>
        /// Casts DataContext, so a context of another type throws InvalidCastException.
        /// </summary>
        public JamAreaRef Ref { get { return (JamAreaRef) (DataContext); } }

        public JamAreaForm()
        {
            InitializeComponent();

            // Building waits for Loaded because the panel and polygon both read Ref from
            // DataContext.
            Loaded += JamAreaForm_Loaded;
        }

        private MapPolygon MP = new MapPolygon();

        private List<JamSpeed> Speeds = new List<JamSpeed>();

        private void JamAreaForm_Loaded(Object sender, RoutedEventArgs e)
        {
            {
                // Setting DataContext to null and back to the same object makes the bindings
                // evaluate again.
                object Tmp = DataContext;
                DataContext = null;
                DataContext = Tmp;
            }
            // Speeds is filled here, before the combos bind to it and FindSpeed searches it.
            MakeJamsPanel();
            MP.IsEditable = true;
            foreach (GeoPoint LP3 in Ref.Area.Points)
            {
                MP.Points.Add(LP3);
            }
            Map.AddObject(MP);
            MP.Refresh();

            // The save action replaces the area's stored points with the polygon's current
            // vertices.
            SavePage.Set(this, () =>
            {
                Ref.Area.Points.Clear();
                {
                    IEnumerable<GeoPoint> Src = MP.Points;
                    foreach (GeoPoint LP4 in Src)
                    {
                        Ref.Area.Points.Add(LP4);
                    }
                }
            });


            AcceptPage.Set(this, () =>
            {
                DumpJamAreas Req = new DumpJamAreas() 
                {
                    APIKey = StorageCache.Current.APIKey
                };
                Req.Send((Resp, Ex) =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Only a failure is shown; a successful response is ignored.
                        if (Ex != null)
                        { Desktop.ShowException(this, Ex, () => { }); }
                    });
                });
            });
        }

        /// <summary>
        /// Linear search. A profile value of -1 matches the "--" entry, whose Speed stays at -1,
        /// while a value such as 35 finds nothing and returns null, leaving the combo with no
        /// selection.
        /// </summary>
        private JamSpeed FindSpeed(int Speed)
        {
            foreach (JamSpeed LP5 in Speeds)
            {
                if (LP5.Speed == Speed)
                    return LP5;
            }
            return null;
        }

        private void MakeJamsPanel()
        {
            Speeds.Clear();
            // The "--" entry marks an hour with no speed and writes -1 back into the profile.
            Speeds.Add(new JamSpeed() {Name = "--", Apply = (H) =>
                {
                    Ref.Profile[H] = -1;
                }});
            // Adds ten entries with speeds 0, 10, … 90, named "00" through "90".
            int LP1 = 0;
            while (LP1 < 100)
            {
                // Each iteration gets its own copy, so each Apply writes its own speed and not the
                // loop counter's final value.
                int SP = LP1;
                Speeds.Add(new JamSpeed() {Speed = LP1, Name = LP1.ToString("D2"), Apply = (H) =>
                    {
                        Ref.Profile[H] = SP;
                    }});
                LP1 += 10;
            }

            LP1 = 0;
            while (LP1 < 24)
            {
                // Hour is copied for the same reason, since the handler runs after the loop has
                // finished.
                int Hour = LP1;
                StackPanel LP2 = new StackPanel() {Margin = new Thickness(4, 4, 0, 0), Width = 50, Orientation = Orientation.Horizontal};
                TextBlock LP3 = new TextBlock() {Text = Hour.ToString("D2")};
                LP2.Children.Add(LP3);
                XamComboEditor Combo = new Infragistics.Controls.Editors.XamComboEditor() {Margin = new Thickness(0, 4, 0, 0), IsEditable = false, DisplayMemberPath = "Name", ItemsSource = Speeds, SelectedItem = FindSpeed(Ref.Profile[LP1])};
                // The handler is attached after SelectedItem is set, so the initial selection does
                // not write to the profile.
                Combo.SelectionChanged += (Sender, Args) =>
                    {
                        JamSpeed SP = (JamSpeed) (Combo.SelectedItem);
                        SP.Apply(Hour);
                    };
                LP2.Children.Add(Combo);
                JamsProfileGrid.Children.Add(LP2);
                // Hours 0–11 fill row 0 and hours 12–23 fill row 1; for example, hour 15 goes to
                // column 3 of row 1.
                if (Hour < 12)
                {
                    Grid.SetColumn(LP2, Hour);
                    Grid.SetRow(LP2, 0);
                }
                else
                {
                    Grid.SetColumn(LP2, Hour - 12);
                    Grid.SetRow(LP2, 1);
                }
                LP1++;
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        { }

        public class JamSpeed
        {
            public string Name { get; set; }

            /// <summary>
            /// Stays at -1 only for the "--" entry.
            /// </summary>
            public int Speed = -1;

            /// <summary>
            /// Stores this entry's value in Ref.Profile at the given hour.
            /// </summary>
            public Action<int> Apply;
        }
    }
}
