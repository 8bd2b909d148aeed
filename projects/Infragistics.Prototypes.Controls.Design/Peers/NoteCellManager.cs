/*
 * Gives a note one design-time cell, edited in place by an AnnotationsEditor bound to
 * Note.TextProperty. Both the cell and its owner are the note's TextBox visual, and edited text is
 * written back to that TextBox through a cached reference.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using WindowsTextBox = System.Windows.Controls.TextBox;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class NoteCellManager : CellManagerBase<Note, object>
	{
		public NoteCellManager(Note control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
			: base(control, helper, factory)
		{}

		public override bool HasCurrentCell
		{
			get { return true; }
		}

		public override bool HideCellBorders
		{
			get { return true; }
		}

		public override bool MoveToPosition(Point point, Action<string, Action> doTx)
		{
			return true;
		}

		/// <summary>
		/// Each call builds a new Cell. getTextBox looks up the visual again on every call, while
		/// updateVisual keeps the first TextBox it finds.
		/// </summary>
		public override ICell GetCurrentCell()
		{
			// cache, in case the visual disappears later
			WindowsTextBox windowsControl = null;
			// The TextBox is looked up on first use and then reused, so text updates still reach
			// it if the visual is later gone.
			Action<string> updateVisual = t =>
											{
												if (null == windowsControl)
													windowsControl = (WindowsTextBox) Helper.ToVisual(this.Control);
												windowsControl.Text = t;
											};

			Func<WindowsTextBox> getTextBox = () => (WindowsTextBox) Helper.ToVisual(Control);
			// The same getter serves as owner and cell, so the editor covers the whole note.
			// AcceptsReturn lets the edited text span several lines.
			return new Cell(getTextBox, getTextBox,
							() => new AnnotationsEditor(Control, Note.TextProperty, () => new TextBoxElement(getTextBox(), null),
															Helper.ToVisual(Control), updateVisual) {AcceptsReturn = true});
		}

		protected override void OnStateRestored(object oldState)
		{
		}
	}
}
