/*
 * View model for a target that opens a URL: it reports IsOpenUrl as true, carries the UrlTarget,
 * and clears that reference after the base disposal.
 */
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class OpenUrlViewModel : TargetViewModel
    {
        public UrlTarget UrlTarget
        {
            get;
            set;
        }

        public override bool IsOpenUrl
        {
            get
            {
                return true;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            this.UrlTarget = null;
        }
    }
}
