using System.Windows.Controls;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Designers;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Adorner provider for <see cref="CellResizeAdorner"/>
    /// </summary>
    [UsesItemPolicy(typeof(DirectManipulationPolicy))]
    public class CellResizeAdornerProvider : CellMultiActionAdornerProvider<CellResizeAdorner, InteractiveOperation>
    {

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CellResizeAdornerProvider" /> class.
        /// </summary>
        /// <param name="services">The designer services.</param>
        public CellResizeAdornerProvider(DesignerServices services)
            : base(services)
        {
        }

        #endregion Constructors

        #region Methods

        #region CreateAdorner

        /// <summary>
        /// Creates the <see cref="CellResizeAdorner"/> instance.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <returns>A <see cref="CellResizeAdorner"/> instance.</returns>
        protected override CellResizeAdorner CreateAdorner(DesignerServices services)
        {
            // Creates a new adorner on every call, passing the same designer services on. Handles,
            // positions and visibility are set up only once the template is applied and the visual
            // state is updated, not here.
            return new CellResizeAdorner(services);
        }
        #endregion CreateAdorner

        #endregion Methods
    }
}
