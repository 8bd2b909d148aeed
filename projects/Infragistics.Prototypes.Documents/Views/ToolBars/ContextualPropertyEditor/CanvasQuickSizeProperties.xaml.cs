/*
 * Code-behind for the canvas quick-size panel. It forwards edits from the custom size property
 * editor to the view model, and refreshes that editor when the canvas width or height of the
 * current view changes. It also hides the custom preset's size while the size drop-down is open,
 * and closes the size popup when it is dismissed. The content subscription is made on Loaded, so
 * it tracks the view that is current at that moment.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public partial class CanvasQuickSizeProperties : UserControl
    {

        #region Constructor

        public CanvasQuickSizeProperties()
        {
            InitializeComponent();
            Loaded += CanvasQuickSizePropertiesLoaded;
            this.CanvasSizePropertyEditor.PropertyChanged += CanvasSizePropertyChanged;
        }

        #endregion // Constructor

        #region Properities

        private CanvasQuickSizePropertiesViewModel ViewModel
        {
            // The DataContext must be a CanvasQuickSizePropertiesViewModel; each handler casts it
            // on every call.
            get { return (CanvasQuickSizePropertiesViewModel)this.DataContext; }
        }
        #endregion // Properities

        #region Methods

        #region Event Handlers

        private void CanvasQuickSizePropertiesLoaded(object sender, RoutedEventArgs e)
        {
            Load();
        }
       

        private void DismissCanvasSizePopup(object sender, DismissEventArgs e)
        {
            this.CanvasSizePopup.IsOpen = false;
        }

        private void DefaultSizesItemMouseLeftButtonDown(object sender, System.EventArgs args)
        {
            var comboBoxItem = (ComboBoxItem)sender;
            // Clicking the custom preset entry runs CloseSizeCombo, which opens the custom size
            // editor when the custom preset is the current selection.
            var selectedIsCustom = ViewModel.DefaultSizes.FirstOrDefault(v => v.Custom);

            if (comboBoxItem.DataContext == selectedIsCustom)
            {
                ViewModel.CloseSizeCombo.Execute();
            }
        }

        private void DefaultSizesDropDownOpened(object sender, System.EventArgs e)
        {
            // Single requires exactly one custom preset, and the view model's list has one. The
            // custom entry hides its size while the drop-down is open and shows it again once the
            // drop-down closes.
            var selected = ViewModel.DefaultSizes.Single(v => v.Custom);
            selected.DisplaySizeIfCustom = false;
        }

        private void DefaultSizesDropDownClosed(object sender, System.EventArgs e)
        {
            var selected = ViewModel.DefaultSizes.Single(v => v.Custom);
            selected.DisplaySizeIfCustom = true;
        }

        private void CanvasSizePropertyChanged(object sender, Infragistics.Models.PropertyEditor.PropertyChangeEventArgs e)
        {
            var size = (CanvasSizeEditableProperty.Data)e.NewValue;
            // The editor's new value carries both dimensions. The view model applies them only
            // when the first scene and keyframe are being edited.
            ViewModel.ChangeViewObjectContentSize(size.Width, size.Height);
         
        }
        #endregion // Event Handlers
        private void Load()
        {
            this.ViewModel.ViewDesignerServices.SceneEditorServices.CurrentView.Content.PropertyChanged += ContentPropertyChanged;
        }

        private void ContentPropertyChanged(object sender, Infragistics.Models.Data.DataPropertyChangedEventArgs e)
        {
            if (e.Property.Name == Model.Views.Content.WidthProperty.Name ||
               e.Property.Name == Model.Views.Content.HeightProperty.Name)
            {
                // Re-reads the canvas size property into the editor after either dimension changes
                // elsewhere.
                this.CanvasSizePropertyEditor.UpdateProperty(CanvasSizeEditableProperty.CanvasSizeEditablePropertyName, false);
            }
        }
        #endregion
    }
}
