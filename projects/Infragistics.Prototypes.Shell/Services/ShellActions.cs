/*
 * Connects shell commands to a UI action manager shared through the environment services, and
 * carries each one out by calling the shell services or by publishing an event on their event
 * aggregator. ConfigureShortcutHost sets up the key host and then calls Bind. Bind registers each
 * handler with its Can check and its Windows and Mac key chords, adds display-only entries for
 * mouse and key gestures, and then notifies the running App. Mac menu calls arrive through
 * MacMenuAction and IsMacMenuEnabled, which parse an action name and look up the registered
 * action. A flag set during MacMenuAction decides which analytics category Track uses. Dispose
 * unbinds through the manager.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Page = Infragistics.Prototypes.Model.Views.Page;
using Control = System.Windows.Controls.Control;
using Enum = System.Enum;
namespace Infragistics.Prototypes.Shell.Services
{
    /// <summary>
    /// Holds no document state of its own. Every check reads the live active project, document and
    /// editor from the shell services, so the results change as the user switches tabs.
    /// </summary>
    public class ShellActions : IDisposable
    {
        /// <summary>
        /// Read from the environment services in the constructor rather than created here, so
        /// anything else holding that manager shares it. Unbind clears bindings on it.
        /// </summary>
        private readonly UIActionManager      _manager;
        private readonly IShellServices       _services;
        private readonly IShellDialogServices _shellDialogServices;
        /// <summary>
        /// Set only in Bind. It is null when the current application object is not of type App.
        /// </summary>
        private          App                  _app;
        /// <summary>
        /// True only while MacMenuAction is invoking an action. Track reads it to file analytics
        /// under the Mac menu category instead of the shortcuts category.
        /// </summary>
        private          bool                 _comesFromMacMenu;
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ShellActions));

        /// <summary>
        /// services and its EnvironmentServices must be non-null here, because the action manager
        /// is read from them at once and a null would throw before anything is bound.
        /// </summary>
        public ShellActions(IShellServices services, IShellDialogServices shellDialogServices)
        {
            this._services           = services;
            this._shellDialogServices= shellDialogServices;
            this._manager            = this._services.EnvironmentServices.ActionManager;
            
        }

        #region Properties

        /// <summary>
        /// False when services are missing or the profile's accepted agreement version is 0. Any
        /// non-zero version counts as accepted, and IsMacMenuEnabled uses this to disable Mac menu
        /// items.
        /// </summary>
        protected bool IsLicenseAgreementShowed
        {
            get { return this._services != null && this._services.EnvironmentServices.UserRoot.Profile.LicenseAgreementVersionAccepted != 0; }
        }

        #endregion
        #region Methods
 
        /// <summary>
        /// Configures the shortcut host and binds the UI actions.
        /// </summary>
        public void ConfigureShortcutHost(UIElement host)
        {

            // Host setup comes first and every action is registered right after it, so each call
            // to this method runs Bind again.
            this._manager.ConfigureShortcutHost(host);
            this.Bind();
        }

        /// <summary>
        /// Each BindUIAction call pairs a handler with a ShortcutAction key and, where one is
        /// given, a Can method as the third argument. NoShortcut marks entries with no key chord.
        /// Windows and Mac chords are listed separately because Mac uses the Apple modifier where
        /// Windows uses Control. OpenFile, TakeSnapshot, Exit, the three Run entries, the shortcuts
        /// help and the guides toggle get no Can method from this class.
        /// </summary>
        [LocalizationRequired(false)]
        public void Bind()
        {
            #region Help
            // Help and community entries are menu-only with no chord. Their Can checks mostly
            // return true, while the export and share checks need an active project or document.
            this._manager.BindUIAction(this.ShowHelpAbout     , ShortcutAction.ShowHelpAbout, this.CanShowHelpAbout).NoShortcut();
            this._manager.BindUIAction(this.CheckForUpdates   , ShortcutAction.CheckForUpdate, this.CanCheckForUpdates).NoShortcut();
            this._manager.BindUIAction(this.ExportCurrentDesign, ShortcutAction.ExportCurrentItem, this.CanExportCurrentDesign).NoShortcut();
            this._manager.BindUIAction(this.ExportCurrentProject, ShortcutAction.ExportCurrentProject, this.CanExportCurrentProject).NoShortcut();

            this._manager.BindUIAction(this.ShareCurrentDesign    , ShortcutAction.ShareCurrentDesign, this.CanShareCurrentDesign).NoShortcut();
            this._manager.BindUIAction(this.ShareCurrentProject, ShortcutAction.ShareCurrentProject, this.CanShareCurrentProject).NoShortcut();

            this._manager.BindUIAction(this.ShareCurrentProjectAsScreenpart, ShortcutAction.ShareCurrentProjectAsScreenpart, this.CanShareCurrentProjectAsScreenpart)
                         .NoShortcut();
            this._manager.BindUIAction(this.ShareCurrentDesignAsScreenpart, ShortcutAction.ShareCurrentDesignAsScreenpart, this.CanShareCurrentDesignAsScreenpart).NoShortcut();
            this._manager.BindUIAction(this.ShowProductInfo     , ShortcutAction.ProductInfo, this.CanShowProductInfo     ).NoShortcut();
            this._manager.BindUIAction(this.ShowProductBlog     , ShortcutAction.ProductBlog, this.CanShowProductBlog     ).NoShortcut();
            this._manager.BindUIAction(this.ShowProductForum    , ShortcutAction.ProductForum, this.CanShowProductForum    ).NoShortcut();
            this._manager.BindUIAction(this.FollowOnTwitter     , ShortcutAction.ProductOnTwitter, this.CanFollowOnTwitter     ).NoShortcut();
            #endregion

            #region New
            this._manager.BindUIAction(this.NewScreen       , ShortcutAction.NewScreen, this.CanNewScreen     ).NoShortcut();
            this._manager.BindUIAction(this.NewStoryboard   , ShortcutAction.NewStoryboard, this.CanNewStoryboard ).NoShortcut();
            this._manager.BindUIAction(this.NewScreenpart   , ShortcutAction.NewScreenpart, this.CanNewScreenpart ).NoShortcut();
            // NewDesign reuses CanNewScreen as its check, so it is disabled during an interactive
            // operation. Both Ctrl+N and Ctrl+T map to it.
            this._manager.BindUIAction(this.NewDesign       , ShortcutAction.NewProject, this.CanNewScreen     )
                         .WinShortcut(ModifierKeys.Control, Key.N)
                         .WinShortcut(ModifierKeys.Control, Key.T)
                         .MacShortcut(ModifierKeys.Apple, Key.N)
                         .MacShortcut(ModifierKeys.Apple, Key.T);

            // Bound to DuplicateCurrent, which tracks under the shortcut or Mac menu category.
            // DuplicateCurrentFromMenu is a separate entry point that tracks under the project
            // home category, and it is not bound here.
            this._manager.BindUIAction(this.DuplicateCurrent   , ShortcutAction.DuplicateCurrent, this.CanDuplicateCurrent     )
                         .WinShortcut(ModifierKeys.Control|ModifierKeys.Shift, Key.N)
                         .MacShortcut(ModifierKeys.Apple| ModifierKeys.Shift, Key.N)
                         ;
            #endregion

            #region Files
            // No Can check is given, so opening a file does not depend on an open project.
            this._manager.BindUIAction(this.OpenFile, ShortcutAction.OpenFile    )
                         .WinShortcut(ModifierKeys.Control, Key.O)
                         .MacShortcut(ModifierKeys.Apple, Key.O);
            this._manager.BindUIAction(this.TakeSnapshot, ShortcutAction.TakeSnapshot)
                        .WinShortcut(ModifierKeys.Control, Key.R)
                        .MacShortcut(ModifierKeys.Apple, Key.R);
            this._manager.BindUIAction(this.Save      , ShortcutAction.Save      , this.CanSave      )
                         .WinShortcut(ModifierKeys.Control, Key.S)
                         .MacShortcut(ModifierKeys.Apple, Key.S);
            this._manager.BindUIAction(this.SaveAs    , ShortcutAction.SaveAs    , this.CanSaveAs    ).NoShortcut();
            // SaveAll is enabled only when a project is open and some open document is modified or
            // new.
            this._manager.BindUIAction(this.SaveAll   , ShortcutAction.SaveAll   , this.CanSaveAll   )
                         .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.S)
                         .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.S);
            // Two Windows chords close the active tab. Close falls back to closing the project
            // when no document is active.
            this._manager.BindUIAction(this.Close     , ShortcutAction.Close     , this.CanClose     )
                         .WinShortcut(ModifierKeys.Control, Key.W)
                         .WinShortcut(ModifierKeys.Control, Key.F4)
                         .MacShortcut(ModifierKeys.Apple, Key.W);
            this._manager.BindUIAction(this.CloseAll  , ShortcutAction.CloseAll  , this.CanCloseAll  )
                         .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.W)
                         .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.W);
            this._manager.BindUIAction(this.Exit      , ShortcutAction.Exit      )
                         .WinShortcut(ModifierKeys.Alt, Key.F4)
                         .MacShortcut(ModifierKeys.Apple, Key.Q);
            #endregion

            #region Edit

            this._manager.BindUIAction(this.Undo         , ShortcutAction.Undo         , this.CanUndo         )
                         .WinShortcut(ModifierKeys.Control, Key.Z)
                         .MacShortcut(ModifierKeys.Apple, Key.Z);
            this._manager.BindUIAction(this.Redo         , ShortcutAction.Redo         , this.CanRedo         )
                         .WinShortcut(ModifierKeys.Control, Key.Y)
                         .MacShortcut(ModifierKeys.Apple, Key.Y);
            this._manager.BindUIAction(this.Cut          , ShortcutAction.Cut          , this.CanCut          )
                         .WinShortcut(ModifierKeys.Control, Key.X)
                         .MacShortcut(ModifierKeys.Apple, Key.X);
            this._manager.BindUIAction(this.Copy         , ShortcutAction.Copy         , this.CanCopy         )
                         .WinShortcut(ModifierKeys.Control, Key.C)
                         .MacShortcut(ModifierKeys.Apple, Key.C);
            this._manager.BindUIAction(this.Paste        , ShortcutAction.Paste        , this.CanPaste        )
                         .WinShortcut(ModifierKeys.Control, Key.V)
                         .MacShortcut(ModifierKeys.Apple, Key.V);
            this._manager.BindUIAction(this.SelectAll    , ShortcutAction.SelectAll    , this.CanSelectAll    )
                         .WinShortcut(ModifierKeys.Control, Key.A)
                         .MacShortcut(ModifierKeys.Apple, Key.A);
            // SelectNone, Delete and the four z-order actions share HasSelectionOnEditor, so they
            // stay disabled until the active editor has something selected.
            this._manager.BindUIAction(this.SelectNone   , ShortcutAction.SelectNone   , this.HasSelectionOnEditor)
                        .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.A)
                        .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.A);
            this._manager.BindUIAction(this.Duplicate    , ShortcutAction.Duplicate    , this.CanDuplicate    )
                         .WinShortcut(ModifierKeys.Control, Key.D)
                         .MacShortcut(ModifierKeys.Apple, Key.D);
            // No check is passed. ShowShortcutsHelpDialog returns early on its own during an
            // interactive operation.
            this._manager.BindUIAction(this.ShowShortcutsHelpDialog    , ShortcutAction.ShortcutsHelp)
                         .WinShortcut(ModifierKeys.Control, Key.K)
                         .MacShortcut(ModifierKeys.Apple, Key.K);
         
            // Delete has no chord here. Its Delete key label is added in the unmapped section for
            // display.
            this._manager.BindUIAction(this.Delete       , ShortcutAction.Delete       , this.HasSelectionOnEditor    ).NoShortcut();

            // The zoom actions get no chord here. Their Ctrl plus, minus and zero labels are added
            // in the unmapped section.
            this._manager.BindUIAction(this.ZoomIn       , ShortcutAction.ZoomIn       , this.CanZoomIn       ).NoShortcut();
            this._manager.BindUIAction(this.ZoomOut      , ShortcutAction.ZoomOut      , this.CanZoomOut      ).NoShortcut();
            this._manager.BindUIAction(this.ZoomToActualSize    , ShortcutAction.ZoomToActualSize, this.CanZoomToActualSize    ).NoShortcut();

            this._manager.BindUIAction(this.BringToFront , ShortcutAction.BringToFront, this.HasSelectionOnEditor)
                         .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.Up)
                         .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.Up);
            this._manager.BindUIAction(this.BringForward , ShortcutAction.BringForward, this.HasSelectionOnEditor)
                         .WinShortcut(ModifierKeys.Control, Key.Up)
                         .MacShortcut(ModifierKeys.Apple, Key.Up);
            this._manager.BindUIAction(this.SendToBack   , ShortcutAction.SendToBack, this.HasSelectionOnEditor  )
                         .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.Down)
                         .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.Down);
            this._manager.BindUIAction(this.SendBackward , ShortcutAction.SendBackward, this.HasSelectionOnEditor  )
                         .WinShortcut(ModifierKeys.Control, Key.Down)
                         .MacShortcut(ModifierKeys.Apple, Key.Down);

            // On Mac this chord uses the Control modifier rather than Apple, unlike most other
            // chords.
            this._manager.BindUIAction(this.SwitchTabs, ShortcutAction.SwitchTabs, this.CanSwitchTabs)
                         .WinShortcut(ModifierKeys.Control , Key.Tab)
                         .MacShortcut(ModifierKeys.Control , Key.Tab);
            this._manager.BindUIAction(this.SwitchTabsRightToLeft, ShortcutAction.SwitchTabsRtl, this.CanSwitchTabsRightToLeft)
                         .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift , Key.Tab)
                         .NoShortcut();

            // The move-tab actions publish MoveTabEvent with a flow direction. The right arrow
            // gives LeftToRight and the left arrow gives RightToLeft.
            this._manager.BindUIAction(this.MoveTab, ShortcutAction.MoveTab, this.CanMoveTab)
                         .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift , Key.Right)
                         .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift , Key.Right);
            this._manager.BindUIAction(this.MoveTabRightToLeft, ShortcutAction.MoveTabRtl, this.CanMoveTabRightToLeft)
                          .WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.Left)
                          .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift , Key.Left);

            // All three Run entries call the same Run method and differ only by chord. Run reads
            // the held modifiers when it runs to choose its arguments. For example, Shift+F5
            // reaches Run with Shift held, which gives fromStart true and tryToUseActiveDocument
            // true.
            this._manager.BindUIAction(this.Run, ShortcutAction.RunAlt).WinShortcut(ModifierKeys.None, Key.F5).MacShortcut(ModifierKeys.None, Key.F5);
            this._manager.BindUIAction(this.Run, ShortcutAction.RunAltNoRun).WinShortcut(ModifierKeys.Shift, Key.F5).MacShortcut(ModifierKeys.Shift, Key.F5);
            this._manager.BindUIAction(this.Run , ShortcutAction.RunAltInline ).WinShortcut(ModifierKeys.Control, Key.F5).MacShortcut(ModifierKeys.Control, Key.F5);

            this._manager.BindUIAction(this.ToggleGuidesVisibility, ShortcutAction.ToggleGuideLineOverlay)
                         .WinShortcut(ModifierKeys.Control, Key.L)
                         .MacShortcut(ModifierKeys.Apple, Key.L);

            #endregion

            #region Unmapped

            // Unmapped entries carry no handler from this class. They register display text for
            // mouse and modifier gestures, using strings instead of Key values where a gesture is
            // not a single key, such as Alt+Click.
            this._manager.BindUnmappedAction(ShortcutAction.EditHandlerResizeRotate).WinShortcut(ModifierKeys.Alt, "Click").MacShortcut(ModifierKeys.Alt, "Click");
            this._manager.BindUnmappedAction(ShortcutAction.EditHandlerResizeAnchor).WinShortcut(ModifierKeys.Shift, "Arrow").MacShortcut(ModifierKeys.Shift, "Arrow");
            this._manager.BindUnmappedAction(ShortcutAction.EditHandlerMove).WinShortcut(ModifierKeys.Alt, "Drag").MacShortcut(ModifierKeys.Alt, "Drag");

            this._manager.BindUnmappedAction(ShortcutAction.EditHandlerScroll).WinShortcut("Space", "Drag").MacShortcut("Space", "Drag");
            this._manager.BindUnmappedAction(ShortcutAction.ToggleSelection).WinShortcut(ModifierKeys.Control, "Click").MacShortcut(ModifierKeys.Apple, "Click");
            this._manager.BindUnmappedAction(ShortcutAction.MoveSelectedElement).WinShortcut(ModifierKeys.Control, Key.G)
                         .MacShortcut(ModifierKeys.Apple, Key.G);
            this._manager.BindUnmappedAction(ShortcutAction.ResizeSelectedElement).WinShortcut(ModifierKeys.Control | ModifierKeys.Shift, Key.G)
                         .MacShortcut(ModifierKeys.Apple | ModifierKeys.Shift, Key.G);
            // An empty second part gives a one-item label such as Tab or Enter.
            this._manager.BindUnmappedAction(ShortcutAction.GuideLineLocationMove).WinShortcut("Tab", string.Empty)
                         .MacShortcut("Tab", string.Empty);
            this._manager.BindUnmappedAction(ShortcutAction.GuideLineExactLocationEdit).WinShortcut("Enter", string.Empty)
                         .MacShortcut("Enter", string.Empty);
            this._manager.BindUnmappedAction(ShortcutAction.DeleteGuideLine).WinShortcut("Arrow Keys", string.Empty)
                         .MacShortcut("Arrow Keys", string.Empty);
            this._manager.BindUnmappedAction(ShortcutAction.Delete).WinShortcut("Delete", string.Empty)
                         .MacShortcut("Delete", string.Empty);
            
            // These reuse the ZoomIn, ZoomOut and ZoomToActualSize keys bound above with
            // NoShortcut, adding their displayed key text here.
            this._manager.BindUnmappedAction(ShortcutAction.ZoomIn).WinShortcut("Ctrl", "+").MacShortcut("⌘", "+");
            this._manager.BindUnmappedAction(ShortcutAction.ZoomOut).WinShortcut("Ctrl", "-").MacShortcut("⌘", "-");
            this._manager.BindUnmappedAction(ShortcutAction.ZoomToActualSize).WinShortcut("Ctrl", "0").MacShortcut("⌘", "0");

            this._manager.BindUnmappedAction(ShortcutAction.OpenAnimationTab).WinShortcut("Ctrl", "1").MacShortcut("⌘", "1");
            this._manager.BindUnmappedAction(ShortcutAction.OpenDesignTab).WinShortcut("Ctrl", "2").MacShortcut("⌘", "2");
            this._manager.BindUnmappedAction(ShortcutAction.OpenMarkupTab).WinShortcut("Ctrl", "3").MacShortcut("⌘", "3");
            this._manager.BindUnmappedAction(ShortcutAction.OpenPlaceholderTab).WinShortcut("Ctrl", "4").MacShortcut("⌘", "4");

            // The Mac labels here use symbol glyphs in place of modifier enum values. Some entries
            // put the gesture first, as in Drag then Ctrl.
            this._manager.BindUnmappedAction(ShortcutAction.EditHandlerScaleSelected).WinShortcut(ModifierKeys.Shift, "Drag").MacShortcut("⇧", "Drag");
            this._manager.BindUnmappedAction(ShortcutAction.ToggleSnapping).WinShortcut("Drag", "Ctrl").MacShortcut("Drag", "⌘");
            this._manager.BindUnmappedAction(ShortcutAction.PreserveAspectRatio).WinShortcut("Drag", "Shift").MacShortcut("Drag", "⇧");
            #endregion

            // Runs after every binding, so App receives the manager with the full set registered.
            // When the current application is some other type, the notification is skipped.
            this._app = Application.Current as App;
            if (this._app != null)
            {
                this._app.NotifyShortcutsInitialized(this._manager);
            }
        }

        /// <summary>
        /// True only when a project is open and the active document has a file flagged as a screen
        /// part. The chain stops at the first null, so a document without a file returns false.
        /// </summary>
        bool CanShareCurrentDesignAsScreenpart()
        {
            return this._services                 != null  &&
                   this._services.ActiveProject   != null  &&
                   this._services.ActiveDocument  != null  &&
                   this._services.ActiveDocument.File != null &&
                   this._services.ActiveDocument.File.IsScreenPart;
        }


        /// <summary>
        /// Repeats the check, so a direct call with no screen-part document publishes nothing.
        /// </summary>
        private void ShareCurrentDesignAsScreenpart()
        {
            if (this.CanShareCurrentDesignAsScreenpart())
            {
                this._services.EventAggregator.GetEvent<ShareCurrentDesignAsScreenpartEvent>().Publish();                
            }
        }

        void NewScreenpart()
        {
            this._services.NewScreenPart();
        }

        /// <summary>
        /// Same rule as CanNewScreen and CanNewStoryboard: enabled only while services exist and no
        /// interactive operation is running.
        /// </summary>
        private bool CanNewScreenpart()
        {
            return this.IsTransactionInProgress();
        }

        /// <summary>
        /// Publishes only when a project is active. Unlike its Can check, it does not test services
        /// for null.
        /// </summary>
        void ShareCurrentProjectAsScreenpart()
        {
            if (this._services.ActiveProject != null)
                this._services.EventAggregator.GetEvent<ShareCurrentProjectAsScreenpartEvent>().Publish();
        }

        bool CanShareCurrentProjectAsScreenpart()
        {
            return this._services                 != null  &&
                   this._services.ActiveProject   != null;
        }


        /// <summary>
        /// Publishes SwitchTabEvent with LeftToRight for Ctrl+Tab. The right-to-left variant below
        /// sends RightToLeft.
        /// </summary>
        public void SwitchTabs()
        {
            _Log.Debug("Switch Tabs !!");
            this._services.EventAggregator.GetEvent<SwitchTabEvent>().Publish(new SwitchTabEventArgs(FlowDirection.LeftToRight));
        }

        /// <summary>
        /// Always true, so tab switching is never disabled, even with no document open.
        /// </summary>
        public bool CanSwitchTabs()
        {
            return true;
        }

        public void SwitchTabsRightToLeft()
        {
            _Log.Debug("SwitchTabsRightToLeft !!");
            this._services.EventAggregator.GetEvent<SwitchTabEvent>().Publish(new SwitchTabEventArgs(FlowDirection.RightToLeft));
        }

        public bool CanSwitchTabsRightToLeft()
        {
            return true;
        }


        public void MoveTab()
        {
            _Log.Debug("Move Tab !!");
            this._services.EventAggregator.GetEvent<MoveTabEvent>().Publish(new MoveTabEventArgs(FlowDirection.LeftToRight));
        }

        public bool CanMoveTab()
        {
            return true;
        }


        public void MoveTabRightToLeft()
        {
            _Log.Debug("MoveTabRightToLeft !!");
            this._services.EventAggregator.GetEvent<MoveTabEvent>().Publish(new MoveTabEventArgs(FlowDirection.RightToLeft));
        }

        public bool CanMoveTabRightToLeft()
        {
            return true;
        }

        #region ZoomToActual

        /// <summary>
        /// Returns false when no editor is active and otherwise the editor's own flag. The zoom-in
        /// and zoom-out checks follow the same pattern.
        /// </summary>
        public bool CanZoomToActualSize()
        {
            var document = this._services.ActiveDocumentEditor;
            return document != null && document.CanZoomToActualSize;
        }

        public void ZoomToActualSize()
        {
            var document = this._services.ActiveDocumentEditor;
            // The null-conditional call makes this do nothing when no editor is active, matching
            // the check.
            document?.ZoomToActualSize();
        }

        public bool CanZoomOut()
        {
            var document = this._services.ActiveDocumentEditor;
            return document != null && document.CanZoomOut;
        }

        public void ZoomOut()
        {
            var document = this._services.ActiveDocumentEditor;
            document?.ZoomOut();
        }

        public bool CanZoomIn()
        {
            var document = this._services.ActiveDocumentEditor;
            return document != null && document.CanZoomIn;
        }

        public void ZoomIn()
        {
            var document = this._services.ActiveDocumentEditor;
            document?.ZoomIn();
        }

        #endregion
        #region Community

        /// <summary>
        /// Community links are always enabled. Each action builds a Uri from a resource string and
        /// passes it to HyperlinkLoader.Open. A string that is not a valid absolute URI would make
        /// the Uri constructor throw UriFormatException.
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

        #endregion

        #region Share

        /// <summary>
        /// Publishes an event with no payload, and only when a project is active.
        /// </summary>
        public void ShareCurrentProject()
        {
            if (this._services.ActiveProject != null)
                this._services.EventAggregator.GetEvent<ShareCurrentProjectEvent>().Publish();
        }

        public bool CanShareCurrentProject()
        {
            return this._services != null && this._services.ActiveProject != null;
        }

        /// <summary>
        /// Requires the active document's content to be a Page. Other content, such as a Flow,
        /// leaves the event unpublished.
        /// </summary>
        public void ShareCurrentDesign()
        {
            if (this._services.ActiveDocument != null && this._services.ActiveDocument.Content is Page)
                this._services.EventAggregator.GetEvent<ShareCurrentDesignEvent>().Publish();
        }

        public bool CanShareCurrentDesign()
        {
            return this._services                                       != null &&
                   this._services.ActiveDocument                        != null &&
                   this._services.ActiveDocument.Content                is Page;
        }
        #endregion
        #region Export

        public bool CanExportCurrentProject()
        {
            return this._services                 != null  &&
                   this._services.ActiveProject   != null;
        }

        public void ExportCurrentProject()
        {
            if (this._services.ActiveProject != null)
                this._services.EventAggregator.GetEvent<ExportCurrentProjectEvent>().Publish();
        }

        /// <summary>
        /// Unlike sharing, exporting a design accepts any active document, whatever its content
        /// type.
        /// </summary>
        public bool CanExportCurrentDesign()
        {
            return this._services                       != null &&
                   this._services.ActiveDocument        != null;
        }

        public void ExportCurrentDesign()
        {
            if (this._services.ActiveDocument != null)
                this._services.EventAggregator.GetEvent<ExportCurrentDesignEvent>().Publish();
        }
        #endregion

        #region Check for new update

        public bool CanCheckForUpdates()
        {
            return true;
        }

        /// <summary>
        /// Always enabled. It only publishes the event.
        /// </summary>
        public void CheckForUpdates()
        {
            this._services.EventAggregator.GetEvent<CheckForUpatesEvent>().Publish();
        }

        public void ShowHelpAbout()
        {
            this._services.EventAggregator.GetEvent<ShowHelpAboutEvent>().Publish();
        }

        public bool CanShowHelpAbout()
        {
            return true;
        }

        /// <summary>
        /// No Can check is bound for this action, so it guards itself: during an interactive
        /// operation it returns without showing the dialog.
        /// </summary>
        public void ShowShortcutsHelpDialog()
        {
            if (this._services.IsInteractiveOperationInProgress)
                return;
            this._shellDialogServices.ShowShortcutsHelpDialog();
        }

        /// <summary>
        /// Keyboard.Modifiers is read when the action runs. Alone gives fromStart true,
        /// tryToUseActiveDocument false. Shift alone gives true, true. Ctrl alone gives false, true.
        /// Ctrl+Shift gives true, true. A call through MacMenuAction with no keys held behaves like plain F5.
        /// </summary>
        public void Run()
        {
            // Masks to Control and Shift only, so Alt or other held modifiers do not change which
            // branch runs.
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == 0)
                 this._services.Run(fromStart : true, tryToUseActiveDocument : false);
            else this._services.Run(fromStart : (Keyboard.Modifiers & ModifierKeys.Shift) != 0, tryToUseActiveDocument : true);
        }

        public void Exit()
        {
            this._services.Exit(false);
           
        }

        #endregion

        /// <summary>
        /// Same as DuplicateCurrent, but always tracks under the project home category. The
        /// analytics action is read after duplicating, from whichever document is active at that
        /// point.
        /// </summary>
        public void DuplicateCurrentFromMenu()
        {
            this._services.DuplicateCurrent();
            this.Track(this.GetDuplicateAction(), AnalyticsTracker.CProjectHome);
        }

        /// <summary>
        /// Passes no category, so Track picks the Mac menu or shortcuts category from
        /// _comesFromMacMenu.
        /// </summary>
        public void DuplicateCurrent()
        {
            this._services.DuplicateCurrent();
            this.Track(this.GetDuplicateAction());
        }

        /// <summary>
        /// Reads the active document through EnvironmentServices rather than the shell services'
        /// own property. It also requires that no interactive operation is running.
        /// </summary>
        public bool CanDuplicateCurrent()
        {
           return this._services != null 
               && this._services.EnvironmentServices.ActiveDocument != null 
               && !this._services.IsInteractiveOperationInProgress;
        }

        /// <summary>
        /// True only when services exist and no interactive operation is running, as computed by
        /// IsTransactionInProgress.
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


        /// <summary>
        /// Creates new Project
        /// </summary>
        public void NewProject()
        {
            this._services.NewProject();
        }
        
        /// <summary>
        /// Opens NewDesignDialog with a callback. The callback queues the refocus on the dispatcher
        /// rather than doing it inline. Focus is restored only when the dialog reports cancel and
        /// the element focused before was a Control.
        /// </summary>
        public void NewDesign()
        {
            // remember the focused element to restore it when the dialog is cancelled
            var focusedElement = FocusManager.GetFocusedElement() as Control;
            NewDesignDialog.Show(this._services, args =>
            {
               // Queued with BeginInvoke, so the focus call runs after the callback has returned.
               Deployment.Current.Dispatcher.BeginInvoke(() =>
               {
                   if (args.IsCancel && focusedElement != null)
                      focusedElement.Focus();
               });
            });
        }

        /// <summary>
        /// Each New method asks the services to create the item, then records a fixed analytics
        /// action. The category comes from _comesFromMacMenu.
        /// </summary>
        public void NewScreen()
        {
            this._services.NewView();
            this.Track(AnalyticsTracker.ANewScreen);
        }

        public void NewStoryboard()
        {
            this._services.NewFlow();
            this.Track(AnalyticsTracker.ANewStoryboard);
        }

        /// <summary>
        /// Tracks as a new screen part. The bound NewScreenpart handler calls the same service
        /// method but records nothing.
        /// </summary>
        public void NewCustomControl()
        {
            this._services.NewScreenPart();
            this.Track(AnalyticsTracker.ANewScreenPart);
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
            // Passes null straight to the services' Save.
            this._services.Save(null);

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
        /// For example, an open project with one new unsaved document makes this true. An open
        /// project where every document is saved and none is new makes it false.
        /// </summary>
        public bool CanSaveAll()
        {
            return this._services                                                   != null &&              // We have some shell services 
                   this._services.ActiveProject                                     != null &&              // We have an open project
                   this._services.EnvironmentServices.OpenDocuments.Any(x=>x.IsModified || x.IsNew);        // That has a documents open, which is modified
        }

        public bool CanClose()
        {
            return this._services != null && this._services.ActiveDocument != null;
        }

        /// <summary>
        /// BeginInvoke queues the open, so this method returns before any file is opened.
        /// </summary>
        public void OpenFile()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this._services.OpenAndActivate();
            });
        }

        /// <summary>
        /// It is bound with CanClose, which needs an active document. The project branch runs only
        /// when Close is called with no document active.
        /// </summary>
        public void Close()
        {
            if (this._services.ActiveDocument != null)
                this._services.CloseActiveDocument();
            else this._services.CloseActiveProject(null);
        }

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

        public void ToggleGuidesVisibility()
        {
            this._services.ToggleGuidesVisibility();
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
        /// Unlike the other edit checks, this reads the editor through the environment's active
        /// document and casts it to IDocumentEditor. A value that is not an IDocumentEditor yields
        /// false.
        /// </summary>
        public bool CanUndo()
        {
            if (this._services.EnvironmentServices.ActiveDocument == null)
                return false;
            var editor = this._services.EnvironmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
            return editor != null && editor.CanUndo;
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
        /// Enabled whenever an editor is active, even one with nothing in it to select.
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
        /// False when no editor is active. Otherwise it is true when the editor's selection is not
        /// empty.
        /// </summary>
        public bool HasSelectionOnEditor()
        {
            return this._services.ActiveDocumentEditor != null && !this._services.ActiveDocumentEditor.IsSelectionEmpty;
        }

        #region IDisposable members

        /// <summary>
        /// Delegates to Unbind, which clears bindings on the shared manager when one exists.
        /// </summary>
        public void Dispose()
        {
            this.Unbind();
        }

        #endregion

        #region Mac Related Methods


        /// <summary>
        /// Invokes the UI action bound to the given Mac menu action name.
        /// </summary>
        public void MacMenuAction(string action)
        {
            // Parsing ignores case, so "save" and "Save" find the same action. A name that does
            // not parse, or that parses to an action with nothing registered, does nothing.
            ShortcutAction actionValue;
            if (Enum.TryParse(action, true, out actionValue))
            {
                var uiAction = this._manager.GetUiAction(actionValue);
                
                if (uiAction != null)
                {
                    // The flag brackets the call, so any Track made during the invoke, such as
                    // from DuplicateCurrent or NewScreen, records the Mac menu category. It is
                    // cleared right after.
                    this._comesFromMacMenu = true;
                    uiAction.Invoke();
                    this._comesFromMacMenu = false;
                }
            }
        }

        /// <summary>
        /// Tells whether the Mac menu item for the given action name is enabled.
        /// </summary>
        public bool IsMacMenuEnabled(string action)
        {
             // Two or more open popups disable every Mac menu item before the name is even parsed.
             // A single popup still lets the checks below run.
             var popups = VisualTreeHelper.GetOpenPopups();
            if (popups.Count() > 1 )
            {
                return false;
            }

            ShortcutAction actionValue;
            // There are three outcomes. A name that does not parse returns true. A parsed name
            // with a registered action needs both license acceptance and the action's IsEnabled. A
            // parsed name with no action needs only license acceptance. For example, with the
            // agreement accepted, "Undo" follows that action's IsEnabled.
            if (Enum.TryParse(action, true, out actionValue))
            {
                var uiAction = this._manager.GetUiAction(actionValue);
                if (uiAction != null)
                    return this.IsLicenseAgreementShowed && uiAction.IsEnabled;
                return this.IsLicenseAgreementShowed;
            }
            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Does nothing when no manager was obtained.
        /// </summary>
        void Unbind()
        {
            if (this._manager != null)
                this._manager.Unbind();
        }

        /// <summary>
        /// True only when services are present and no interactive operation is running. The screen,
        /// storyboard and screen-part checks all use it.
        /// </summary>
        private bool IsTransactionInProgress()
        {
            return this._services != null && !this._services.IsInteractiveOperationInProgress;
        }


        /// <summary>
        /// A null action ends tracking without recording anything, as when GetDuplicateAction finds
        /// no document. A category passed in overrides the choice based on the flag.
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
        /// Returns null when no document is active, so nothing is tracked. Flow content yields the
        /// storyboard action, and any other content yields the screen action.
        /// </summary>
        private AnalyticsTracker.Action GetDuplicateAction()
        {
            if (this._services.ActiveDocument != null)
            {
                if (!(this._services.ActiveDocument.Content is Prototypes.Model.Flows.Flow))
                    return AnalyticsTracker.ADuplicateScreen;
                
                return AnalyticsTracker.ADuplicateStoryboard;
            }

            return null;
        }

        #endregion

        #endregion
    }
}
