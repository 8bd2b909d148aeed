/*
 * Code-behind for the panel that lists the sample projects and offers a button to open the samples
 * folder. The panel shows nothing until Prepare is called with the shell services. Prepare builds
 * the sample view models, adds extra samples under the full feature set, flags the final entry and
 * binds the collection to the Samples list. The constructor only sets the folder button's tooltip
 * text to suit the platform.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Extensions;
using System.Windows.Resources;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model;
using System.Collections.ObjectModel;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class SamplesPanel : UserControl
    {
        #region Members

        IShellServices _services;

        #endregion // Members

        #region Constructor

        public SamplesPanel()
        {
            InitializeComponent();

            // On Mac the tooltip uses the Finder wording, and on other platforms the open-folder
            // wording.
            SamplesFolderTooltip.Content = EnvironmentHelper.IsMac ? SR.ShowInFinder : SR.OpenFolder;
        }

        #endregion // Constructor

        #region Internal

        internal void Prepare(IShellServices services)
        {
            _services = services;

            // These three samples are listed in every edition, and each one's id is what the run
            // and open commands pass to the services.
            Collection<SampleViewModel> items = new Collection<SampleViewModel> 
                { 
                    new SampleViewModel(_services, "FindFlix", "FindFlix", "A movie finder app that shows how you can use Indigo Studio to prototype mobile phone app experiences. ", "sample2.png"),
                    new SampleViewModel(_services, "Rove", "Rove", "Inspired by the best of the travel reservation apps, Rove illustrates how you can prototype smooth tablet experiences using Indigo Studio.", "sample1.png"),
                    new SampleViewModel(_services, "RecipeLater", "RecipeLater", "See how to snatch and save recipes to make later using this sample designed with Windows 8 in mind.", "sample3.png"),
                };

            // With the full feature set the list grows from three to five entries, so the item
            // flagged as last changes with the edition.
            if (Features.IsFull())
            {
                items.Add(new SampleViewModel(_services, "MyMoney", "MyMoney", "Sample that shows designing for mobile with the iOS platform pack.",  "sample4.png"));
                items.Add(new SampleViewModel(_services, "BlogPage", "Blog Page (Responsive)", "This sample makes use of responsive views to customize a blog page layout for Phone, Tablet and Desktop.",  "sample5.png"));
            }

            // mark last for hiding bottom border
            items[items.Count - 1].IsLast = true;

            // Each call builds fresh view models and replaces the previous list outright.
            Samples.ItemsSource = items;
        }

        #endregion // Internal

        #region Event Handlers

        void OnSamplesFolderClick(object sender, RoutedEventArgs e)
        {
            // Opens the configured samples directory in the platform's file browser.
            NativeExtensions.OpenFolder(AppConfig.SamplesPath);
        }

        #endregion // Event Handlers
    }
}
