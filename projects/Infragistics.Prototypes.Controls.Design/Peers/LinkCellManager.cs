/*
 * Provides designer editing for a link control as one cell that is always present, with its text
 * edited in place. The cell's text element is a TextBlock found under "contentPresenter" in the
 * link's visual. Edits go through a TextPropertyEditor bound to the link's Text property. That
 * editor also writes the new text into the hyperlink button's content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using HyperlinkButton = System.Windows.Controls.HyperlinkButton;
using TextBlock = System.Windows.Controls.TextBlock;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class LinkCellManager : CellManagerBase<Link, object>
	{
		public LinkCellManager(Link control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
			: base(control, helper, factory)
		{ }

		public override bool HasCurrentCell
		{
			get { return true; }
		}

		public override bool HideCellBorders
		{
			get { return true; }
		}

		public override UIElement GetSingleTextElement()
		{
			return this.GetTextBlock();
		}

		public override bool MoveToPosition(Point point, Action<string, Action> doTx)
		{
			// Accepts any point, since the whole link is the one current cell.
			return true;
		}

		public override ICell GetCurrentCell()
		{
			// cache, in case the visual disappears later
			HyperlinkButton control = null;
			// updateVisual resolves the button on its first call only and reuses that reference
			// for every later update.
			Action<string> updateVisual = t =>
			                              	{
			                              		if (null == control)
			                              			control = (HyperlinkButton) Helper.ToVisual(this.Control);
			                              		control.Content = t;
			                              	};

			// The cell receives the owner visual, the text element and the editor as functions,
			// not as values.
			return new Cell(() => (FrameworkElement) Helper.ToVisual(Control), this.GetTextBlock,
			                () => new TextPropertyEditor(Control, Link.TextProperty, () => new TextBlockElement(this.GetTextBlock()), Helper.ToVisual(Control), updateVisual));
		}

		protected override void OnStateRestored(object oldState)
		{ }

		#region Private methods

		private TextBlock GetTextBlock()
		{
			return FindInVisualTree<TextBlock>(Helper.ToVisual(Control), "contentPresenter");
		}
		#endregion
	}
}
