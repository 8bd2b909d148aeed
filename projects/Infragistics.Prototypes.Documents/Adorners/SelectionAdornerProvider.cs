using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Pooled provider of the <see cref="SelectionAdorner"/> shown on each selected item under the
    /// explicit selection policy; designers bind it to a subclass that creates their own adorner.
    /// </summary>
    [UsesItemPolicy(typeof(ExplicitSelectionPolicy))]
    public class SelectionAdornerProvider : ReusableAdornerProvider<SelectionAdorner>
    {
        public SelectionAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        protected override SelectionAdorner CreatePooledAdorner()
        {
            return new SelectionAdorner(this);
        }
    }
}
