/*
 * Supplies BootstrapHighlightAdorner instances for the models activated by
 * BootstrapHighlightPolicy. It hands every pooled adorner the same BootstrapBoxEditor.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    [UsesItemPolicy(typeof(BootstrapHighlightPolicy))]
	public class BootstrapHighlightAdornerProvider : ReusableAdornerProvider<BootstrapHighlightAdorner>
	{
        /// <summary>
        /// The editor passed to each adorner that CreatePooledAdorner builds.
        /// </summary>
        private readonly BootstrapBoxEditor _editor;

		public BootstrapHighlightAdornerProvider(ViewDesignerServices designerServices, BootstrapBoxEditor editor) : base(designerServices, 20)
		{
			_editor = editor;
		}

        protected override BootstrapHighlightAdorner CreatePooledAdorner()
        {
            return new BootstrapHighlightAdorner(Services, _editor);
        }
    }
}
