/*
 * Wraps one sample project for the application menu. It holds the sample's id, title, description
 * and image location, and builds the run and open tooltips from the title. Its two commands pass
 * the id to the shell services, which run or open the sample and deploy it first if needed. IsLast
 * is the only state that changes after construction, and the owning list sets it.
 */
using System;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class SampleViewModel
    {
        readonly Uri _imageSource;
        readonly string _description;
        readonly string _title;
        readonly string _id;
        readonly IShellServices _services;

        bool _isLast = false;

        public SampleViewModel(IShellServices services, string id, string title, string description, string imageSource)
        {
            _services = services;
            _id = id;
            // The image name is appended to a relative component path inside the Shell assembly's
            // Resources folder, so "sample2.png" becomes ".../Resources/sample2.png".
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
            get
            {
                return "Run " + _title;
            }
        }
        public string OpenTooltip
        {
            get
            {
                return "Open " + _title;
            }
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
        /// No change notification is raised here, so the value must be set before the item is bound
        /// for the view to see it.
        /// </summary>
        public bool IsLast
        {
            get { return _isLast; }
            set { _isLast = value; }
        }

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
