/*
 * Shows a single view element on a design surface. Initialize connects the renderer to its owning
 * element, makes the given element the only model item and stores it as RootModel. Initialize is
 * an overload separate from the base class's Initialize and does not call it. OnInitialized is
 * left empty, so the services that the base surface creates there are not created here.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;


namespace Infragistics.Prototypes.Documents.Views
{
    public class PreviewSurface : ViewDesignSurface
    {
        #region Properties

        public ViewElement RootModel
        {
            get; set;
        }

        #endregion

        #region Methods

        public void Initialize(DataRenderer renderer, FrameworkElement renderOwner, ViewElement view)
        {
            RenderManager.ConfigureRenderer(renderer, renderOwner);

            //Items
            ModelItems = new ObservableCollection<DataObject> { view };

            //Set the Root Model
            RootModel = view;
        }

        protected override void OnInitialized()
        {

        }

        protected override object GetMetadataKey()
        {
            return new DesignerLibraryDependencies();
        }

        #endregion
    }
}
