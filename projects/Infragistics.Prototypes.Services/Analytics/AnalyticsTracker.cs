/*
 * Gives the application one static entry point for recording usage events as a category, an
 * action, an optional label and an optional integer value. Category and Action objects hold fixed
 * descriptions, and their ToString text is what gets passed on. Every Track overload picks its
 * label and forwards the strings to one AnalyticsTrackerImpl held in a static field. The calls
 * must come in order: ConfigureTracker creates that inner tracker before any other member uses it,
 * and Enable must follow because a new inner tracker starts disabled. ConfigureUserInformation
 * supplies the installation and session ids that several overloads use as labels.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Data;
using System;
using System.Diagnostics;
using System.Linq;

namespace Infragistics.Prototypes.Services.Analytics
{
    /// <summary>
    /// Uses GA to Log events in the application
    /// </summary>
    public static class AnalyticsTracker
    {
        #region Constants



        /// <summary>
        /// Each category's description is the exact category text passed to the log delegate, so
        /// editing it changes what is recorded for every call that uses it.
        /// </summary>
        public static readonly Category CViewDesigner = new Category("View Designer");

        public static readonly Category CStarts = new Category("Starts");

        public static readonly Category CAppMenu = new Category("Application Menu");

        public static readonly Category CShortcuts = new Category("Shortcuts");

        /// <summary>
        /// Kept apart from CAppMenu, so menu actions on macOS are recorded under their own category
        /// text.
        /// </summary>
        public  static readonly Category CMacAppMenu = new Category("MacOS Application Menu");

        public static readonly Category CProjectHome = new Category("Project Home");

        public static readonly Category CUnhandledError = new Category("Unhandled Error");

        public static readonly Category CShell = new Category("Shell");

        public static readonly Category CStoryboardDesigner = new Category("Storyboard Designer");

        public static readonly Category CScreenInteractions = new Category("Screen Interactions");

        public static readonly Category CTimeline = new Category("Timeline");

        public static readonly Category CContextMenu = new Category("Context Menu");

        public static readonly Category CServices = new Category("Services");

        public static readonly Category CBackwardIncompatibility = new Category("Backward Incompatibility");

        public static readonly Category CBootstrap = new Category("Bootstrap Container");

        public static readonly Category CScreenpartsToolbox = new Category("Screenparts Toolbox");

        // Screenpart Library
        public static readonly Action AScreenpartLibraryImportOk = new Action("Successful Screenpart Library Import");

        /// <summary>
        /// Undo of an import has its own success and error actions, separate from those of the
        /// import, so the recorded events can tell the two outcomes apart.
        /// </summary>
        public static readonly Action AScreenpartLibraryImportUndoOk = new Action("Successful Screenpart Library Import Undo");

        public static readonly Action AScreenpartLibraryImportUndoError = new Action("Screenpart Library Import Undo Error");

        public static readonly Action AScreenpartLibraryImportError = new Action("Screenpart Library Import Error");

        public static readonly Action AScreenpartLibraryImportFromGlobalFolder = new Action("Screenpart Library Import from Global Folder");

        public static readonly Action AScreenpartLibraryFileBrowse = new Action("Screenpart Library Browse for File");

        public static readonly Action AScreenpartLibraryCommunityBrowse = new Action("Screenpart Library Community Browse");

        public static readonly Action AInsertDragAndDrop = new Action("Insert Drag and Drop");

        public static readonly Action AInsertToolboxDoubleClick = new Action("Insert Toolbox Double Click");

        public static readonly Action AInsertAltDrag = new Action("Insert Alt Drag");

        public static readonly Action AShowProjectFlow = new Action("Show Project Flow");

        public static readonly Action AShowProjectFiles = new Action("Show Project Files");

        public static readonly Action AInsertAltClick = new Action("Insert Alt Click");

        public static readonly Action AInsertImageFileDrop = new Action("Insert Image File Drop");



        public static readonly Action ANewScreen = new Action("New Screen");

        public static readonly Action ANewStoryboard = new Action("New Storyboard");

        public static readonly Action ANewScreenPart = new Action("New Screenpart");

        public static readonly Action ASetAsHome = new Action("Set as Home");

        public static readonly Action ADelete = new Action("Delete Files");

        public static readonly Action AShare = new Action("Share to Hosted Server");

        public static readonly Action ASignIn = new Action("Sign In");

        public static readonly Action ASignOut = new Action("Sign Out");

        public static readonly Action ADeleteShareToOurServer = new Action("Delete Hosted Server Share");

        public static readonly Action ADeleteShare = new Action("Delete share on indigodesigned");

        public static readonly Action AClaimShare = new Action("Claim share on indigodesigned");

        public static readonly Action AShareToPrivateServer = new Action("Share Prototype Locally");

        public static readonly Action AShareLibraryToPrivateServer = new Action("Share Screenpart Library Locally");

        public static readonly Action AShareCall = new Action("Share Call");

        public static readonly Action AShareScreenpartLibraryCall = new Action("Share Screenpart Library Call");

        public static readonly Action AExportAsImage = new Action("Export as Image");

        public static readonly Action AExportAsPdf = new Action("Export as Pdf");

        public static readonly Action AExportAsFile = new Action("Export as File");

        public static readonly Action AExportCall = new Action("Export Call");

        public static readonly Action AddToStoryboard = new Action("AddStates to new Storyboard");

        public static readonly Action ExtractToScreen = new Action("Extract States to new Screen");

        public static readonly Action AddToScreenpart = new Action("Add States to new Screenpart");

        public static readonly Action ADuplicateScreen = new Action("Duplicate Screen");

        public static readonly Action ADuplicateStoryboard = new Action("Duplicate Storyboard");

        public static readonly Action ABugDialogDismiss = new Action("Bug Dialog Dismiss");

        public static readonly Action ABugDialogOpen = new Action("Bug Dialog Open");

        public static readonly Action ABugDialogFeedbackSubmit = new Action("Bug Feedback Submit");

        public static readonly Action ADownloadUpdateStart   = new Action("Download Update Start");

        public static readonly Action ADownloadUpdateEnd     = new Action("Download Update End");


        public static readonly Action AOpenScreen = new Action("Open Screen");

        public static readonly Action AOpenScreenPart = new Action("Open Screenpart");
                
        public static readonly Action AOpenStoryboard = new Action("Open Storyboard");

        public static readonly Action AOpenProject = new Action("Open Project");

        public static readonly Action AOpenLooseFilesProject = new Action("Open Loose Files Project");

        public static readonly Action ARunPrototype = new Action("Run Prototype");

        public static readonly Action ATurnOnInteractionHighlight = new Action("Turn On Interaction Highlight");

        public static readonly Action ASave = new Action("Save");

        public static readonly Action ASaveAs = new Action("Save As");

        public static readonly Action ADuplicate = new Action("Duplicate");

        public static readonly Action ARename = new Action("Rename File");

        public static readonly Action ARenameState = new Action("Rename State");

        public static readonly Action AClose = new Action("Close");

        public static readonly Action ASaveAll = new Action("Save All");

        public static readonly Action ACloseAll = new Action("Close All");

        public static readonly Action AExit = new Action("Exit");

        public static readonly Action ACreateNewState = new Action("Create New State");

        public static readonly Action ACreateSwitchTo = new Action("Create Switch to");

        public static readonly Action ACreateNav = new Action("Create Nav");

        public static readonly Action ACreateURL = new Action("Create URL");

        public static readonly Action ACreateBack = new Action("Create Back");

        public static readonly Action ACreateOpenAnimation = new Action("Create Open Animation");

        // Repeater
        public static readonly Action ARepeaterInvalidOperations = new Action("A Screen with a Repeater and invalid operations");

        /// <summary>
        /// This description ends with a period, unlike the others, and the text is passed on
        /// exactly as written.
        /// </summary>
        public static readonly Action ARepeaterInvalidOperationsRemoval = new Action("Removal of invalid operations related to a repeater.");

        public static readonly Action ARegisterKey = new Action("Register Product Key");

        public static readonly Action AStartTrial = new Action("Start Trial");

        public static readonly Action AStartWithTrialExpired = new Action("Start With Trial Expired");

        public static readonly Action APackSelected = new Action("Pack Selected");

        public static readonly Action ASetBootstrapPresetLayout = new Action("Set Bootstrap Preset Layout");

        public static readonly Action ADismissBootstrapPresetLayout = new Action("Dismiss Bootstrap Preset Layout");

        public static readonly Action ATurnOnGuides = new Action("Guides turned on");

        public static readonly Action ATurnOffGuides = new Action("Guides turned off");

        public static readonly Action ADisableGuide = new Action("Guide Disabled");

        public static readonly Action AEnableGuide = new Action("Guide Enabled");

        public static readonly Action AVideoEmbedded = new Action("Video Embedded");

        public static readonly Action AMapEmbedded = new Action("Map Embedded");

        public static readonly Action ARefreshProject = new Action("Refresh Project");

        #endregion

        #region Inner classes

        /// <summary>
        /// Represents a Category or an Action of an event.
        /// </summary>
        public abstract class TrackingValue
        {
            /// <summary>
            /// Set once and never changed. ToString returns it, and that string is the only thing
            /// the Track methods take from a Category or Action.
            /// </summary>
            private readonly string _description;

            /// <summary>
            /// Protected, so instances exist only through subclasses such as Category and Action.
            /// </summary>
            protected TrackingValue(string desctiption)
            {
                _description = desctiption;
            }

            /// <summary>
            /// Returns the description as given, and returns null if null was passed in, since no
            /// check is made.
            /// </summary>
            public override string ToString()
            {
                return _description;
            }
        }

        /// <summary>
        /// Distinct Categories for the AnalyticsTracker
        /// </summary>
        public class Category : TrackingValue
        {
            /// <summary>
            /// A separate type from Action, though its body is identical, so Track(category,
            /// action) does not compile with the two arguments swapped.
            /// </summary>
            public Category(string desctiption)
                : base(desctiption)
            {
            }
        }

        /// <summary>
        /// Distinct Actions for the AnalyticsTracker.
        /// </summary>
        public class Action : TrackingValue
        {
            /// <summary>
            /// Inside AnalyticsTracker this name hides System.Action only in its non-generic form.
            /// Action&lt;AnalyticsEvent&gt; in ConfigureTracker still means the
            /// System.Action&lt;T&gt; delegate, because this nested class takes no type parameters.
            /// </summary>
            public Action(string desctiption)
                : base(desctiption)
            {
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// Null until ConfigureUserInformation runs. It is the label for the Track overloads that
        /// take no custom label.
        /// </summary>
        private static string _InstallationId;

        /// <summary>
        /// Null until ConfigureUserInformation runs. Only TrackWithSessionId uses it, as the label.
        /// </summary>
        private static string _SessionId;

        /// <summary>
        /// Created by ConfigureTracker and replaced on every later call. Other members reach it
        /// only through the Tracker property, so use before configuration is reported.
        /// </summary>
        private static AnalyticsTrackerImpl _InnerTracker;
        #endregion

        /// <summary>
        /// Returns the id stored by ConfigureUserInformation, or null before that call.
        /// </summary>
        public static string InstallationId
        {
            get { return _InstallationId; }
        }

        #region ctor
        /// <summary>
        /// Guards every forwarding method. While ConfigureTracker has not run, it calls
        /// DataContract.RaiseInvalidOperationException with a message naming the required call
        /// before returning the field.
        /// </summary>
        private static AnalyticsTrackerImpl Tracker
        {
            get
            {
                if (_InnerTracker == null)
                    DataContract.RaiseInvalidOperationException("Tracker not configured. Call ConfigureTracker before using the analytics service");
                return _InnerTracker;
            }
        }

        /// <summary>
        /// Each call builds a fresh inner tracker around the given delegate. That tracker starts
        /// disabled, so Enable has to be called afterwards, including after any reconfiguration. A
        /// null delegate is accepted and makes every Track call do nothing.
        /// </summary>
        public static void ConfigureTracker(Action<AnalyticsEvent> log)
        {
            _InnerTracker = new AnalyticsTrackerImpl(log);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Labels the event with the session id instead of the installation id, and sends no value.
        /// Example: after ConfigureUserInformation("i1", "s1"), TrackWithSessionId(CShell, ASave)
        /// passes "Shell", "Save", "s1", null.
        /// </summary>
        public static void TrackWithSessionId(Category category, Action action)
        {
            Tracker.Track(category.ToString(), action.ToString(), _SessionId, null);
        }
        
        /// <summary>
        /// Tracks an event to the analytics service
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        public static void Track(Category category, Action action)
        {
            // Labels the event with the installation id and leaves the value null. Before
            // ConfigureUserInformation runs, the label is null.
            Tracker.Track(category.ToString(), action.ToString(), _InstallationId, null);
        }

        /// <summary>
        /// Tracks an event to the analytics service
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="value"></param>
        public static void Track(Category category, Action action, int value)
        {
            // Same as the two-argument form, with the integer passed on as the event's value.
            Tracker.Track(category.ToString(), action.ToString(), _InstallationId, value);
        }
     


        /// <summary>
        /// Tracks an event to the analytics service
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="customLabel"></param>
        public static void TrackWithCustomLabel(Category category, Action action, string customLabel)
        {
            // The caller's label replaces the installation id entirely, and no value is sent.
            Tracker.Track(category.ToString(), action.ToString(), customLabel, null);
        }

        /// <summary>
        /// Tracks an event to the analytics service
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="customLabel"></param>
        /// <param name="value"></param>
        public static void Track(Category category, Action action, string customLabel, int value)
        {
            // The caller supplies both label and value, so neither stored id is used.
            Tracker.Track(category.ToString(), action.ToString(), customLabel, value);
        }

        /// <summary>
        /// Tracks an event to the analytics service.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="label"></param>
        public static void Track(string category, string action, string label, int? value)
        {
            // Raw-string form for callers without a predefined Category or Action. The strings
            // reach the inner tracker unchanged.
            Tracker.Track(category, action, label, value);
        }
        #endregion

        public static void Enable()
        {
            // Only sets the inner tracker's flag. Events tracked while the tracker is disabled are
            // dropped, not queued.
            Tracker.Enable();
        }

        public static void Disable()
        {
            // Affects only the current inner tracker. A later ConfigureTracker call creates a new
            // one, which starts disabled anyway.
            Tracker.Disable();
        }

        /// <summary>
        /// Configures the user information used to record user behavior in the app.
        /// </summary>
        public static void ConfigureUserInformation(string installationId, string sessionId)
        {
            // Only stores the ids. Events already tracked keep the label they were sent with, and
            // calls made before this one carried a null label.
            _InstallationId = installationId;
            _SessionId = sessionId;
        }
    }
}
