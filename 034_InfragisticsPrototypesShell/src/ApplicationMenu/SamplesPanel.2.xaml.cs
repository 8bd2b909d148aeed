/*
 * Builds the list of sample projects shown in the application menu and binds it to the Samples
 * items control. Prepare receives the shell services and creates one SampleViewModel per sample.
 * It appends a further sample when Features.IsFull() returns true, then marks the final entry with
 * IsLast. Each view model turns its Run and Open commands into calls on those shared services,
 * passing its own id, so the services object given to Prepare is the one every sample later uses.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class SamplesPanel : UserControl
    {
        private IShellServices _services;

        public SamplesPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the list shows anything, since the constructor leaves ItemsSource unset;
        /// each call builds a fresh collection and replaces the one bound before.
        /// </summary>
        internal void Prepare(IShellServices services)
        {
            _services = services;

            Collection<SampleViewModel> samples = new Collection<SampleViewModel>
            {
                new SampleViewModel(_services, id: "FindFlix", title: "FindFlix",
                                        description: "A movie finder app that shows how you can use Indigo Studio to prototype mobile phone app experiences. ",
                                        imageSource: "sample2.png"),
                new SampleViewModel(_services, id: "Rove", title: "Rove", description:"Inspired by the best of the travel reservation apps, Rove illustrates how you can prototype smooth tablet experiences using Indigo Studio.", imageSource: "sample1.png"),
                new SampleViewModel(_services, id: "RecipeLater",title:"RecipeLater", description: "See how to snatch and save recipes to make later using this sample designed with Windows 8 in mind.", imageSource:"sample3.png")
            };
            if (Features.IsFull())
            {
                samples.Add(new SampleViewModel(_services, id: "MyMoney", title: "MyMoney", description: "Sample that shows designing for mobile with the iOS platform pack.",
                                    imageSource: "sample4.png"));
            }


            // The initializer always adds three entries, so Count - 1 is at least 2 and never out
            // of range; the flag lands on the fourth sample only when that sample was added.
            samples[samples.Count - 1].IsLast = true;
            Samples.ItemsSource = samples;
        }
    }

    public class SampleViewModel 
    {
        private readonly Uri _imageSource;
        private readonly string _description;
        private readonly string _title;
        private readonly string _id;
        private readonly IShellServices _services;
        private bool _isLast;

        public SampleViewModel(IShellServices services, string id, string title, string description, string imageSource)
        {
            _services = services;
            _id = id;
            // Turns a bare file name into a component resource path, for example "sample2.png"
            // becomes "/Infragistics.Prototypes.Shell;component/Resources/sample2.png".
            _imageSource = new Uri("/Infragistics.Prototypes.Shell;component/Resources/" + imageSource, UriKind.Relative);
            _description = description;
            _title = title;

            RunCommand = new DelegateCommand(OnRun);
            OpenCommand = new DelegateCommand(OnOpen);
        }

        public DelegateCommand RunCommand { get; private set; }
        public DelegateCommand OpenCommand { get; private set; }

        public string RunTooltip
        {
            get { return "Run " + _title; }
        }

        public string OpenTooltip
        {
            get { return "Open " + _title; }
        }

        public Uri ImageSource
        {
            get { return _imageSource; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Title
        {
            get { return _title; }
        }

        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Plain settable flag with no change notification, so it has to be set before the item is
        /// bound, which is why Prepare sets it before assigning ItemsSource.
        /// </summary>
        public bool IsLast
        {
            get { return _isLast; }
            set { _isLast = value; }
        }

        /// <summary>
        /// Both command handlers pass only the id and leave running, opening and any deployment to
        /// the shell services.
        /// </summary>
        void OnRun()
        {
            _services.RunExampleAndDeployIfNeeded(_id);
        }

        void OnOpen()
        {
            _services.OpenExampleAndDeployIfNeeded(_id);
        }
    }
}
