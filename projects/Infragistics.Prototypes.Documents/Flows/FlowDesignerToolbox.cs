/*
 * Connects a toolbox user control to a flow design surface and sets up its two screen-state
 * toolboxes with that surface's services. Initialize and the Loaded handlers can run in either
 * order. Initialize stores the services, container, overlay and flow, and sets up the screens
 * toolbox if that toolbox has already loaded. Each Loaded handler keeps only its first sender and
 * ignores later loads. The scenes toolbox differs from the screens toolbox only in passing true as
 * the last Initialize argument. Initialize also copies the opened flag from the user profile into
 * DocumentToolbox and registers a callback that writes changes back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows
{
    public interface IFlowDesignerToolbox
    {
        FlowDesignerServices Services { get; }
    }

    public partial class FlowDesignerToolbox : UserControl, IFlowDesignerToolbox
    {
        private Flow _flow;
        private TabControl _tabControl;
        private FlowDesignerServices _services;
        private Grid _surfaceContainer;
        private Canvas _surfaceOverlay;

        private Toolbars.ScreenStatesToolbox _screenStatesToolbox;
        private Toolbars.ScreenStatesToolbox _scenesToolbox;

        private TabItem _scenesTab;
        private TabItem _screensTab;

        public FlowDesignerToolbox()
        {
            InitializeComponent();

            Unloaded += OnUnloaded;
        }

        public FlowDesignerServices Services
        {
            get { return _services; }
        }

        public Toolbars.ScreenStatesToolbox ScreenStatesToolbox
        {
            get { return _screenStatesToolbox; }
        }

        public Toolbars.ScreenStatesToolbox ScenesToolbox
        {
            get { return _scenesToolbox; }
        }

        public TabItem ScenesTab
        {
            get { return _scenesTab; }
        }

        public void Initialize(FlowDesignSurface surface, Grid surfaceContainer, Canvas surfaceOverlay, Flow flow)
        {
            _services = surface.Services;
            _surfaceContainer = surfaceContainer;
            _surfaceOverlay = surfaceOverlay;
            _flow = flow;

            // If the screens toolbox loaded first, its handler ran Initialize while these fields
            // were still null, so it is initialized again here with the real values.
            if (_screenStatesToolbox != null)
            {
                _screenStatesToolbox.Initialize(_services, _surfaceContainer, _surfaceOverlay, _flow, false);
            }

            DocumentToolbox.UpdateToolboxOpened(surface.Services.EnvironmentServices.UserRoot.Profile.FlowDesignerToolboxOpened);
            // The callback stores each toggle in the profile, so the next Initialize reads back
            // the state the user last chose.
            DocumentToolbox.SetToolboxOpen = (bool toolboxOpened) =>
            {
                surface.Services.EnvironmentServices.UserRoot.Profile.FlowDesignerToolboxOpened = toolboxOpened;
            };
        }

        private void OnUnloaded(object sender, EventArgs e)
        {
        }

        private void TabControlLoaded(object sender, RoutedEventArgs e)
        {
            if (_tabControl == null)
            {
                _tabControl = (TabControl)sender;
            }
        }

        private void StatesToolboxLoaded(object sender, System.EventArgs e)
        {
            // Only the first Loaded event is acted on, so a later reload does not initialize the
            // toolbox a second time.
            if (_screenStatesToolbox == null)
            {
                _screenStatesToolbox = (Toolbars.ScreenStatesToolbox)sender;
                _screenStatesToolbox.Initialize(_services, _surfaceContainer, _surfaceOverlay, _flow, false);
            }
        }

        private void ScreensTabItemLoaded(object sender, RoutedEventArgs e)
        {
            if (_screensTab == null)
            {
                _screensTab = (TabItem)sender;
            }
        }

        private void ScenesTabItemLoaded(object sender, RoutedEventArgs e)
        {
            if (_scenesTab == null)
            {
                _scenesTab = (TabItem)sender;
            }
        }

        private void ScenesToolboxLoaded(object sender, RoutedEventArgs e)
        {
            if (_scenesToolbox == null)
            {
                _scenesToolbox = (Toolbars.ScreenStatesToolbox)sender;
                // Passes true where the screens toolbox passes false. The stored fields are used
                // as they are at load time.
                _scenesToolbox.Initialize(_services, _surfaceContainer, _surfaceOverlay, _flow, true);
            }
        }


    }
}
