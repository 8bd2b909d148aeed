/*
 * Settings page whose save action and save button both call Settings.Save and then close the page
 * on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.GUI;
using CALTADEX.Data;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public partial class SettingsForm : Page
    {
        public SettingsForm()
        {
            InitializeComponent();

            SavePage.Set(this, () =>
            {
                // The page closes even when Ex is not null; the page itself is passed as ExPanel.
                Settings.Save((Ex) =>
                    {
                        // Closing goes through the Dispatcher because the callback may arrive off
                        // the UI thread.
                        Dispatcher.BeginInvoke(() =>
                        {
                            Desktop.Close(this);
                        });
                    },
                    this);
            });
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        { }

        private void SaveSettingsButton_Click(Object sender, EventArgs e)
        {
            // Does the same as the save action registered in the constructor.
            Settings.Save((Ex) =>
            {
                Dispatcher.BeginInvoke(() =>
                {
                    Desktop.Close(this);
                });
            },
            this);
        }
    }
}
