/*
 * Hosts the element info tooltip and re-runs layout whenever its view model reports a property
 * change, so the tooltip fits new content.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// interaction logic for elementinfotooltip.xaml
    /// </summary>
    public partial class ElementInfoTooltip : UserControl
    {
        public ElementInfoTooltip()
        {
            this.InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(this.ElementInfoTooltip_Loaded);
        }     

        /// <summary>
        /// The view model is read once, at Loaded, and the handler is attached only when the
        /// DataContext is an ElementInfoTooltipViewModel.
        /// </summary>
        private void ElementInfoTooltip_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var viewModel = this.DataContext as ElementInfoTooltipViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.ViewModel_PropertyChanged);
            }           
        }

        /// <summary>
        /// Any property change, whatever its name, triggers the layout pass.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateLayout();
        }
    }
}
