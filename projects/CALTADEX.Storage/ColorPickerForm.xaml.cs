/*
 * Page that lets the user pick a color while previewing it on a sample map track. The caller sets
 * SelectedColor as a hex string before showing the page and reads it back afterwards. On load that
 * value seeds the picker, and blue is used when it is empty or cannot be parsed. Each change in
 * the picker recolors the sample track at once. The button stores the pick as hex and passes the
 * page to AcceptPage.Do.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CALTADEX.Maps;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class ColorPickerForm : Page
    {
        /// <summary>
        /// Kept as a field so the color handler recolors the same track object that is already on
        /// the map.
        /// </summary>
        MapTrack SampleMapTrack = new MapTrack();

        public string SelectedColor;

        public ColorPickerForm()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler((Object Sender, RoutedEventArgs Args) =>
            {
                try
                {
                    Color PreviousColor = ColorHelper.FromHexString(SelectedColor);

                    if (ColorHelper.IsEmpty(PreviousColor))
                    {
                        ColorPicker.SelectedColor = Colors.Blue;
                    }
                    else
                    {
                        ColorPicker.SelectedColor = PreviousColor;
                    }
                }
                catch
                {
                    ColorPicker.SelectedColor = Colors.Blue;
                }
                // The frame is built from the same two points as the sample track, so the zoom
                // fits the line.
                var F = new GeoFrame();
                F.AdjustByCoordinates(59.9018, 30.4506);
                F.AdjustByCoordinates(59.9289, 30.4967);
                Map.SetOptimalZoomByFrame(F);

                Track SampleTrack = new Track();
                SampleTrack.Points.Add(new TrackPoint() { Lat = 59.9018, Lon = 30.4506 });
                SampleTrack.Points.Add(new TrackPoint() { Lat = 59.9289, Lon = 30.4967 });
                SampleMapTrack.Track = SampleTrack;
                SampleMapTrack.ShowArrows = true;
                Map.AddObject(SampleMapTrack);
            });
        }
        /// <summary>
        /// Overridden with an empty body, so the base page does nothing on navigation.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // do nothing
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SelectedColor = ColorHelper.ToHexString(ColorPicker.SelectedColor);
            AcceptPage.Do(this);
        }

        #region ColorPicker_SelectedColorChanged

        private void ColorPicker_SelectedColorChanging(object sender, SelectedColorEventArgs e)
        {
            SampleMapTrack.FillColor = e.SelectedColor;
            // UpdateObject hands the changed track back to the map, so the new color shows while
            // the user is still choosing.
            Map.UpdateObject(SampleMapTrack);
        }

        #endregion
    }
}
