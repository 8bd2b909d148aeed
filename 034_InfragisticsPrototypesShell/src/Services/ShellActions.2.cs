/*
 * Maps the shell's commands to handler methods, enable checks and Windows and Mac gestures, then
 * routes each call to the shell services, the active document editor or an event aggregator
 * message. Bind registers the actions on the shared action manager in one pass. It registers the
 * handled actions first, then gesture entries that have no handler, and last it hands the manager
 * to the running App. Enable checks either return true or read the services' current project,
 * document, editor or operation state. Mac menu calls arrive by action name through MacMenuAction
 * and IsMacMenuEnabled, and a flag set around each call lets analytics tell menu use from shortcut
 * use.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Online;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Analytics;
using Action = System.Action;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes.Shell.Services
{
    /// <summary>
    /// Keeps one action manager, taken from the environment services, for its whole lifetime;
    /// ConfigureShortcutHost or a direct Bind call fills it, and Dispose empties it again through
    /// the manager's Unbind.
    /// </summary>
    public class ShellActions : IDisposable
    {
        /// <summary>
        /// Used only by the two directional tab-switch handlers for debug traces.
        /// </summary>
        private readonly static ILog _Log = LogFactory.GetLogger(typeof(ShellActions));

        /// <summary>
        /// Every binding, every lookup by ShortcutAction and the final unbinding go through this
        /// manager.
        /// </summary>
        private readonly UIActionManager _manager;
        private readonly IShellServices _services;
        /// <summary>
        /// Used only to open the shortcuts help dialog.
        /// </summary>
        private readonly IShellDialogServices _shellDialogServices;

        /// <summary>
        /// Set in Bind from Application.Current; it stays null when the running application is not
        /// an App, and then the shortcut notification is skipped.
        /// </summary>
        private App _app;

        /// <summary>
        /// True only while a uiAction.Invoke started by MacMenuAction is running; Track reads it to
        /// choose the Mac menu category over the shortcuts category.
        /// </summary>
        private bool _comesFromMacMenu;

        /// <summary>
        /// services must not be null, because its EnvironmentServices is read here to fetch the
        /// action manager; nothing is bound until Bind runs.
        /// </summary>
        public ShellActions(IShellServices services, IShellDialogServices shellDialogServices)
        {
            this._services = services;
            this._shellDialogServices = shellDialogServices;
            this._manager = services.EnvironmentServices.ActionManager;
        }


        /// <summary>
        /// True once the user profile records a nonzero accepted license agreement version; a zero
        /// version or missing services counts as not accepted. IsMacMenuEnabled requires it for
        /// every action name that parses.
        /// </summary>
        protected bool IsLicenseAgreementShowed
        {
            get
            {
                return this._services != null && this._services.EnvironmentServices.UserRoot.Profile.LicenseAgreementVersionAccepted != 0;
            }
        }

        /// <summary>
        /// Configures the manager's shortcut host before binding, so one call sets up both the
        /// gesture target and the command table.
        /// </summary>
        public void ConfigureShortcutHost(UIElement host)
        {
            this._manager.ConfigureShortcutHost(host);
            this.Bind();
        }

        /// <summary>
        /// Each BindUIAction call pairs a handler with a ShortcutAction and an optional enable
        /// check, then attaches Win and Mac gestures; NoShortcut leaves the action reachable
        /// without a key gesture. Some actions get two gestures on one platform, such as Close with
        /// Ctrl+W and Ctrl+F4 on Windows, and NewScreen with Cmd+N and Cmd+T on Mac.
        /// </summary>
        [LocalizationRequired(false)]
        public void Bind()
        {
            this._manager
                .BindUIAction(this.ShowHelpAbout, ShortcutAction.ShowHelpAbout, this.CanShowHelpAbout)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.CheckForUpdates, ShortcutAction.CheckForUpdates, this.CanCheckForUpdates)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ExportCurrentDesign, ShortcutAction.ExportCurrentDesign, this.CanExportCurrentDesign)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ExportCurrentProject, ShortcutAction.ExportEntireProject, this.CanExportCurrentProject)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ShareCurrentDesign, ShortcutAction.ShareCurrentDesign, this.CanShareCurrentDesign)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ShareCurrentProject, ShortcutAction.ShareEntireProject, this.CanShareCurrentProject)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ShowProductInfo, ShortcutAction.ShowProductInfo, this.CanShowProductInfo)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ShowProductBlog, ShortcutAction.ShowProductBlog, this.CanShowProductBlog)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.ShowProductForum, ShortcutAction.ShowProductForum, this.CanShowProductForum)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.FollowOnTwitter, ShortcutAction.FollowOnTwitter, this.CanFollowOnTwitter)
                .NoShortcut()
                ;
            // NewScreen is registered as NewView and is enabled only while no interactive
            // operation is running, through IsTransactionInProgress.
            this._manager
                .BindUIAction(this.NewScreen, ShortcutAction.NewView, CanNewScreen)
                .WinShortcut(ModifierKeys.Control, Key.N)
                .MacShortcut(ModifierKeys.Apple, Key.N)
                .MacShortcut(ModifierKeys.Apple, Key.T)
                ;
            this._manager
                .BindUIAction(this.NewStoryboard, ShortcutAction.NewStoryboard, CanNewStoryboard)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Alt, Key.N)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Alt, Key.N)
                ;
            this._manager
                .BindUIAction(this.DuplicateCurrent, ShortcutAction.DuplicateCurrent, CanDuplicateCurrent)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.N)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.N)
                ;
            // Like TakeSnapshot, Exit, ShowShortcutsHelpDialog and the three Run bindings,
            // OpenFile is bound without an enable check.
            this._manager
                .BindUIAction(this.OpenFile, ShortcutAction.OpenFile)
                .WinShortcut(ModifierKeys.Control, Key.O)
                .MacShortcut(ModifierKeys.Apple, Key.O)
                ;
            this._manager
                .BindUIAction(this.TakeSnapshot, ShortcutAction.TakeSnapshot)
                .WinShortcut(ModifierKeys.Control, Key.R)
                .MacShortcut(ModifierKeys.Apple, Key.R)
                ;
            this._manager
                .BindUIAction(this.Save, ShortcutAction.SaveCurrent, CanSave)
                .WinShortcut(ModifierKeys.Control, Key.S)
                .MacShortcut(ModifierKeys.Apple, Key.S)
                ;
            this._manager
                .BindUIAction(this.SaveAs, ShortcutAction.SaveAs, CanSaveAs)
                .NoShortcut()
                ;
            this._manager
                .BindUIAction(this.SaveAll, ShortcutAction.SaveAll, CanSaveAll)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.S)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.S)
                ;
            this._manager
                .BindUIAction(this.Close, ShortcutAction.CloseCurrent, CanClose)
                .WinShortcut(ModifierKeys.Control, Key.W)
                .WinShortcut(ModifierKeys.Control, Key.F4)
                .MacShortcut(ModifierKeys.Apple, Key.W)
                ;
            this._manager
                .BindUIAction(this.CloseAll, ShortcutAction.CloseAll, CanCloseAll)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.W)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.W)
                ;
            this._manager
                .BindUIAction(this.Exit, ShortcutAction.Exit)
                .WinShortcut(ModifierKeys.Alt, Key.F4)
                .MacShortcut(ModifierKeys.Apple, Key.Q)
                ;
            this._manager
                .BindUIAction(this.Undo, ShortcutAction.Undo, this.CanUndo)
                .WinShortcut(ModifierKeys.Control, Key.Z)
                .MacShortcut(ModifierKeys.Apple, Key.Z)
                ;
            this._manager
                .BindUIAction(this.Redo, ShortcutAction.Redo, this.CanRedo)
                .WinShortcut(ModifierKeys.Control, Key.Y)
                .MacShortcut(ModifierKeys.Apple, Key.Y)
                ;
            this._manager
                .BindUIAction(this.Cut, ShortcutAction.Cut, this.CanCut)
                .WinShortcut(ModifierKeys.Control, Key.X)
                .MacShortcut(ModifierKeys.Apple, Key.X)
                ;
            this._manager
                .BindUIAction(this.Copy, ShortcutAction.Copy, this.CanCopy)
                .WinShortcut(ModifierKeys.Control, Key.C)
                .MacShortcut(ModifierKeys.Apple, Key.C)
                ;
            this._manager
                .BindUIAction(this.Paste, ShortcutAction.Paste, this.CanPaste)
                .WinShortcut(ModifierKeys.Control, Key.V)
                .MacShortcut(ModifierKeys.Apple, Key.V)
                ;
            this._manager
                .BindUIAction(this.SelectAll, ShortcutAction.SelectAll, this.CanSelectAll)
                .WinShortcut(ModifierKeys.Control, Key.A)
                .MacShortcut(ModifierKeys.Apple, Key.A)
                ;
            // SelectNone uses HasSelectionOnEditor as its check, as do Delete and the four z-order
            // actions below, so all of them need a non-empty selection in the active editor.
            this._manager
                .BindUIAction(this.SelectNone, ShortcutAction.SelectNone, this.HasSelectionOnEditor)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.A)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.A)
                ;
            this._manager
                .BindUIAction(this.Duplicate, ShortcutAction.Duplicate, this.CanDuplicate)
                .WinShortcut(ModifierKeys.Control, Key.D)
                .MacShortcut(ModifierKeys.Apple, Key.D)
                ;
            this._manager
                .BindUIAction(this.ShowShortcutsHelpDialog, ShortcutAction.ShowShortcutsHelpDialog)
                .WinShortcut(ModifierKeys.Control, Key.K)
                .MacShortcut(ModifierKeys.Apple, Key.K)
                ;
            this._manager
                .BindUIAction(this.Delete, ShortcutAction.Delete, HasSelectionOnEditor)
                .NoShortcut(); // on the editor itself...
            // The zoom actions get no gesture here; their Ctrl or Cmd plus, minus and 1 gestures
            // are registered further down as unmapped entries.
            this._manager
                .BindUIAction(this.ZoomIn, ShortcutAction.ZoomIn, this.CanZoomIn)
                .NoShortcut();
            this._manager
                .BindUIAction(this.ZoomOut, ShortcutAction.ZoomOut, this.CanZoomOut)
                .NoShortcut();
            this._manager
                .BindUIAction(this.ZoomToActualSize, ShortcutAction.ZoomToActualSize, this.CanZoomToActualSize)
                .NoShortcut();
            this._manager
                .BindUIAction(this.BringToFront, ShortcutAction.BringToFront, this.HasSelectionOnEditor)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.Up)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.Up) 
                ;
            this._manager
                .BindUIAction(this.BringForward, ShortcutAction.BringForward, HasSelectionOnEditor)
                .WinShortcut(ModifierKeys.Control, Key.Up)
                .MacShortcut(ModifierKeys.Apple, Key.Up) 
                ;
            this._manager
                .BindUIAction(this.SendToBack, ShortcutAction.SendToBack, HasSelectionOnEditor)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.Down)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.Down) 
                ;
            this._manager
                .BindUIAction(this.SendBackward, ShortcutAction.SendBackward, HasSelectionOnEditor)
                .WinShortcut(ModifierKeys.Control, Key.Down)
                .MacShortcut(ModifierKeys.Apple, Key.Down) 
                ;
            // Both platforms use Control+Tab here; the Mac gesture does not use the Apple
            // modifier.
            this._manager
                .BindUIAction(this.SwitchTabs, ShortcutAction.SwitchTabs, CanSwitchTabs)
                .WinShortcut(ModifierKeys.Control, Key.Tab)
                .MacShortcut(ModifierKeys.Control, Key.Tab)
                ;
            this._manager
                .BindUIAction(this.SwitchTabsRightToLeft, ShortcutAction.SwitchTabsRightToLeft, CanSwitchTabsRightToLeft)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.Tab)
                .NoShortcut()
                ;
            // Has no gesture and always reports enabled; its handler publishes the SwitchTabEvent
            // with Released set.
            this._manager
                .BindUIAction(this.SwitchTabsRelease, ShortcutAction.SwitchTabsRelease, CanReleaseSwitchTabs)
                .NoShortcut()
                ;


            // The three Run bindings share one handler; Run tells them apart by the modifiers held
            // when it executes, not by which action fired.
            this._manager
                .BindUIAction(this.Run, ShortcutAction.RunFromProjectHome)
                .WinShortcut(ModifierKeys.None, Key.F5)
                .MacShortcut(ModifierKeys.None, Key.F5)
                ;
            this._manager
                .BindUIAction(this.Run, ShortcutAction.RunFromStartState)
                .WinShortcut(ModifierKeys.Shift, Key.F5)
                .MacShortcut(ModifierKeys.Shift, Key.F5)
                ;
            this._manager
                .BindUIAction(this.Run, ShortcutAction.RunFromHere)
                .WinShortcut(ModifierKeys.Control, Key.F5)
                .MacShortcut(ModifierKeys.Control, Key.F5)
                ;

            // From here on, BindUnmappedAction registers ShortcutAction entries that carry gesture
            // text but no handler and no enable check. Gestures are given as modifier keys or as
            // plain strings such as Click, Drag or Arrow.
            this._manager
                .BindUnmappedAction(ShortcutAction.QuickAddNewScreenElement)
                .WinShortcut(ModifierKeys.Alt, "Click")
                .MacShortcut(ModifierKeys.Alt, "Click")
                ;

            this._manager
                .BindUnmappedAction(ShortcutAction.Nudge)
                .WinShortcut(ModifierKeys.Shift, "Arrow")
                .MacShortcut(ModifierKeys.Shift, "Arrow")
                ;
            this._manager
                .BindUnmappedAction(ShortcutAction.DrawNewScreenElement)
                .WinShortcut(ModifierKeys.Alt, "Drag")
                .MacShortcut(ModifierKeys.Alt, "Drag")
                ;
            this._manager
                .BindUnmappedAction(ShortcutAction.PanSurface)
                .WinShortcut("Space", "Drag")
                .MacShortcut("Space", "Drag")
                ;
            this._manager
                .BindUnmappedAction(ShortcutAction.ToggleSelection)
                .WinShortcut(ModifierKeys.Control, "Click")
                .MacShortcut(ModifierKeys.Apple, "Click")
                ;

            this._manager
                .BindUnmappedAction(ShortcutAction.Group)
                .WinShortcut(ModifierKeys.Control, Key.G)
                .MacShortcut(ModifierKeys.Apple, Key.G)
                ;
            this._manager
                .BindUnmappedAction(ShortcutAction.Ungroup)
                .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.G)
                .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.G)
                ;

            //"TabKey"
            this._manager
                .BindUnmappedAction(ShortcutAction.Tab)
                .WinShortcut("Tab")
                .MacShortcut("Tab")
                ;
            //"Enter"
            this._manager
                .BindUnmappedAction(ShortcutAction.Enter)
                .WinShortcut("Enter")
                .MacShortcut("Enter")
                ;
            //"Arrow Keys"
            this._manager
                .BindUnmappedAction(ShortcutAction.ArrowKeys)
                .WinShortcut("Arrow Keys")
                .MacShortcut("Arrow Keys")
                ;
            //"Delete"
            this._manager
                .BindUnmappedAction(ShortcutAction.Delete)
                .WinShortcut("Delete")
                .MacShortcut("Delete")
                ;
            //Ctrl + "Plus "
            this._manager
                .BindUnmappedAction(ShortcutAction.ZoomIn)
                .WinShortcut("Ctrl", "+")
                .MacShortcut("⌘", "+")
                ;
            //Ctrl + "Minus "
            this._manager
                .BindUnmappedAction(ShortcutAction.ZoomOut)
                .WinShortcut("Ctrl", "-")
                .MacShortcut("⌘", "-")
                ;
            //CTL-1
            this._manager
                .BindUnmappedAction(ShortcutAction.ZoomToActualSize)
                .WinShortcut("Ctrl", "1")
                .MacShortcut("⌘", "1")
                ;

            //"Shift + Drag"
            this._manager
                .BindUnmappedAction(ShortcutAction.SelectByIntersection)
                .WinShortcut(ModifierKeys.Shift, "Drag")
                .MacShortcut("⇧", "Drag")
                ;
            // In this entry and the next, the gesture text puts Drag before the modifier.
            this._manager
                .BindUnmappedAction(ShortcutAction.SupressSnapping)
                .WinShortcut("Drag", "Ctrl")
                .MacShortcut("Drag", "⌘")
                ;
            this._manager
                .BindUnmappedAction(ShortcutAction.ModifyDragConstraints)
                .WinShortcut("Drag", "Shift")
                .MacShortcut("Drag", "⇧")
                ;

            // Runs after every binding, so the App is notified only once the full set is
            // registered.
            this._app = Application.Current as App;
            if (this._app != null)
            {
                this._app.NotifyShortcutsInitialized(this._manager);
            }
        }

        /// <summary>
        /// Publishes a SwitchTabEvent with Released set and no direction argument, apart from the
        /// directional events sent by SwitchTabs and SwitchTabsRightToLeft.
        /// </summary>
        public void SwitchTabsRelease()
        {
            this._services.EventAggregator.GetEvent<SwitchTabEvent>().Publish(new SwitchTabEventArgs(){Released = true});
        }

        public bool CanReleaseSwitchTabs()
        {
            return true;
        }

        /// <summary>
        /// Nothing here tracks the current tab; the event carries only the left-to-right direction,
        /// and CanSwitchTabs always allows it.
        /// </summary>
        public void SwitchTabs()
        {
            _Log.Debug("Switch Tabs !!");
            this._services.EventAggregator.GetEvent<SwitchTabEvent>().Publish(new SwitchTabEventArgs(FlowDirection.LeftToRight));
        }

        public bool CanSwitchTabs()
        {
            return true;
        }

        /// <summary>
        /// Mirror of SwitchTabs, but the event carries the right-to-left direction.
        /// </summary>
        public void SwitchTabsRightToLeft()
        {
            _Log.Debug("SwitchTabsRightToLeft !!");
            this._services.EventAggregator.GetEvent<SwitchTabEvent>().Publish(new SwitchTabEventArgs(FlowDirection.RightToLeft));
        }

        public bool CanSwitchTabsRightToLeft()
        {
            return true;
        }

        /// <summary>
        /// The zoom checks and actions read ActiveDocumentEditor on every call; with no active
        /// editor the checks return false and the actions do nothing.
        /// </summary>
        public bool CanZoomToActualSize()
        {
            var editor = this._services.ActiveDocumentEditor;
            return editor != null && editor.CanZoomToActualSize;
        }

        public void ZoomToActualSize()
        {
            var editor = this._services.ActiveDocumentEditor;
            if (editor != null)
            {
                editor.ZoomToActualSize();
            }
        }

        public bool CanZoomOut()
        {
            var editor = this._services.ActiveDocumentEditor;
            return editor != null && editor.CanZoomOut;
        }

        public bool CanZoomIn()
        {
            var editor = this._services.ActiveDocumentEditor;
            return editor != null && editor.CanZoomIn;
        }

        public void ZoomOut()
        {
            var editor = this._services.ActiveDocumentEditor;
            if (editor != null)
            {
                editor.ZoomOut();
            }
        }

        public void ZoomIn()
        {
            var editor = this._services.ActiveDocumentEditor;
            if (editor != null)
            {
                editor.ZoomIn();
            }
        }

        /// <summary>
        /// The link actions always report enabled, and each opens the URI built from its SR string
        /// through HyperlinkLoader.
        /// </summary>
        public bool CanFollowOnTwitter()
        {
            return true;
        }

        public void FollowOnTwitter()
        {
            HyperlinkLoader.Open(new Uri(SR.UrlTwitter));
        }


        public bool CanShowProductForum()
        {
            return true;
        }

        public void ShowProductForum()
        {
            HyperlinkLoader.Open(new Uri(SR.UrlProductForum));
        }


        public bool CanShowProductBlog()
        {
            return true;
        }

        public void ShowProductBlog()
        {
            HyperlinkLoader.Open(new Uri(SR.UrlProductBlog));
        }


        public bool CanShowProductInfo()
        {
            return true;
        }

        public void ShowProductInfo()
        {
            HyperlinkLoader.Open(new Uri(SR.UrlProductInfo));
        }

        /// <summary>
        /// Repeats the active-project test from CanShareCurrentProject, so a direct call with no
        /// project publishes nothing.
        /// </summary>
        public void ShareCurrentProject()
        {
            if (this._services.ActiveProject != null)
            {
                this._services.EventAggregator.GetEvent<ShareCurrentProjectEvent>().Publish(new EventArgs());
            }
        }

        public bool CanShareCurrentProject()
        {
            return this._services != null && this._services.ActiveProject != null;
        }		

        /// <summary>
        /// Sharing needs the active document's Content to be a Page; content of any other type
        /// keeps both this method and CanShareCurrentDesign inactive.
        /// </summary>
        public void ShareCurrentDesign()
        {
            if (this._services.ActiveDocument != null && this._services.ActiveDocument.Content is Page)
            {
                this._services.EventAggregator.GetEvent<ShareCurrentDesignEvent>().Publish(new EventArgs());
            }
        }

        public bool CanShareCurrentDesign()
        {
            return this._services != null && this._services.ActiveDocument != null && this._services.ActiveDocument.Content is Page;
        }		

        public bool CanExportCurrentProject()
        {
            return this._services != null && this._services.ActiveProject != null;
        }

        public void ExportCurrentProject()
        {
            if (this._services.ActiveProject != null)
            {
                this._services.EventAggregator.GetEvent<ExportCurrentProjectEvent>().Publish(new EventArgs());
            }
        }

        /// <summary>
        /// Unlike sharing, exporting the current design needs only an active document, whatever its
        /// content type.
        /// </summary>
        public bool CanExportCurrentDesign()
        {
            return this._services != null && this._services.ActiveDocument != null;
        }

        public void ExportCurrentDesign()
        {
            if (this._services.ActiveDocument != null)
            {
                this._services.EventAggregator.GetEvent<ExportCurrentDesignEvent>().Publish(new EventArgs());
            }
        }

        public bool CanCheckForUpdates()
        {
            return true;
        }

        /// <summary>
        /// This handler and ShowHelpAbout only publish an event with empty EventArgs; the
        /// subscribers do the work.
        /// </summary>
        public void CheckForUpdates()
        {
            this._services.EventAggregator.GetEvent<CheckForUpatesEvent>().Publish(new EventArgs());
        }

        public void ShowHelpAbout()
        {
            this._services.EventAggregator.GetEvent<ShowHelpAboutEvent>().Publish(new EventArgs());
        }

        public bool CanShowHelpAbout()
        {
            return true;
        }

        /// <summary>
        /// Returns without opening the dialog while an interactive operation is in progress, even
        /// though its binding has no enable check.
        /// </summary>
        public void ShowShortcutsHelpDialog()
        {
            if (this._services.IsInteractiveOperationInProgress)
            {
                return;
            }

            this._shellDialogServices.ShowShortcutsHelpDialog();
        }

        /// <summary>
        /// Tracing the bound gestures: F5 with no Ctrl or Shift gives Run(true, false). Shift+F5
        /// gives Run(true, true), Ctrl+F5 gives Run(false, true), and Ctrl+Shift+F5 gives Run(true,
        /// true). The result depends only on the modifiers held at call time, so a call made with
        /// no keys held always takes the first branch.
        /// </summary>
        public void Run()
        {
            var modifiers = Keyboard.Modifiers;
            if ((modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == ModifierKeys.None)
            {
                this._services.Run(true, false);
            }
            else
            {
                this._services.Run((modifiers & ModifierKeys.Shift) != ModifierKeys.None, true);
            }
        }

        public void Exit()
        {
            this._services.Exit(false);
        }

        /// <summary>
        /// Duplicates like DuplicateCurrent, but always files the analytics under the project home
        /// category instead of the shortcut or Mac menu category.
        /// </summary>
        public void DuplicateCurrentFromMenu()
        {
            this._services.DuplicateCurrent();
            Track(this.GetDuplicateAction(), AnalyticsTracker.CProjectHome);
        }

        /// <summary>
        /// Tracks after duplicating, so GetDuplicateAction reads whichever document is active once
        /// DuplicateCurrent returns; if none is active, nothing is tracked.
        /// </summary>
        public void DuplicateCurrent()
        {
            this._services.DuplicateCurrent();
            Track(this.GetDuplicateAction());
        }

        /// <summary>
        /// Reads the active document through EnvironmentServices and also requires that no
        /// interactive operation is in progress.
        /// </summary>
        public bool CanDuplicateCurrent()
        {
            if (this._services == null)
            {
                return false;
            }

            return this._services.EnvironmentServices.ActiveDocument != null
                && !this._services.IsInteractiveOperationInProgress;
        }

        /// <summary>
        /// Both new-item checks return true only when services exist and no interactive operation
        /// is in progress.
        /// </summary>
        public bool CanNewScreen()
        {
            return this.IsTransactionInProgress();
        }

        public bool CanNewStoryboard()
        {
            return this.IsTransactionInProgress();
        }

        public void CloseAll()
        {
            this._services.CloseAllProjects();
        }

        public void NewScreen()
        {
            this._services.NewView();
            Track(AnalyticsTracker.ANewScreen);
        }

        public void NewStoryboard()
        {
            this._services.NewFlow();
            Track(AnalyticsTracker.ANewStoryboard);
        }

        /// <summary>
        /// These creation helpers for a given project are not bound to any action and are not
        /// tracked; NewCustomControl calls the services' NewScreenPart.
        /// </summary>
        public void NewView(Project project)
        {
            this._services.NewView(project);
        }

        public void NewFlow(Project project)
        {
            this._services.NewFlow(project);
        }

        public void NewCustomControl(Project project)
        {
            this._services.NewScreenPart(project);
        }

        /// <summary>
        /// Defers entirely to the services' own CanSave once services exist.
        /// </summary>
        public bool CanSave()
        {
            return this._services != null && this._services.CanSave();
        }

        public void TakeSnapshot()
        {
            this._services.TakeSnapshot();
        }

        public void Save()
        {
            this._services.Save();
        }

        public void SaveAll()
        {
            this._services.SaveAllProjects();
        }

        public void SaveAs()
        {
            this._services.SaveAs();
        }

        public bool CanSaveAs()
        {
            return this._services != null && this._services.ActiveDocument != null;
        }

        public bool CanCloseAll()
        {
            return this._services != null && this._services.ActiveProject != null;
        }

        /// <summary>
        /// Needs an active project and at least one open document that is modified or new. An empty
        /// OpenDocuments list gives false because Any finds nothing; two open documents with one
        /// marked IsNew give true.
        /// </summary>
        public bool CanSaveAll()
        {
            if (this._services != null && this._services.ActiveProject != null)
            {
                return this._services.EnvironmentServices.OpenDocuments.Any(x => x.IsModified || x.IsNew);
            }

            return false;
        }

        public bool CanClose()
        {
            return this._services != null && this._services.ActiveDocument != null;
        }


        /// <summary>
        /// Queues the open on the application dispatcher with BeginInvoke, so OpenAndActivate runs
        /// after the current input handling returns rather than inside it.
        /// </summary>
        public void OpenFile()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this._services.OpenAndActivate();

            });
        }

        /// <summary>
        /// Closes the active document when there is one and otherwise the active project; CanClose
        /// enables the binding only when a document is active.
        /// </summary>
        public void Close()
        {
            if (this._services.ActiveDocument != null)
            {
                this._services.CloseActiveDocument();
            }
            else
            {
                
                this._services.CloseActiveProject();
            }
        }

        /// <summary>
        /// Undo and the editing commands below pass straight to the services with no checks of
        /// their own; their bindings use the matching Can methods.
        /// </summary>
        public void Undo()
        {
            this._services.Undo();
        }
        public void Redo()
        {
            this._services.Redo();
        }


        public void Cut()
        {
            this._services.Cut();
        }

        public void Copy()
        {
            this._services.Copy();
        }

        public void Paste()
        {
            this._services.Paste();
        }

        public void Duplicate()
        {
            this._services.Duplicate();
        }

        public void Delete()
        {
            this._services.Delete();
        }

        public void SelectAll()
        {
            this._services.SelectAll();
        }

        public void SelectNone()
        {
            this._services.SelectNone();
        }

        public void BringToFront()
        {
            this._services.BringToFront();
        }

        public void BringForward()
        {
            this._services.BringForward();
        }

        public void SendToBack()
        {
            this._services.SendToBack();
        }

        public void SendBackward()
        {
            this._services.SendBackward();
        }

        /// <summary>
        /// Reaches the editor through the active document's DocumentEditor cast to IDocumentEditor
        /// rather than through ActiveDocumentEditor; an editor of any other type gives false.
        /// </summary>
        public bool CanUndo()
        {
            OpenItem item = this._services.EnvironmentServices.ActiveDocument;
            if (item != null)
            {
                IDocumentEditor editor = this._services.EnvironmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
                return editor != null && editor.CanUndo;

            }
            return false;
        }

        public bool CanRedo()
        {
            var editor = this._services.ActiveDocumentEditor;

            return editor != null && editor.CanRedo;
        }

        public bool CanCut()
        {
            var editor = this._services.ActiveDocumentEditor;

            return editor != null && editor.CanCut;
        }

        public bool CanCopy()
        {
            var editor = this._services.ActiveDocumentEditor;

            return editor != null && editor.CanCopy;
        }

        public bool CanPaste()
        {
            var editor = this._services.ActiveDocumentEditor;

            return editor != null && editor.CanPaste;
        }

        /// <summary>
        /// Enabled whenever an editor is active, with no check of its selection or content.
        /// </summary>
        public bool CanSelectAll()
        {
            return this._services.ActiveDocumentEditor != null;
        }

        public bool CanDuplicate()
        {
            var editor = this._services.ActiveDocumentEditor;
            return editor != null && editor.CanDuplicate;
        }

        /// <summary>
        /// Requires an active editor with a non-empty selection; ActiveDocumentEditor is read
        /// twice, once for the null test and once for IsSelectionEmpty.
        /// </summary>
        public bool HasSelectionOnEditor()
        {
            return this._services.ActiveDocumentEditor != null && !this._services.ActiveDocumentEditor.IsSelectionEmpty;
        }

        #region IDisposable
        /// <summary>
        /// Releases every binding through Unbind; the logger and the App reference are left as they
        /// are.
        /// </summary>
        public void Dispose()
        {
            this.Unbind();
        }
        #endregion

        #region Mac OS menu wire
        /// <summary>
        /// Parses the menu name case-insensitively, so "saveall" matches SaveAll, and then invokes
        /// the bound action with _comesFromMacMenu set for the whole call. The name must match a
        /// ShortcutAction member, not the handler's method name. Names that fail to parse, or that
        /// have no bound action, are ignored.
        /// </summary>
        public void MacMenuAction(string action)
        {
            ShortcutAction actionEnum;
            if (Enum.TryParse<ShortcutAction>(action, true, out actionEnum))
            {
                var uiAction = this._manager.GetUiAction(actionEnum);
                if (uiAction != null)
                {
                    this._comesFromMacMenu = true;
                    uiAction.Invoke();
                    this._comesFromMacMenu = false;
                }
            }
        }

        /// <summary>
        /// Checks in order: more than one open popup disables every item, and a single popup does
        /// not. A name that fails to parse is enabled. A parsed name with no bound action depends
        /// only on the license flag. Otherwise both the license flag and the action's IsEnabled
        /// must be true.
        /// </summary>
        public bool IsMacMenuEnabled(string action)
        {
            //do not allow the current menu to be active when some Popup is open
            if (VisualTreeHelper.GetOpenPopups().Count() > 1)
            {
                return false;
            }

            ShortcutAction actionEnum;
            if (Enum.TryParse<ShortcutAction>(action, true, out actionEnum))
            {
                var uiAction = this._manager.GetUiAction(actionEnum);
                if (uiAction != null)
                {
                    return this.IsLicenseAgreementShowed && uiAction.IsEnabled;
                }

                return this.IsLicenseAgreementShowed;
            }

            return true;
        }
        #endregion

        #region private implementation

        /// <summary>
        /// Skips the call when the action manager obtained at construction was null.
        /// </summary>
        private void Unbind()
        {
            if (this._manager != null)
            {
                this._manager.Unbind();
            }
        }

        /// <summary>
        /// Returns true when services exist and no interactive operation is in progress;
        /// CanNewScreen and CanNewStoryboard return this value directly.
        /// </summary>
        private bool IsTransactionInProgress()
        {
            return this._services != null && !this._services.IsInteractiveOperationInProgress;
        }

        /// <summary>
        /// A null action is dropped. With no category given, the Mac menu flag chooses it:
        /// NewScreen started through MacMenuAction files ANewScreen under CMacAppMenu, while the
        /// same call from Ctrl+N files it under CShortcuts. A category passed in, as
        /// DuplicateCurrentFromMenu does, overrides both.
        /// </summary>
        private void Track(AnalyticsTracker.Action action, AnalyticsTracker.Category category = null)
        {
            if (action == null)
                return;

            if (category == null)
                category = this._comesFromMacMenu ? AnalyticsTracker.CMacAppMenu : AnalyticsTracker.CShortcuts;

            AnalyticsTracker.Track(category, action);
        }

        /// <summary>
        /// An active document whose Content is not a Flow counts as a screen duplicate and a Flow
        /// counts as a storyboard duplicate; with no active document the result is null, which
        /// Track ignores.
        /// </summary>
        private AnalyticsTracker.Action GetDuplicateAction()
        {
            if (this._services.ActiveDocument != null)
                if (!(this._services.ActiveDocument.Content is Flow))
                    return AnalyticsTracker.ADuplicateScreen;
                else
                    return AnalyticsTracker.ADuplicateStoryboard;

            return null;
        }

        #endregion
    }
}
