/*
 * Cell manager for rounded buttons that keeps the behaviour of ButtonCellManager but edits the
 * button's text with a RoundedButtonEditor. The editor is bound to the model Button's
 * TextProperty, finds its text through GetTextBlock, and while typing pushes each string into the
 * Content of the WPF Button visual.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls.Design;
using System.Windows.Controls;

using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.IOS.Design.Editors;
using System.Diagnostics.CodeAnalysis;
using Button = Infragistics.Prototypes.Model.Views.Controls.Button;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class RoundedButtonCellManager : ButtonCellManager
    {
        public RoundedButtonCellManager(Button control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
            : base(control, helper, factory)
        {
        }

        public override ICell GetCurrentCell()
        {
            // Captured by the delegate below and filled on its first call, so the visual is looked
            // up once per cell.
            System.Windows.Controls.Button button = null;
            Action<string> updateVisual = (t) =>
            {
                if (button == null)
                {
                    button = (System.Windows.Controls.Button)Helper.ToVisual(Control);
                }
                // Shows the typed text on the visual at once, before the model is updated.
                button.Content = t;
            };
            // No margin argument is passed here, unlike the header and list cells, which pass a
            // zero thickness.
            return new Cell(
                () => (FrameworkElement)Helper.ToVisual(Control),
                () => this.GetTextBlock(),
                () =>
                {
                    return new RoundedButtonEditor(
                        Control,
                        Button.TextProperty,
                        () => new TextBlockElement(GetTextBlock()),
                        Helper.ToVisual(Control),
                        updateVisual);
                });
        }
    }
}
