/*
 * Builds the rows of the keyboard-shortcut help and the dialog that shows them. The dialog sets
 * its download link by platform, and ShowDialog gives it a view model in full-listing mode. The
 * view model takes the shortcut manager from the current App: at once if the manager already
 * exists, or else on the first ShortcutsInitialized event, after which it unsubscribes. Assigning
 * the manager fills Shortcuts through AddShortcut, which asks the manager for each action's key
 * text and joins the texts with slashes. If the running application is not an App, no manager is
 * ever assigned and no rows are built.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class HelpShortcutsDialog : ExtendedChildWindow
    {
        public HelpShortcutsDialog()
        {
            InitializeComponent();

            // The cheat-sheet link depends only on EnvironmentHelper.IsMac, so a Mac gets the Mac
            // sheet and every other platform gets the Windows sheet.
            DownloadLink.NavigateUri = new Uri(EnvironmentHelper.IsMac ? SR.UrlCheetSheetMac : SR.UrlCheetSheetWin);
        }

        public static void ShowDialog()
        {
            // listAllShortcuts is true here, so the dialog shows the full sectioned list rather
            // than the four-row short list.
            var dlg = new HelpShortcutsDialog() { DataContext = new HelpShortcutsViewModel(listAllShortcuts: true) };
            dlg.Show();
        }
    }

    public class HelpShortcutsViewModel : Infragistics.Prototypes.Extensions.ViewModelBase
    {
        private readonly App _app;
        private readonly bool _listAllShortcuts;
        private UIActionManager _shortcutManager;

        /// <summary>
        /// With the default of false, the view model builds only the short list of four rows.
        /// </summary>
        public HelpShortcutsViewModel(bool listAllShortcuts = false)
        {
            // The as-cast gives null when the current application is another type; then no
            // collection is created and no event is subscribed.
            _app = Application.Current as App;
            _listAllShortcuts = listAllShortcuts;

            if (_app != null)
            {
                // The collection exists before the manager arrives, so a binding can attach to it
                // early and receive the rows as they are added later.
                Shortcuts = new ObservableCollection<ShortcutViewModel>();
                // The manager may not exist yet when the view model is built; in that case the
                // rows are filled when the App raises ShortcutsInitialized.
                if (_app.ShortcutActionManager == null)
                {
                    _app.ShortcutsInitialized += OnShortcutsInitialized;
                }
                else
                {
                    // Assigning through the property rather than the field runs the setter, which
                    // fills the rows at once.
                    ShortcutManager = _app.ShortcutActionManager;
                }
            }
        }

        /// <summary>
        /// Stays null only when the current application is not App.
        /// </summary>
        public ObservableCollection<ShortcutViewModel> Shortcuts { get; private set; }

        /// <summary>
        /// The setter does more than store the value: each assignment appends a full set of rows
        /// and never clears earlier ones, so assigning twice would list every row twice.
        /// </summary>
        private UIActionManager ShortcutManager
        {
            get
            {
                return _shortcutManager;
            }
            set
            {
                _shortcutManager = value;

                // This creates the collection if the constructor did not, so AddShortcut never
                // adds to a null collection.
                if (Shortcuts == null)
                {
                    Shortcuts = new ObservableCollection<ShortcutViewModel>();
                }

                // The short list has four rows. The full list is grouped into sections: a call
                // with an empty action array gives a row whose Shortcut text is empty, and these
                // rows are used for the caption rows and for the single-space spacer rows.
                if (!_listAllShortcuts)
                {
                    ////Screens
                    AddShortcut(SR.Shortcuts_DrawNewScreenElement, new[] { ShortcutAction.NAVIGATION_TRIGGERED_NEW_ITEM, ShortcutAction.RUBBERBAND_TRIGGERED_NEW_ITEM });
                    AddShortcut(SR.Shortcuts_NewDesign, new[] { ShortcutAction.FILE_NEW });
                    AddShortcut(SR.Shortcuts_SaveCurrent, new[] { ShortcutAction.FILE_SAVE });

                    ////Drag Modification/Constraint Modification
                    AddShortcut(SR.Shortcuts_SupressSnapping, new[] { ShortcutAction.DRAG_DROP_DISABLE_SNAP });
                }
                else
                {
                    ////Screens
                    AddShortcut("SCREENS", new ShortcutAction[] { });
                    // This row joins two actions, so its text comes out as two key texts separated
                    // by a slash, as traced in AddShortcut.
                    AddShortcut(SR.Shortcuts_DrawNewScreenElement, new[] { ShortcutAction.NAVIGATION_TRIGGERED_NEW_ITEM, ShortcutAction.RUBBERBAND_TRIGGERED_NEW_ITEM });

                    ////Drag Modification/Constraint Modification
                    AddShortcut(SR.Shortcuts_SupressSnapping, new[] { ShortcutAction.DRAG_DROP_DISABLE_SNAP });
                    AddShortcut(SR.Shortcuts_ModifyDragConstraintsSnapping, new[] { ShortcutAction.DRAG_DROP_CONTROL_SNAPPING });

                    ////Z Order
                    AddShortcut(SR.Shortcuts_BringToFrontSendToBack, new[] { ShortcutAction.SELECTION_Z_ORDER_BRING_TO_FRONT, ShortcutAction.SELECTION_Z_ORDER_SEND_TO_BACK });
                    AddShortcut(SR.Shortcuts_BringForwardSendBackward, new[] { ShortcutAction.SELECTION_Z_ORDER_BRING_FORWARD, ShortcutAction.SELECTION_Z_ORDER_SEND_BACK });

                    ////Nudge
                    AddShortcut("Nudge 10 Pixels", new[] { ShortcutAction.NUDGE_AMOUNT_10 });

                    ////Selection
                    AddShortcut(SR.Shortcuts_ToggleSelectionSelectRange, new[] { ShortcutAction.POINTER_SELECTION_MODE_TOGGLE });
                    AddShortcut("Select by Intersection (Mouse Over Any Part)", new[] { ShortcutAction.TOGGLE_SELECT_ENCLOSED });

                    ////Group / Ungroup
                    AddShortcut(SR.Shortcuts_Group, new[] { ShortcutAction.GROUP });
                    AddShortcut(SR.Shortcuts_Ungroup, new[] { ShortcutAction.UNGROUP });

                    ////File IO
                    AddShortcut(SR.Shortcuts_SaveCurrent, new[] { ShortcutAction.FILE_SAVE });
                    AddShortcut(SR.Shortcuts_DuplicateCurrent, new[] { ShortcutAction.FILE_DUPLICATE });
                    AddShortcut(SR.Shortcuts_CloseCurrent, new[] { ShortcutAction.FILE_CLOSE });

                    ////Pan
                    AddShortcut(SR.Shortcuts_DragToPanTheDesignSurface, new[] { ShortcutAction.PAN });

                    ////Space
                    AddShortcut(" ", new ShortcutAction[] { });

                    ////STORYBOARDS
                    AddShortcut("STORYBOARDS", new ShortcutAction[] { });

                    ////Steps
                    AddShortcut("Add Next Step (to End)", new[] { ShortcutAction.NAVIGATION_CONTROL_STEP_NEXT_SELECTION });
                    AddShortcut("Add Narrative Detail (After Summary)", new[] { ShortcutAction.ADD_NOTE_ELEMENT });

                    // Labels may repeat across sections, and each call adds its own row, so the
                    // same action can appear more than once in the full list.
                    AddShortcut(SR.Shortcuts_SupressSnapping, new[] { ShortcutAction.DRAG_DROP_DISABLE_SNAP });

                    ////Step nav
                    AddShortcut("Go to Next Step", new[] { ShortcutAction.NAVIGATION_CONTROL_STEP_NEXT_SELECTION });
                    AddShortcut("Move to Step...", new[] { ShortcutAction.NAVIGATION_TRIGGERED_DYNAMIC_STEP });

                    ////Selection
                    AddShortcut(SR.Shortcuts_ToggleSelectionSelectRange, new[] { ShortcutAction.POINTER_SELECTION_MODE_TOGGLE });
                    AddShortcut("Select by Intersection (Mouse Over Any Part)", new[] { ShortcutAction.TOGGLE_SELECT_ENCLOSED });

                    AddShortcut(SR.Shortcuts_SaveCurrent, new[] { ShortcutAction.FILE_SAVE });
                    AddShortcut(SR.Shortcuts_DuplicateCurrent, new[] { ShortcutAction.FILE_DUPLICATE });
                    AddShortcut(SR.Shortcuts_CloseCurrent, new[] { ShortcutAction.FILE_CLOSE });

                    ////Space
                    AddShortcut(" ", new ShortcutAction[] { });

                    ////COMMON
                    AddShortcut("COMMON", new ShortcutAction[] { });

                    ////Selection
                    AddShortcut(SR.Shortcuts_SelectAll, new[] { ShortcutAction.SELECT_ALL });
                    AddShortcut("Select None", new[] { ShortcutAction.SELECT_NONE });
                    AddShortcut(SR.Shortcuts_ModifyDragConstraintsSnapping, new[] { ShortcutAction.DRAG_DROP_CONTROL_SNAPPING });
                    AddShortcut(SR.Shortcuts_CopySelection, new[] { ShortcutAction.CLIPBOARD_COPY });
                    AddShortcut(SR.Shortcuts_CutSelection, new[] { ShortcutAction.CLIPBOARD_CUT });
                    AddShortcut(SR.Shortcuts_PasteSelection, new[] { ShortcutAction.CLIPBOARD_PASTE });
                    AddShortcut(SR.Shortcuts_DuplicateSelection, new[] { ShortcutAction.DUPLICATE });
                    AddShortcut(SR.Shortcuts_TakeSnapshot, new[] { ShortcutAction.CLIPBOARD_COPY_AS_IMAGE });
                    AddShortcut("Delete", new[] { ShortcutAction.DELETE });
                    AddShortcut(SR.Shortcuts_UndoLastAction, new[] { ShortcutAction.UNDO });
                    AddShortcut(SR.Shortcuts_RedoLastAction, new[] { ShortcutAction.REDO });

                    ////File IO
                    AddShortcut(SR.Shortcuts_DuplicateCurrent, new[] { ShortcutAction.FILE_DUPLICATE });
                    AddShortcut(SR.Shortcuts_OpenFile, new[] { ShortcutAction.FILE_OPEN });
                    AddShortcut(SR.Shortcuts_SaveCurrent, new[] { ShortcutAction.FILE_SAVE });
                    AddShortcut(SR.Shortcuts_CloseCurrent, new[] { ShortcutAction.FILE_CLOSE });
                    AddShortcut(SR.Shortcuts_SwitchBetweenTabs, new[] { ShortcutAction.WORKSPACE_SWITCH_TAB });
                    AddShortcut(SR.Shortcuts_SaveAll, new[] { ShortcutAction.FILE_SAVE_ALL });
                    AddShortcut(SR.Shortcuts_CloseAll, new[] { ShortcutAction.FILE_CLOSE_ALL });

                    ////Zoom
                    AddShortcut("Zoom In", new[] { ShortcutAction.ZOOM_IN });
                    AddShortcut("Zoom Out", new[] { ShortcutAction.ZOOM_OUT });
                    AddShortcut("Zoom to Actual Size/100%", new[] { ShortcutAction.ZOOM_ACTUAL_SIZE });
                    AddShortcut(SR.Shortcuts_DragToPanTheDesignSurface, new[] { ShortcutAction.PAN });

                    ////Play
                    AddShortcut(SR.Shortcuts_RunFromHere, new[] { ShortcutAction.PLAY_APPLICATION_STATE_CURRENT });
                    AddShortcut(SR.Shortcuts_RunFromStartState, new[] { ShortcutAction.PLAY_APPLICATION_STATE_START });
                    AddShortcut(SR.Shortcuts_RunFromProjectHome, new[] { ShortcutAction.PLAY_APPLICATION_STATE_HOME });

                    ////Misc
                    AddShortcut(SR.Shortcuts_ToggleGuidesVisibility, new[] { ShortcutAction.TOGGLE_GUIDELINE_VISIBILITY });

                    ////Space
                    AddShortcut(" ", new ShortcutAction[] { });

                    ////INDIGO
                    AddShortcut("INDIGO", new ShortcutAction[] { });

                    ////INDIGO
                    AddShortcut(SR.Shortcuts_NewDesign, new[] { ShortcutAction.FILE_NEW });
                    AddShortcut(SR.Shortcuts_ShowAllShortcuts, new[] { ShortcutAction.APPLICATION_SHOW_SHORTCUT_GUIDE });
                    AddShortcut(SR.Shortcuts_Exit, new[] { ShortcutAction.APPLICATION_EXIT });
                }
            }
        }

        [Infragistics.UX.Logging.LocalizationRequired(false)]
        private void AddShortcut(string action, IEnumerable<ShortcutAction> shortcuts)
        {
            // Starts empty so the first non-empty key text is added without a separator.
            string shortcutString = string.Empty;

            foreach (var shortcut in shortcuts)
            {
                // The manager may return an empty string or null for an action; the next line
                // checks for both.
                var str = ShortcutManager.ShortcutActionToString(shortcut);

                // Key texts are joined with "/", and empty ones are skipped. With key texts "A"
                // and "B" the result is "A/B". With "" and "B" the result is "B", because the
                // accumulator is still empty when "B" arrives. With "A" and "" the result stays
                // "A".
                shortcutString += string.IsNullOrEmpty(shortcutString) ? str : (!string.IsNullOrEmpty(str) ? "/" + ShortcutManager.ShortcutActionToString(shortcut) : string.Empty);
            }

            // Handy is not set, so every row keeps its default value of false.
            this.Shortcuts.Add(new ShortcutViewModel() { Action = action, Shortcut = shortcutString });
        }

        /// <summary>
        /// This runs once the App has its shortcut manager. Assigning the manager fills the rows,
        /// and the handler then unsubscribes so that a later event cannot append a second set.
        /// </summary>
        private void OnShortcutsInitialized(object sender, ShortcutInitializedEventArgs e)
        {
            this.ShortcutManager = e.ShortcutManager;
            _app.ShortcutsInitialized -= OnShortcutsInitialized;
        }
    }

    /// <summary>
    /// The rows are plain property bags with no change notification, so the view reads their values
    /// only when the row is added.
    /// </summary>
    public class ShortcutViewModel
    {
        public string Action { get; set; }

        public bool Handy { get; set; }

        public string Shortcut { get; set; }
    }
}
