/*
 * Code-behind for the screenpart library toolbox control, which switches its visual state
 * according to WhenEmpty. Update runs at construction and whenever WhenEmpty changes. On Loaded,
 * if the DataContext is a ScreenpartLibrariesViewModel, IsExpanded is raised again so bindings
 * re-read it once the control is in the visual tree.
 */
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
    /// <summary>
    /// The unified screenpart library toolbox
    /// </summary>
    public partial class ScreenpartLibraries : UserControl {
        /// <summary>
        /// Controls which groups of libraries are shown, depending on whether there are any screenparts in the project.
        /// </summary>
        public static readonly DependencyProperty WhenEmptyProperty = DependencyProperty.Register("WhenEmpty", typeof(bool),
            typeof(ScreenpartLibraries), new PropertyMetadata(false, OnChange));

        public ScreenpartLibraries() {
            InitializeComponent();
            Update();
            Loaded += ScreenpartLibrariesLoaded;
        }

        public bool WhenEmpty
        {
            get { return (bool)GetValue(WhenEmptyProperty); }
            set { SetValue(WhenEmptyProperty, value); }
        }

        private static void OnChange(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((ScreenpartLibraries)d).Update();
        }

        void ScreenpartLibrariesLoaded(object sender, RoutedEventArgs e) {
            var m = DataContext as ScreenpartLibrariesViewModel;
            if (m != null) {
                m.RaisePropertyChanged("IsExpanded");
            }
        }
        private void Update() {
            // Goes to the state without transitions. The state names must match those declared in
            // the control's XAML exactly as written here.
            VisualStateManager.GoToState(this, WhenEmpty ? "NoScreenpartsInProject" : "HasScrenparts", false);
        }


    }
}
