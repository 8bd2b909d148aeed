using Infragistics.Designers;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    [UsesItemPolicy(typeof(PickerAdornerPolicy))]
    public class PickerAdornerProvider : ReusableAdornerProvider<PickerAdorner>
    {
        private readonly DesignerServices _services;

        public PickerAdornerProvider(DesignerServices services) : base(services)
        {
            _services = services;
        }

        /// <summary>
        /// The services are cast to ViewDesignerServices; if they are not of that type, the adorner
        /// receives null.
        /// </summary>
        protected override PickerAdorner CreatePooledAdorner()
        {
            return new PickerAdorner(_services as ViewDesignerServices);
        }
    }
}
