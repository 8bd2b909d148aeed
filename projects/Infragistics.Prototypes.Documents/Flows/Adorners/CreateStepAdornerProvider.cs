/*
 * Supplies pooled create-step adorners, tied to HoverPolicy through its attribute, and lets
 * callers switch them off and on. The switch goes to the adorner currently shown. When none is
 * shown, it goes to an instance taken from the pool and put back, so the flag is already set if
 * that instance is configured later. A placement type whose terms are all zero sits alongside.
 */
using System.Windows;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Models.Data;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Flows.Adorners.Policies;
namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    [UsesItemPolicy(typeof(HoverPolicy))]
    public class CreateStepAdornerProvider : ReusableAdornerProvider<CreateStepAdorner>
    {
        private readonly FlowClipboardServices _flowClipboardServices;

        public CreateStepAdornerProvider(FlowDesignerServices services,FlowClipboardServices flowClipboardServices) : base(services)
        {
            _flowClipboardServices = flowClipboardServices;
        }

        public void DisableAdorner()
        {
            // Only the first adorner is touched; an entry there that is not a CreateStepAdorner is
            // treated as if no adorner were shown.
            var instance = Adorners.Count > 0 ? Adorners[0] as CreateStepAdorner : null;
            if (instance != null)
            {
                instance.Disable();
                return;
            }
            // An idle pooled instance is flagged so that, if it is handed out again, its Configure
            // sees the flag and sets its visibility.
            instance = Pool.GetAdorner();
            instance.Disable();
            Pool.AddToPool(instance);
        }

        public void EnableAdorner()
        {
            var instance = Adorners.Count > 0 ? Adorners[0] as CreateStepAdorner : null;
            if (instance != null)
            {
                instance.Enable();
                return;
            }
            instance = Pool.GetAdorner();
            instance.Enable();
            Pool.AddToPool(instance);
        }

        protected override CreateStepAdorner CreatePooledAdorner()
        {
            // Services is the FlowDesignerServices passed to the constructor, so the cast holds;
            // the adorner receives this provider and the clipboard services for its task.
            var buttonAdorner = new CreateStepAdorner(this, (FlowDesignerServices)Services, _flowClipboardServices);
            buttonAdorner.SetZIndex(AdornerIndex.ShowAdorner);
            return buttonAdorner;
        }
    }

    public class RelativeToRightPlacement : IAdornerPlacement
    {
        public double Factor
        {
            get { return 0d; }
        }

        public double Offset
        {
            get { return 0d; }
        }

        /// <summary>
        /// Returns fixed zero Width and Height terms, whatever the elements, stretch or scale.
        /// </summary>
        public AdornerPlacementValue[] GetPositionTerms(FrameworkElement element, FrameworkElement adornedElement, Infragistics.Designers.Features.AdornerStretch verticalStretch, Infragistics.Designers.Features.AdornerStretch horizontalStretch, double scale)
        {
            return new[]
                    {
                        new AdornerPlacementValue(AdornerPlacementDimension.Width, 0d),
                        new AdornerPlacementValue(AdornerPlacementDimension.Height, 0d)
                    };
        }

        /// <summary>
        /// Contributes no size terms, so the zero position terms above are all this placement
        /// supplies.
        /// </summary>
        public AdornerPlacementValue[] GetSizeTerms(FrameworkElement element, FrameworkElement adornedElement, Infragistics.Designers.Features.AdornerStretch verticalStretch, Infragistics.Designers.Features.AdornerStretch horizontalStretch, double scale)
        {
            return AdornerPlacementValue.Empty;
        }
    }
}
