/*
 * Picks design metadata for view elements, preferring the record on the property that holds the
 * element over the one for its data type, and adds sample data after default loading.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;

    public class ViewElementMetadata<TElement> : DesignMetadataBase<TElement>
        where TElement : ViewElement
    {
        public ViewElementMetadata(
            TElement control,
            IDesignManagerHelper helper)
            : base(control, helper, GetMetadata(control))
        {
        }

        public override void LoadDefault(Model.Views.Control control, bool duringInteractiveCreation)
        {
            base.LoadDefault(control, duringInteractiveCreation);
            // Runs after the base step, so sample data is added on top of any defaults. Controls
            // without a sample-data adapter are left as they are.
            ISampleDataBuilderPeer builder = this.Helper.GetAdapter<ISampleDataBuilderPeer>(control);
            if (builder != null)
            {
                builder.AddSampleData(3);
            }
        }

        /// <summary>
        /// A null parent property, or one with no record, falls back to the element's data-type
        /// record.
        /// </summary>
        private static DesignMetadata GetMetadata(TElement element)
        {
            DesignMetadata result = null;
            if (element.ParentProperty != null)
            {
                result = element.ParentProperty.GetMetadata<DesignMetadata>();
            }

            return result ?? element.GetDataType().GetMetadata<DesignMetadata>(true);
        }
    }
}
