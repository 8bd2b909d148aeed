/*
 * Gives the application one static entry point for sending analytics events. Fixed category and
 * action values are defined once as fields, and each Track overload turns them into strings and
 * forwards them to one shared AnalyticsTrackerImpl. ConfigureTracker must run before any Track,
 * Enable or Disable call, because they all go through the Tracker property, which reports an
 * invalid operation while no tracker exists. ConfigureUserInformation stores the installation and
 * session ids that most overloads send as the event label; until it is called those labels are
 * null. No event reaches the sink until Enable has been called on the current tracker.
 */
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.Analytics
{
    public static class AnalyticsTracker
    {
        /// <summary>
        /// Holds a fixed text. ToString returns it, and that text is exactly what every Track
        /// overload sends as the category or action string. The constructor is protected, so only
        /// the nested subclasses can create values.
        /// </summary>
        public abstract class TrackingValue
        {
            private readonly string _description;

            protected TrackingValue(string desctiption)
            {
                _description = desctiption;
            }

            public override string ToString()
            {
                return _description;
            }
        }

        /// <summary>
        /// Category and Action are separate types, so the compiler rejects a call that passes an
        /// action where a category is expected, or the other way round.
        /// </summary>
        public class Category : TrackingValue
        {
            public Category(string desctiption)
                : base(desctiption)
            {
            }
        }

        /// <summary>
        /// Inside AnalyticsTracker this class hides the non-generic System.Action.
        /// Action&lt;...&gt; in ConfigureTracker still resolves to the generic System delegate,
        /// because this class takes no type arguments.
        /// </summary>
        public class Action : TrackingValue
        {
            public Action(string desctiption)
                : base(desctiption)
            {
            }
        }

        #region Categories
        /// <summary>
        /// The analytics data records only the constructor text. Renaming a field changes nothing
        /// downstream, but editing a string splits the reports between the old and new names.
        /// </summary>
        public static readonly Category CViewDesigner = new Category("View Designer");
        public static readonly Category CStarts = new Category("Starts");
        public static readonly Category CAppMenu = new Category("Application Menu");
        public static readonly Category CShortcuts = new Category("Shortcuts");
        public static readonly Category CMacAppMenu = new Category("MacOS Application Menu");
        public static readonly Category CProjectHome = new Category("Project Home");
        public static readonly Category CUnhandledError = new Category("Unhandled Error");
        public static readonly Category CShell = new Category("Shell");
        public static readonly Category CStoryboardDesigner = new Category("Storyboard Designer");
        public static readonly Category CScreenInteractions = new Category("Screen Interactions");
        public static readonly Category CTimeline = new Category("Timeline");
        public static readonly Category CContextMenu = new Category("Context Menu");
        public static readonly Category CServices = new Category("Services");
        public static readonly Category CBackwardIncompatibility = new Category("Backward Incompatibility");
        #endregion

        #region Actions

        // Insert
        public static readonly Action AInsertDragAndDrop = new Action("Insert Drag and Drop");
        public static readonly Action AInsertToolboxDoubleClick = new Action("Insert Toolbox Double Click");
        public static readonly Action AInsertAltDrag = new Action("Insert Alt Drag");
        public static readonly Action AInsertAltClick = new Action("Insert Alt Click");
        public static readonly Action AInsertImageFileDrop = new Action("Insert Image File Drop");

        // File
        public static readonly Action ANewScreen = new Action("New Screen");
        public static readonly Action ANewStoryboard = new Action("New Storyboard");
        public static readonly Action ASetAsHome = new Action("Set as Home");
        public static readonly Action ADelete = new Action("Delete Files");
        public static readonly Action AShareToOurServer = new Action("Share to Our Server");
        public static readonly Action AShareToPrivateServer = new Action("Share to Private Server");
        public static readonly Action AShareCall = new Action("Share Call");
        public static readonly Action AExportAsImage = new Action("Export as Image");
        public static readonly Action AExportAsPdf = new Action("Export as Pdf");
        public static readonly Action AExportAsFile = new Action("Export as File");
        public static readonly Action AExportCall = new Action("Export Call");
        public static readonly Action AddToStoryboard = new Action("AddStates to new Storyboard");
        public static readonly Action ADuplicateScreen = new Action("Duplicate Screen");
        public static readonly Action ADuplicateStoryboard = new Action("Duplicate Storyboard");

        // Bug Dialog
        public static readonly Action ABugDialogDismiss = new Action("Bug Dialog Dismiss");
        public static readonly Action ABugDialogOpen = new Action("Bug Dialog Open");
        public static readonly Action ABugDialogFeedbackSubmit = new Action("Bug Feedback Submit");

        // Update dialog
        public static readonly Action ADownloadUpdateStart = new Action("Download Update Start");
        public static readonly Action ADownloadUpdateEnd = new Action("Download Update End");

        // Starts
        public static readonly Action AOpenScreen = new Action("Open Screen");
        public static readonly Action AOpenStoryboard = new Action("Open Storyboard");
        public static readonly Action AOpenProject = new Action("Open Project");

        // Common Actions
        public static readonly Action ARunPrototype = new Action("Run Prototype");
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

        /// <summary>
        /// These two descriptions are full sentences rather than short labels, and they are sent
        /// exactly as written.
        /// </summary>
        public static readonly Action ARepeaterInvalidOperations = new Action("A Screen with a Repeater and invalid operations");
        public static readonly Action ARepeaterInvalidOperationsRemoval = new Action("Removal of invalid operations related to a repeater.");
        
        public static readonly Action ARegisterKey = new Action("Register Product Key");
        public static readonly Action AStartTrial = new Action("Start Trial");
	    public static readonly Action AStartWithTrialExpired = new Action("Start With Trial Expired");
        
        public static readonly Action APackSelected = new Action("Pack Selected");


        #endregion

        /// <summary>
        /// This is the only tracker instance. It stays null until ConfigureTracker runs, and each
        /// later ConfigureTracker call replaces it.
        /// </summary>
        private static AnalyticsTrackerImpl _InnerTracker;

        /// <summary>
        /// Set only by ConfigureUserInformation and read on every Track call, so a change affects
        /// only events sent after it.
        /// </summary>
        private static string _InstallationId;
        private static string _SessionId;

        public static string InstallationId
        {
            get
            {
                return _InstallationId;
            }
        }

        /// <summary>
        /// Every tracking, Enable and Disable call goes through this guard, so none of them can
        /// reach a null tracker silently.
        /// </summary>
        private static AnalyticsTrackerImpl Tracker
        {
            get
            {
                if (_InnerTracker == null)
                {
                    DataContract.RaiseInvalidOperationException("Tracker not configured. Call ConfigureTracker before using the analytics service");
                }
                return _InnerTracker;
            }
        }

        /// <summary>
        /// Each call builds a new AnalyticsTrackerImpl, which starts disabled. After reconfiguring,
        /// Enable must be called again or every event is dropped.
        /// </summary>
        public static void ConfigureTracker(Action<Microsoft.WebAnalytics.AnalyticsEvent> log)
        {
            _InnerTracker = new AnalyticsTrackerImpl(log);
        }

        /// <summary>
        /// Uses the session id as the label, whereas the plain Track overloads use the installation
        /// id.
        /// </summary>
        public static void TrackWithSessionId(Category category, Action action)
        {
            Tracker.Track(category.ToString(), action.ToString(), _SessionId, null);
        }

        /// <summary>
        /// For example, Track(CViewDesigner, ASave) forwards ("View Designer", "Save",
        /// _InstallationId, null).
        /// </summary>
        public static void Track(Category category, Action action)
        {
            Tracker.Track(category.ToString(), action.ToString(), _InstallationId, null);
        }

        /// <summary>
        /// Same as the overload above, but it attaches a numeric value to the event.
        /// </summary>
        public static void Track(Category category, Action action, int value)
        {
            Tracker.Track(category.ToString(), action.ToString(), _InstallationId, value);
        }

        /// <summary>
        /// The caller's label replaces the installation id, so the event carries no user id unless
        /// the caller puts one in the label.
        /// </summary>
        public static void TrackWithCustomLabel(Category category, Action action, string customLabel)
        {
            Tracker.Track(category.ToString(), action.ToString(), customLabel, null);
        }

        public static void Track(Category category, Action action, string customLabel, int value)
        {
            Tracker.Track(category.ToString(), action.ToString(), customLabel, value);
        }

        /// <summary>
        /// Takes raw strings, so the category and action do not have to be among the predefined
        /// values above.
        /// </summary>
        public static void Track(string category, string action, string label, int? value)
        {
            Tracker.Track(category, action, label, value);
        }

        /// <summary>
        /// Fails through the Tracker guard if ConfigureTracker has not been called yet.
        /// </summary>
        public static void Enable()
        {
            Tracker.Enable();
        }

        public static void Disable()
        {
            Tracker.Disable();
        }

        /// <summary>
        /// Does not go through Tracker, so it can be called before or after ConfigureTracker.
        /// </summary>
        public static void ConfigureUserInformation(string installationId, string sessionId)
        {
            _InstallationId = installationId;
            _SessionId = sessionId;
        }
    }
}
