/*
 * Lets the designer edit a checkbox in place, where there is always exactly one current cell. Once
 * the manager is active, a click on the part of the visual named "normal" toggles IsChecked inside
 * a transaction. The cell's visual is the first TextBlock found in the checkbox's visual tree. Its
 * editor writes the model's TextProperty and also copies the typed text into the visual checkbox's
 * Content. Text editing is offered only while IsTextVisible is true; otherwise the cell reports no
 * editor type.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows.Controls;
using CheckBox = Infragistics.Prototypes.Model.Views.Controls.CheckBox;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class CheckBoxCellManager : CellManagerBase<CheckBox, object>
	{
		public override bool HasCurrentCell
		{
			get { return true; }
		}

		public override bool HideCellBorders
		{
			get { return true; }
		}

		public CheckBoxCellManager( CheckBox control, IDesignManagerHelper helper, IControlDesignPeerFactory factory )
            : base( control, helper, factory )
		{ }

		public override UIElement GetSingleTextElement()
		{
			return GetTextBlock();
		}

		/// <summary>
		/// Moving to a point succeeds only when the text is shown, so a click on a text-less
		/// checkbox selects no cell.
		/// </summary>
		public override bool MoveToPosition( Point point, Action<string, Action> doTx )
		{
			return Control.IsTextVisible;
		}

		public override bool PerformClick( Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager )
		{
			activateManager = false;
			// The first click only activates the manager, so toggling needs alreadyActivated;
			// activateManager stays false on every path.
			if( !alreadyActivated )
				return false;

			var ownerControl = Helper.ToVisual( Control );
			// Hit results are walked in order, and the first match decides the outcome: an element
			// named "normal" toggles and returns true, while the checkbox's own visual ends the
			// search with false.
			foreach( UIElement visual in Helper.VisualHitTest( point ) )
			{
				// avoid escaping to outer puzzle atom
				if( visual == ownerControl )
					return false;

				var element = visual as FrameworkElement;
				if( element != null && element.Name == "normal" )
				{
					doTx( SR.ClickCheckBox, () => Control.IsChecked = !Control.IsChecked );
					return true;
				}
			}

			return false;
		}

		public override ICell GetCurrentCell()
		{
			System.Windows.Controls.CheckBox button = null;
			// The visual checkbox is looked up on first use and then reused for every later text
			// update from the editor.
			Action<string> updateVisual = t =>
			                              {
			                              	if( button == null )
			                              		button = (System.Windows.Controls.CheckBox)Helper.ToVisual( Control );

			                              	button.Content = t;
			                              };

			return new CheckBoxCell( this, () => (FrameworkElement)Helper.ToVisual( Control ), GetTextBlock,
			                         () =>
			                         new TextPropertyEditor( Control, CheckBox.TextProperty, () => new TextBlockElement( GetTextBlock() ),
			                                                 Helper.ToVisual( Control ), updateVisual ) );
		}

		/// <summary>
		/// Occurs when this instance is restored to an old state.
		/// </summary>
		/// <param name="oldState">The old state.</param>
		protected override void OnStateRestored( object oldState )
		{
		}


		private TextBlock GetTextBlock()
		{
			return FindInVisualTree<TextBlock>( Helper.ToVisual( Control ) );
		}


		/// <summary>
		/// A cell that reads IsTextVisible each time its editor type is asked for, so the answer
		/// follows the model's current state rather than its state when the cell was built.
		/// </summary>
		class CheckBoxCell : Cell
		{
			private readonly CheckBoxCellManager _manager;

			public CheckBoxCell( CheckBoxCellManager manager, Func<FrameworkElement> getOwnerControl,
			                     Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder )
				: base( getOwnerControl, getCell, editorBuilder, new Thickness() )
			{
				_manager = manager;
			}

			public override EditorType EditorType
			{
				get { return _manager.Control.IsTextVisible ? EditorType.Text : EditorType.None; }
			}
		}
	}
}
