/*
 * Supplies PositionAdorner instances for the MovePolicy item policy through the reusable adorner
 * provider base. Each adorner it builds gets the view designer services and the same MovePolicy
 * instance, which the adorners read and deactivate.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(MovePolicy))]
    public class PositionAdornerProvider : ReusableAdornerProvider<PositionAdorner>
    {
        #region Fields

        private readonly ViewDesignerServices _viewDesignerServices;
        private MovePolicy _movePolicy;

        #endregion

        #region Constructors

        public PositionAdornerProvider(ViewDesignerServices viewDesignerServices, MovePolicy movePolicy) : base(viewDesignerServices, 1)
        {
            _viewDesignerServices = viewDesignerServices;
            _movePolicy = movePolicy;
        }

        #endregion

        #region Overrides

        protected override PositionAdorner CreatePooledAdorner()
        {
            // Every adorner shares the MovePolicy given to the provider, so the key-press flag and
            // deactivation affect one policy.
            return new PositionAdorner(_viewDesignerServices, _movePolicy);
        }

        #endregion
    }
}
