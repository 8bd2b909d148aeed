/*
 * Adorner control that, once configured on a model and its visual, asks the layer manager to fade
 * out inactive layers, and fades every layer back in when the adorner is disposed. Its
 * stop-editing button is shown only while the template editor reports a template edit in progress,
 * and clicking it exits that edit.
 */
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class MultipleRootAdorner :
        PlacementBasedUserControlAdorner
    {
        public MultipleRootAdorner(ViewDesignerServices services)
            : base(services, false)
        {
            this.InitializeComponent();
            this.StopEditing.Click += StopEditingClick;
        }

        public override void Configure(Models.Data.DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            ((ViewDesignerServices)this.Services).LayerManager.FadeOutInactiveLayers();
            // Visibility is read once per Configure call, so it reflects the template edit state
            // at that moment and not later changes.
            this.ConfigureVisuals();
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            ((ViewDesignerServices)this.Services).LayerManager.FadeInEveryLayer();
        }

        void ConfigureVisuals()
        {
            this.StopEditing.Visibility = ((ViewDesignerServices)this.Services).TemplateEditorServices.IsEditingTemplate
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        void StopEditingClick(object sender, RoutedEventArgs e)
        {
            ((ViewDesignerServices)this.Services).TemplateEditorServices.ExitTemplateEdit();
        }
    }
}
