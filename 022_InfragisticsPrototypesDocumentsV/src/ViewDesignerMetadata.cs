/*
 * Builds a metadata store once, in the constructor, that maps model types to the adorner providers
 * the designer attaches to them, each given as a FeatureAttribute. A generic context menu renderer
 * is added as well. Two entries depend on feature checks made at construction time: chrome support
 * adds a chrome adorner to Layer, and an edition that is not full adds a not-licensed adorner to
 * Control. The store is exposed through IMetadataStore as the same instance each time.
 */
using System.Collections.Generic;
using Infragistics.Designers.Metadata;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ViewDesignerMetadata : IMetadataStore
    {
        #region members

        /// <summary>
        /// Created in the constructor and never replaced, so every caller of MetadataStore shares
        /// this one store.
        /// </summary>
        private readonly MetadataStore _store;

        #endregion // members

        #region constructor.

        public ViewDesignerMetadata()
        {
            _store = new MetadataStore();

            // Generic metadata is added without a target type, unlike the per-type entries that
            // follow.
            _store.AddGenericMetadata(new ContextMenuRendererAttribute(typeof(ContextMenuControlRenderer)));

            // layer handlers
            _store.AddTypeMetadata(typeof(Layer),
                new FeatureAttribute(typeof(MouseSelectionAdornerProvider)),
                new FeatureAttribute(typeof(InteractiveCreationAdornerProvider)),
                new FeatureAttribute(typeof(SnapAdornerProvider)),
                new FeatureAttribute(typeof(MultipleSelectionAdornerProvider)),
                new FeatureAttribute(typeof(CreateItemAdornerProvider)));

            // The check runs only in the constructor. Because this class is bound as a singleton,
            // a later change in chrome support is not picked up by the existing store.
            if( Features.SupportsChromes() )
            {
                _store.AddTypeMetadata(typeof(Layer),

                    // style chrome
                    new FeatureAttribute(typeof(ChromeAdornerProvider)));
            }

            // Content gets canvas-level features: resizing, the invitation shown on a blank
            // screen, and the property editor.
            _store.AddTypeMetadata(typeof(Content),
                // canvas resize
                new FeatureAttribute(typeof(CanvasResizeAdornerProvider)),

                // create control automatically when canvas size equals 0
                new FeatureAttribute(typeof(BlankScreenInvitationAdornerProvider)),

                new FeatureAttribute(typeof(PropertyEditorAdornerProvider)));

            // not all features below applies to all controls (e.g. tabs/properties)
            _store.AddTypeMetadata(typeof(Control),
                                   // selection
                                   new FeatureAttribute(typeof(Documents.Adorners.SelectionAdornerProvider)),

                                   // move support
                                   new FeatureAttribute(typeof(EditInPlaceAdornerProvider)),
                                   new FeatureAttribute(typeof(DirectManipulationAdornerProvider)),

                                   new FeatureAttribute(typeof(EditorCanvasAdornerProvider)),
                                   new FeatureAttribute(typeof(ScrollBarDragAdornerProvider)),
                                   new FeatureAttribute(typeof(HighlightAdornerProvider)),
                                   new FeatureAttribute(typeof(InvalidControlHighlightAdornerProvider)),
                                    new FeatureAttribute(typeof(PropertyEditorAdornerProvider)),
                                   new FeatureAttribute(typeof(InteractionsHighlightAdornerProvider)),

                                   new FeatureAttribute(typeof(HighlightContainerAdornerProvider)),
                                   new FeatureAttribute(typeof(ResizeAdornerProvider)),
                                   new FeatureAttribute(typeof(PositionAdornerProvider)),

                                   // paste control
                                   new FeatureAttribute(typeof(PasteAdornerProvider))
                                   );
            // The not-licensed adorner is added to Control only when the edition is not full, and
            // the check is made once, at construction.
            if (!Features.IsFull())
            {
                _store.AddTypeMetadata(typeof(Control),
                    new FeatureAttribute(typeof(NotLicensedControlAdornerProvider))
                    );
            }

            // Group gets only its edit adorner here.
            _store.AddTypeMetadata(typeof(Group),
                // edition
                new FeatureAttribute(typeof(GroupEditAdornerProvider)));

            // polyline
            _store.AddTypeMetadata(typeof(Polyline),
                                   new FeatureAttribute(typeof(PolylineSelectionAdornerProvider)),
                                   new FeatureAttribute(typeof(PolylineEditionAdornerProvider)),
                                   new FeatureAttribute(typeof(RotateAdornerProvider)),
                                   new FeatureAttribute(typeof(LineEditionAdornerProvider)));

            // List gets cell resizing as Grid does, plus the item creation adorner that Layer also
            // has.
            _store.AddTypeMetadata(typeof(List),
                // template edition
                new FeatureAttribute(typeof(CellResizeAdornerProvider)),
                new FeatureAttribute(typeof(CreateItemAdornerProvider)));

            _store.AddTypeMetadata(typeof(Grid),

                // template edition
                new FeatureAttribute(typeof(CellResizeAdornerProvider)));

            // Template gets its own edit adorner for template editing.
            _store.AddTypeMetadata(typeof(Template),
                // template edition
                new FeatureAttribute(typeof(TemplateEditAdornerProvider)));
        }

        #endregion // constructor.

        #region IMetadataStore Members

        /// <summary>
        /// Returns the store built in the constructor, fully filled, on every call.
        /// </summary>
        public MetadataStore MetadataStore
        {
            get { return _store; }
        }

        #endregion
    }
}
