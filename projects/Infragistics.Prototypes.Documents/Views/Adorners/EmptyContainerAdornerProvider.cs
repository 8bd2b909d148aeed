/*
 * Supplies empty-container adorners through the reusable adorner provider base, which is given the
 * designer services; the one override builds a new EmptyContainerAdorner whenever the base asks
 * for a pooled one.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class EmptyContainerAdornerProvider : ReusableAdornerProvider<EmptyContainerAdorner>
    {
        public EmptyContainerAdornerProvider(DesignerServices designerServices)
            : base(designerServices)
        {
        }
        
        #region Overrides
        
        protected override EmptyContainerAdorner CreatePooledAdorner()
        {
            return new EmptyContainerAdorner();
        }
        
        #endregion
    }
}
