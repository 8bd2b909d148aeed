/*
 * Plays the one-shot highlight animation over a given set of models. It first activates its policy
 * for those models, then starts the storyboard on each matching active adorner. It deactivates
 * each model again when that adorner's animation ends. New pooled adorners are built by
 * CreatePooledAdorner.
 */
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(HighlightContainerAdornerPolicy))]
    public class HighlightContainerAdornerProvider : ReusableAdornerProvider<HighlightContainerAdorner>
    {
        private readonly HighlightContainerAdornerPolicy _policy;

        public HighlightContainerAdornerProvider(DesignerServices designerServices, HighlightContainerAdornerPolicy policy)
            : base(designerServices, 5)
        {
            this._policy = policy;
        }

        public void ActivateDisplayAndDeactivate(IEnumerable<DataObject> objs)
        {
            // The set drops duplicate models and gives fast membership checks in the loop.
            var objsSet = new HashSet<DataObject>(objs);

            this._policy.Activate(objsSet);
            // Only adorners that are active after Activate and whose model is in the set get
            // animated; all others are left untouched.
            foreach (var adorner in this.ActiveAdorners.OfType<HighlightContainerAdorner>())
            {
                if (objsSet.Contains(adorner.AdornedModel))
                {
                    adorner.HighlightEnded += this.AdornerHighlightEnded;
                    adorner.DisplayAdorner.Begin();
                }
            }
        }

        protected override HighlightContainerAdorner CreatePooledAdorner()
        {
            return new HighlightContainerAdorner(this);
        }

        private void AdornerHighlightEnded(object sender, System.EventArgs e)
        {
            var adorner = (HighlightContainerAdorner)sender;
            this._policy.Deactivate(adorner.AdornedModel);
            // Each start subscribes again, so removing the handler here stops subscriptions from
            // piling up on a reused adorner.
            adorner.HighlightEnded -= AdornerHighlightEnded;
        }
    }
}
