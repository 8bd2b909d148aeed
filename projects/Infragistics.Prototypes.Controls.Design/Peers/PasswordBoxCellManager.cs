/*
 * Lets the designer edit a password box in place as a single cell that always exists. Any click
 * inside the control counts as a move to that cell, and both the cell and its owner are the visual
 * password box. The editor writes the model's PasswordProperty in password mode. It also copies
 * the typed text into the visual box's Password, caching that visual after first use.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views.Controls;

using System.Windows.Controls;
using PasswordBox = Infragistics.Prototypes.Model.Views.Controls.PasswordBox;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	public class PasswordBoxCellManager : CellManagerBase<PasswordBox, object>
	{
		public override bool HasCurrentCell
		{
			get { return true; }
		}

		public override bool HideCellBorders
		{
			get { return true; }
		}

		public PasswordBoxCellManager( PasswordBox control, IDesignManagerHelper helper, IControlDesignPeerFactory factory )
            : base( control, helper, factory )
		{ }

		public override bool MoveToPosition( Point point, Action<string, Action> doTx )
		{
			// Every point maps to the one cell, so moving always succeeds.
			return true;
		}

		public override UIElement GetSingleTextElement()
		{
			return Helper.ToVisual( Control );
		}

		public override ICell GetCurrentCell()
		{
			System.Windows.Controls.PasswordBox text = null;
            Action<string> updateVisual = t =>
                                          {
                                              if (text == null)
                                                  text = (System.Windows.Controls.PasswordBox)Helper.ToVisual(Control);

                                              text.Password = t;
                                          };

			// One lookup delegate serves as owner, cell and edited element, so all three resolve
			// to the same visual.
			Func<System.Windows.Controls.PasswordBox> func = () => (System.Windows.Controls.PasswordBox)Helper.ToVisual( Control );

			return new PasswordBoxCell( func, func, () => new TextFieldEditor( Control, PasswordBox.PasswordProperty,
			                                                                   () => new PasswordBoxElement( func(), null ), Helper.ToVisual( Control ), updateVisual )
			                                              { IsPassword = true }, new Thickness() );
		}

		/// <summary>
		/// Occurs when this instance is restored to an old state.
		/// </summary>
		/// <param name="oldState">The old state.</param>
		protected override void OnStateRestored( object oldState )
		{
		}


		/// <summary>
		/// A cell whose editor type is always Password, whatever the model's state.
		/// </summary>
		class PasswordBoxCell : Cell
		{
			public PasswordBoxCell( Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder, Thickness padding )
				: base( getOwnerControl, getCell, editorBuilder, padding )
			{ }

			public override EditorType EditorType
			{
				get { return EditorType.Password; }
			}
		}
	}
}
