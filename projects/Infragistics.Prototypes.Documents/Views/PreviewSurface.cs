using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;


namespace Infragistics.Prototypes.Documents.Views
{
	/// <summary>
	/// A specialized <see cref="ViewDesignSurface"/> for rendering a preview of a current <see cref="ViewElement"/> data-model.
	/// </summary>
	public class PreviewSurface : ViewDesignSurface
	{
        /// <summary>
        /// Gets or sets the view-element that is rendered by this surface. This same view-element is exposed as the first item in the <see cref="ViewDesignSurface.ModelItems"/>.
        /// </summary>
        public ViewElement RootModel { get; set; }

        /// <summary>
        /// Initializes this surface for rendering the specified data-model.
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="renderOwner"></param>
        /// <param name="view"></param>
        public void Initialize(DataRenderer renderer, FrameworkElement renderOwner, ViewElement view)
        {
            // The renderer is configured first; the model items and root model are assigned only
            // after that.
            RenderManager.ConfigureRenderer(renderer, renderOwner);

            // The view is the only item, so ModelItems[0] and RootModel always refer to the same
            // object after Initialize.
            ModelItems = new ObservableCollection<DataObject>() { view };

            RootModel = view;
        }
        /// <summary>
        /// Does nothing here; this surface gets its renderer and content only through Initialize.
        /// </summary>
        protected override void OnInitialized()
        {
        }
        protected override object GetMetadataKey()
        {
            // Only the designer library's own dependencies, which DesignSurface registers itself.
            return null;
        }
	}
}
