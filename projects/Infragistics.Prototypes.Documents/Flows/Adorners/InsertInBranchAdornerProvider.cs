using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Prototypes.Documents.Flows.Adorners.Policies;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Documents.Flows.Controls;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    /// <summary>
    /// InsertInBranchAdornerProvider is used mainly to provide InsertInBranchAdorner,
    /// which inserts a new step into a branch, so the fork will accomodate one more branch.
    /// </summary>
    [UsesItemPolicy(typeof(InsertInBranchAdornerPolicy))]
    public class InsertInBranchAdornerProvider : ReusableAdornerProvider<InsertInBranchAdorner>
    {
        public InsertInBranchAdornerProvider(FlowDesignerServices services)
            : base(services)
        {
        }


        protected override InsertInBranchAdorner CreatePooledAdorner()
        {
            var adorner = new InsertInBranchAdorner(this, (FlowDesignerServices)this.Services);
            adorner.SetZIndex(AdornerIndex.FlowAdorner);

            // Every pooled adorner shares the one static placement collection. Changing it affects
            // all of them.
            adorner.SetPlacements(_Placement);
            adorner.SetHorizontalStretch(AdornerStretch.Stretch);
            adorner.SetVerticalStretch(AdornerStretch.Stretch);

            return adorner;
        }


        /// <summary>
        /// Built once, through the static field below.
        /// </summary>
        private static AdornerPlacementCollection GetPlacement()
        {
            var placement = new AdornerPlacementCollection();
            
            //This tell the adorner to be positioned and sized the same size as the adorned flow step control.
            placement.PositionRelativeToContentHeight(0, 0);
            // A factor of 1 with offset 0 means 100% of the content height and width. A 120x80
            // step gives a 120x80 adorner.
            placement.SizeRelativeToContentHeight(1, 0);
            placement.SizeRelativeToContentWidth(1, 0);

            return placement;
        }
        static readonly AdornerPlacementCollection _Placement = GetPlacement();
    }
}
