/*
 * Supplies designer metadata by building a new MetadataStore on each read of its only property.
 * One context menu renderer is added for all types, then a list of feature attributes is added for
 * each of Flow, Step and Connector. Each attribute names a provider type that the designer
 * attaches to items of that model type.
 */
using Infragistics.Designers.Metadata;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows
{
    /// <summary>
    /// Attaches features to the flow model types. Flows get mouse selection and snapping, steps get
    /// the editing, moving, branching and creation adorners, and connectors get point adorners and
    /// the transitions context menu.
    /// </summary>
    public class FlowDesignerMetadata : IMetadataStore
    {
        /// <summary>
        /// Each get builds a new store, so changes a caller makes to a returned store do not carry
        /// over to the next read.
        /// </summary>
        public MetadataStore MetadataStore
        {
            get
            {
                var store = new MetadataStore();
                // Generic metadata is not tied to a model type, so this renderer applies across
                // the whole store.
                store.AddGenericMetadata(new ContextMenuRendererAttribute(typeof(ContextMenuControlRenderer)));
                store.AddTypeMetadata(typeof(Flow),
                    new FeatureAttribute(typeof(MouseSelectionAdornerProvider)),
                    new FeatureAttribute(typeof(Documents.Adorners.SnapAdornerProvider))
                    );
                store.AddTypeMetadata(typeof(Step),
                    new FeatureAttribute(typeof(Documents.Adorners.DirectManipulationAdornerProvider)),
                    new FeatureAttribute(typeof(EditInPlaceAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.MoveResizeAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.InsertInBranchAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.AssociateUIAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.EditStepAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.CreateStepAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.EmptyStepAdornerProvider))
                    );
                store.AddTypeMetadata(typeof(Connector),
                    new FeatureAttribute(typeof(Adorners.ConnectorPointAdornerProvider)),
                    new FeatureAttribute(typeof(Adorners.ContextMenu.InteractionsContextMenuProvider))
                    );
                // The returned store holds exactly these four registrations.
                return store;
            }
        }
    }
}
