/*
 * Plugs the developer tools into the host. It registers the tool services and the Tools view, then
 * places that view in the shared bottom panel. When that panel sits in a Grid, it adds a resizing
 * splitter to the same row. Finally it registers this module's data templates with the resource
 * registry.
 */
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.DevTools
{
    public class Module : Infragistics.Prototypes.Services.IModule
    {
        #region Static

        /// <summary>
        /// RegisterModule forwards to this single shared instance, so callers need no instance of
        /// their own.
        /// </summary>
        private static readonly Module _Instance = new Module();

        public static void RegisterModule(Infragistics.Models.Data.Adapters.DependenciesFactory factory)
        {
            _Instance.Register(factory);
        }
        #endregion // Static

        public void Register(Infragistics.Models.Data.Adapters.DependenciesFactory factory)
        {
            factory.Register<DevServices>(); 
            var toolsView = factory.Register<Tools>();

            var bottomPanel = factory.Get<IExtensionPanels>().BottomPanel;
            // The panel must already be in the tree here, because its Parent decides whether a
            // splitter is added below.
            bottomPanel.Children.Add(toolsView);

            // Since the container has been switched to Grid in the IStickyExtensionContainer system, the bottom panel is now in a grid with a splitter...
            var bottomParent = bottomPanel.Parent as System.Windows.Controls.Grid;
            if (bottomParent != null)
            {
                // The splitter shares the bottom panel's row and aligns to its top. Because it is
                // added after the panel, it is drawn over the panel's top edge.
                var splitter = new System.Windows.Controls.GridSplitter();

                System.Windows.Controls.Grid.SetRow(splitter, System.Windows.Controls.Grid.GetRow(bottomPanel));

                // Yields null if the application resource is missing or is not a Style.
                splitter.Style = System.Windows.Application.Current.Resources["GridSplitterStyle"] as System.Windows.Style;
                splitter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                splitter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                splitter.ShowsPreview = true;

                bottomParent.Children.Add(splitter);

                // Sets the panel's row height to the splitter's Height.
                bottomParent.RowDefinitions[System.Windows.Controls.Grid.GetRow(bottomPanel)].Height = new System.Windows.GridLength(splitter.Height);

            }

            var registry = factory.Get<ResourceRegistry>();
            registry.Register(this, "DataTemplates.xaml");
        }
    }
}
