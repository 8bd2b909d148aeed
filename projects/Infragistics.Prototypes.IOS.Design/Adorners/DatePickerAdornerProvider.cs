/*
 * Creates date picker adorners for the designer under DatePickerAdornerPolicy. CreatePooledAdorner
 * builds each one from the services given to the constructor, cast to ViewDesignerServices; a
 * services object of any other type reaches the adorner as null.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    [UsesItemPolicy(typeof(DatePickerAdornerPolicy))]
    public class DatePickerAdornerProvider : ReusableAdornerProvider<DatePickerAdorner>
    {
        private readonly DesignerServices _services;

        public DatePickerAdornerProvider(DesignerServices services) : base(services)
        {
            _services = services;
        }

        protected override DatePickerAdorner CreatePooledAdorner()
        {
            return new DatePickerAdorner(_services as ViewDesignerServices);
        }
    }
}
