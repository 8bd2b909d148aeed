/*
 * Builds the rows of a keyboard-shortcut help list, each pairing an action label with its key
 * text, as either a short set or a long set split into titled sections. The constructor looks up
 * the running App and either hands its shortcut manager to the private ShortcutManager property at
 * once or waits for the app's initialization event to supply one. Assigning that property is what
 * fills the list: the setter picks the short or long set and calls AddShortcut once per row.
 * AddShortcut asks the manager for each action's key text, so the manager must be stored before
 * any row is added, which the setter does by writing the field first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	/// <summary>
	/// Lists keyboard shortcuts for the help panel, either a short handy set or the full set
	/// grouped by area.
	/// </summary>
	public class HelpShortcutsViewModel : ViewModelBase
	{
		/// <summary>
		/// Kept so OnShortcutsInitialized can unsubscribe from the same App instance it subscribed
		/// to.
		/// </summary>
		private readonly App _app;
		/// <summary>
		/// Fixed at construction, so each instance builds only one of the two sets.
		/// </summary>
		private readonly bool _listAllShortcuts;
		/// <summary>
		/// Backing field read by AddShortcut through the property getter; it must be non-null
		/// before any AddShortcut call, or the key-text lookup fails.
		/// </summary>
		private UIActionManager _shortcutManager;

		public HelpShortcutsViewModel(bool listAllShortcuts = false)
			: base()
		{
			// The "as" cast yields null instead of throwing when there is no current application
			// or it is some other type.
			_app = System.Windows.Application.Current as App;
			_listAllShortcuts = listAllShortcuts;

			if (_app != null)
			{
				// The shortcut manager may not exist yet when this is built, so filling the list
				// waits for the app's initialization event; with no current App the list stays
				// null.
				Shortcuts = new ObservableCollection<ShortcutViewModel>();
				// The check is made once, at construction; a manager created later reaches this
				// instance only through the event.
				if (_app.ShortcutActionManager == null)
				{
					_app.ShortcutsInitialized += this.OnShortcutsInitialized;
				}
				else
				{
					// Assigning through the property rather than the field is what triggers
					// building the rows right away.
					ShortcutManager = _app.ShortcutActionManager;
				}
			}
		}

		/// <summary>
		/// Rows in display order; headings and spacer rows are ordinary entries whose Shortcut text
		/// is empty.
		/// </summary>
		public ObservableCollection<ShortcutViewModel> Shortcuts { get; private set; }

		private UIActionManager ShortcutManager
		{
			get { return _shortcutManager; }
			set
			{
				// Stored before any row is added because AddShortcut reads the manager back
				// through the getter.
				_shortcutManager = value;
				// Setting the manager again appends another full set of rows, since the existing
				// collection is reused rather than cleared.
				if (Shortcuts == null)
				{
					// Fallback so AddShortcut always has a collection to add to, even if the
					// manager is assigned on an instance whose constructor left Shortcuts null.
					Shortcuts = new ObservableCollection<ShortcutViewModel>();
				}

				// The short set has eight rows, several of which merge related actions into one
				// row.
				if (!_listAllShortcuts)
				{
					// Both actions' key texts are joined into a single row, e.g. "A/B" when each
					// has text, or just one of them when the other's text is empty.
					this.AddShortcut(SR.Shortcuts_DrawNewScreenElement, new ShortcutAction[] { ShortcutAction.QuickAddNewScreenElement, ShortcutAction.DrawNewScreenElement });
                    this.AddShortcut(SR.Shortcuts_SaveCurrent, new ShortcutAction[]{ShortcutAction.SaveCurrent});
					this.AddShortcut(SR.Shortcuts_DuplicateSelection, new ShortcutAction[] { ShortcutAction.Duplicate });
					this.AddShortcut(SR.Shortcuts_CopyCutPasteSelection, new ShortcutAction[] { ShortcutAction.Copy, ShortcutAction.Cut, ShortcutAction.Paste });
					this.AddShortcut(SR.Shortcuts_UndoRedoLastAction, new ShortcutAction[] { ShortcutAction.Undo, ShortcutAction.Redo });
					this.AddShortcut(SR.Shortcuts_GroupUngroup, new ShortcutAction[] { ShortcutAction.Group, ShortcutAction.Ungroup });
					this.AddShortcut(SR.Shortcuts_SupressSnapping, new ShortcutAction[] { ShortcutAction.SupressSnapping });
                    this.AddShortcut(SR.Shortcuts_ModifyDragConstraintsSnapping, new ShortcutAction[] { ShortcutAction.ModifyDragConstraints });
				}
				else
				{
					// An entry with no actions gets an empty shortcut string, so it shows as a
					// section heading; the " " entries give blank spacer rows between areas.
					this.AddShortcut("SCREENS", new ShortcutAction[] {});
					// The long set has four titled sections (SCREENS, STORYBOARDS, COMMON,
					// INDIGO), each heading row being followed by its action rows.
					this.AddShortcut(SR.Shortcuts_DrawNewScreenElement, new ShortcutAction[] { ShortcutAction.QuickAddNewScreenElement, ShortcutAction.DrawNewScreenElement });
                    this.AddShortcut(SR.Shortcuts_SupressSnapping, new ShortcutAction[] { ShortcutAction.SupressSnapping });
                    this.AddShortcut(SR.Shortcuts_ModifyDragConstraintsSnapping, new ShortcutAction[] { ShortcutAction.ModifyDragConstraints });

					this.AddShortcut(SR.Shortcuts_BringToFrontSendToBack, new ShortcutAction[] { ShortcutAction.BringToFront, ShortcutAction.SendToBack });
					this.AddShortcut(SR.Shortcuts_BringForwardSendBackward, new ShortcutAction[] { ShortcutAction.BringForward, ShortcutAction.SendBackward });
					// Some labels are literal strings rather than SR resources, so they show
					// verbatim.
					this.AddShortcut("Nudge 10 Pixels", new ShortcutAction[] { ShortcutAction.Nudge });
					this.AddShortcut(SR.Shortcuts_ToggleSelectionSelectRange, new ShortcutAction[] { ShortcutAction.ToggleSelection });
					this.AddShortcut("Select by Intersection (Mouse Over Any Part)", new ShortcutAction[] { ShortcutAction.SelectByIntersection });
					this.AddShortcut(SR.Shortcuts_Group, new ShortcutAction[] { ShortcutAction.Group });
					this.AddShortcut(SR.Shortcuts_Ungroup, new ShortcutAction[] { ShortcutAction.Ungroup });
					this.AddShortcut(SR.Shortcuts_SaveCurrent, new ShortcutAction[] { ShortcutAction.SaveCurrent });
					this.AddShortcut(SR.Shortcuts_DuplicateCurrent, new ShortcutAction[] { ShortcutAction.DuplicateCurrent });
					this.AddShortcut(SR.Shortcuts_NewScreen, new ShortcutAction[] { ShortcutAction.NewView });
					this.AddShortcut(SR.Shortcuts_CloseCurrent, new ShortcutAction[] { ShortcutAction.CloseCurrent});
					this.AddShortcut(SR.Shortcuts_DragToPanTheDesignSurface, new ShortcutAction[] { ShortcutAction.PanSurface });

					// A single space is not empty, so the row keeps a visible label cell but has
					// empty key text, acting as a blank line.
					this.AddShortcut(" ", new ShortcutAction[] {});
					this.AddShortcut("STORYBOARDS", new ShortcutAction[] { });
					// Some actions appear under more than one label or area on purpose, so the
					// same key text can show on several rows.
					this.AddShortcut("Add Next Step (to End)", new ShortcutAction[] { ShortcutAction.Tab });
					this.AddShortcut("Add Narrative Detail (After Summary)", new ShortcutAction[] { ShortcutAction.Enter });
					this.AddShortcut(SR.Shortcuts_SupressSnapping, new ShortcutAction[] { ShortcutAction.SupressSnapping });
					this.AddShortcut("Go to Next Step", new ShortcutAction[] { ShortcutAction.Tab });
					this.AddShortcut("Move to Step...", new ShortcutAction[] { ShortcutAction.ArrowKeys });
					this.AddShortcut(SR.Shortcuts_ToggleSelectionSelectRange, new ShortcutAction[] { ShortcutAction.ToggleSelection });
					this.AddShortcut("Select by Intersection (Mouse Over Any Part)", new ShortcutAction[] { ShortcutAction.SelectByIntersection });
					this.AddShortcut(SR.Shortcuts_SaveCurrent, new ShortcutAction[] { ShortcutAction.SaveCurrent });
					this.AddShortcut(SR.Shortcuts_DuplicateCurrent, new ShortcutAction[] { ShortcutAction.DuplicateCurrent });
					this.AddShortcut(SR.Shortcuts_NewStoryboard, new ShortcutAction[] { ShortcutAction.NewStoryboard });
					this.AddShortcut(SR.Shortcuts_CloseCurrent, new ShortcutAction[] { ShortcutAction.CloseCurrent});

					this.AddShortcut(" ", new ShortcutAction[] {});
					this.AddShortcut("COMMON", new ShortcutAction[] { });
					this.AddShortcut(SR.Shortcuts_SelectAll, new ShortcutAction[] { ShortcutAction.SelectAll });
					this.AddShortcut("Select None", new ShortcutAction[] { ShortcutAction.SelectNone });
					this.AddShortcut(SR.Shortcuts_ModifyDragConstraintsSnapping, new ShortcutAction[] { ShortcutAction.ModifyDragConstraints });
					this.AddShortcut(SR.Shortcuts_CopySelection, new ShortcutAction[] { ShortcutAction.Copy });
					this.AddShortcut(SR.Shortcuts_CutSelection, new ShortcutAction[] { ShortcutAction.Cut });
					this.AddShortcut(SR.Shortcuts_PasteSelection, new ShortcutAction[] { ShortcutAction.Paste });
					this.AddShortcut(SR.Shortcuts_DuplicateSelection, new ShortcutAction[] { ShortcutAction.Duplicate });
					this.AddShortcut(SR.Shortcuts_TakeSnapshot, new ShortcutAction[] { ShortcutAction.TakeSnapshot });
					this.AddShortcut("Delete", new ShortcutAction[] { ShortcutAction.Delete });
					this.AddShortcut(SR.Shortcuts_UndoLastAction, new ShortcutAction[] { ShortcutAction.Undo });
					this.AddShortcut(SR.Shortcuts_RedoLastAction, new ShortcutAction[] { ShortcutAction.Redo });
					this.AddShortcut(SR.Shortcuts_DuplicateCurrent, new ShortcutAction[] { ShortcutAction.DuplicateCurrent });
					this.AddShortcut(SR.Shortcuts_OpenFile, new ShortcutAction[] { ShortcutAction.OpenFile });
					this.AddShortcut(SR.Shortcuts_SaveCurrent, new ShortcutAction[] { ShortcutAction.SaveCurrent });
					this.AddShortcut(SR.Shortcuts_CloseCurrent, new ShortcutAction[] { ShortcutAction.CloseCurrent});
                    this.AddShortcut(SR.Shortcuts_SwitchBetweenTabs, new ShortcutAction[] { ShortcutAction.SwitchTabs });
					this.AddShortcut(SR.Shortcuts_SaveAll, new ShortcutAction[] { ShortcutAction.SaveAll });
					this.AddShortcut(SR.Shortcuts_CloseAll, new ShortcutAction[] { ShortcutAction.CloseAll });
					this.AddShortcut("Zoom In", new ShortcutAction[] { ShortcutAction.ZoomIn });
					this.AddShortcut("Zoom Out", new ShortcutAction[] { ShortcutAction.ZoomOut });
					this.AddShortcut("Zoom to Actual Size/100%", new ShortcutAction[] { ShortcutAction.ZoomToActualSize });
					this.AddShortcut(SR.Shortcuts_DragToPanTheDesignSurface, new ShortcutAction[] { ShortcutAction.PanSurface });

					// No spacer or heading precedes these run rows, so they stay under COMMON.
					this.AddShortcut(SR.Shortcuts_RunFromHere, new ShortcutAction[] { ShortcutAction.RunFromHere });
					this.AddShortcut(SR.Shortcuts_RunFromStartState, new ShortcutAction[] { ShortcutAction.RunFromStartState });
					this.AddShortcut(SR.Shortcuts_RunFromProjectHome, new ShortcutAction[] { ShortcutAction.RunFromProjectHome });

					this.AddShortcut(" ", new ShortcutAction[] {});
					this.AddShortcut("INDIGO", new ShortcutAction[] {});
					this.AddShortcut(SR.Shortcuts_ShowAllShortcuts, new ShortcutAction[] { ShortcutAction.ShowShortcutsHelpDialog });
					this.AddShortcut(SR.Shortcuts_Exit, new ShortcutAction[] { ShortcutAction.Exit });
				}
			}
		}

		/// <summary>
		/// Must only be called after ShortcutManager is set; an empty action list still adds a row
		/// with empty key text.
		/// </summary>
		[LocalizationRequired(false)]
		private void AddShortcut(string action, IEnumerable<ShortcutAction> shortcuts)
		{
			// Joins the key text of every action with "/", skipping actions whose text is empty;
			// for Copy, Cut and Paste this gives e.g. "Ctrl+C/Ctrl+X/Ctrl+V".
			string shortcut = string.Empty;

			foreach (var shortcutAction in shortcuts)
			{
				// The same lookup is made again below when text is appended; both calls use the
				// same action.
				string newShortcut = ShortcutManager.ShortcutActionToString(shortcutAction);
				// While the result is still empty, the next text is taken as is, so leading empty
				// texts never produce a stray leading "/".
				shortcut +=
					string.IsNullOrEmpty(shortcut)
						? newShortcut
						: !string.IsNullOrEmpty(newShortcut) ? "/" + ShortcutManager.ShortcutActionToString(shortcutAction) : string.Empty;
			}

			// A row is added whatever the joined text is, which is how headings and spacers get
			// into the list.
			this.Shortcuts.Add(new ShortcutViewModel { Action = action, Shortcut = shortcut });
		}

		/// <summary>
		/// Fires once; the handler unsubscribes itself so the list is not built twice and the app
		/// holds no reference to this view model.
		/// </summary>
		private void OnShortcutsInitialized(object sender, ShortcutInitializedEventArgs e)
		{
			// The manager comes from the event arguments, not from re-reading the App property,
			// and assigning it builds the rows before the handler detaches.
			ShortcutManager = e.ShortcutManager;
			_app.ShortcutsInitialized -= this.OnShortcutsInitialized;
		}

	}
}
