using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Shows a highlight over pasted items. Activate keeps at most one adorner at a time, because
    /// it clears the previous one before adding the new one.
    /// </summary>
    [UsesItemPolicy(typeof(PastePolicy))]
    public class PasteAdornerProvider : AdornerProvider
    {
        #region Fields

        private readonly Services.ViewDesignerServices _services;

        #endregion Fields

        #region Constructors

        public PasteAdornerProvider(Services.ViewDesignerServices services)
        {
            _services = services;
        }

        #endregion Constructors

        public override void Activate(DataObject model, FrameworkElement visual)
        {
            /* By default the item providers will clear their adorners when the model item changes;
             * This adorner provider will create a new adorner when the Model Root changes not when the Model Item changes;
             * For this reason, we must manually clear the previous adorners */
            Adorners.Clear();

            var adorner = CreateAdorner();
            // The underlying model should not be unassociated, since the deleted item must stay attached to the model;
            //  just to check whether the User deleted the item after being pasted
            adorner.Configure(model, visual);

            Adorners.Add(adorner);
        }

        /// <summary>
        /// Virtual, so that a derived provider can supply a different adorner.
        /// </summary>
        protected virtual PasteAdorner CreateAdorner()
        {
            return new PasteAdorner(_services);
        }
    }
}
