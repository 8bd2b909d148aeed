using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Shows the blank screen invitation (the active invites of BlankScreenInviteServices) over the
    /// active content while the screen is empty, as InitialScreenStatePolicy reports it.
    /// </summary>
    [UsesItemPolicy(typeof(InitialScreenStatePolicy))]
    public class BlankScreenInvitationAdornerProvider : ReusableAdornerProvider<BlankScreenInvitationAdorner>
    {
        private readonly BlankScreenInviteServices _blankScreenServices;

        public BlankScreenInvitationAdornerProvider(ViewDesignerServices services, BlankScreenInviteServices blankScreenServices)
            : base(services)
        {
            _blankScreenServices = blankScreenServices;
        }

        protected override BlankScreenInvitationAdorner CreatePooledAdorner()
        {
            return new BlankScreenInvitationAdorner(this, _blankScreenServices);
        }
    }
}
