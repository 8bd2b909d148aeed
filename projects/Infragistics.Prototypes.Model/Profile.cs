using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using System.CodeDom.Compiler;
namespace Infragistics.Prototypes.Model
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class Profile : DataObject
    {
        private DataCollection<ProjectPreferences> _projectPreferences;
        public static readonly DataProperty ProjectPreferencesProperty = DataProperty.Create(DataTypeInstance, "ProjectPreferences", typeof(DataCollection<ProjectPreferences>), null, DataPropertyFlags.None);
        #region ProjectPreferences

        public DataCollection<ProjectPreferences> ProjectPreferences
        {
            get
            {
                if (_projectPreferences == null)
                {
                    _projectPreferences = new DataCollection<ProjectPreferences>(this, ProjectPreferencesProperty);
                }
 #region ProjectPreferences -> Wrapper

                return _projectPreferences;
 #endregion

            }
        }
        #endregion

        private DataCollection<ControlUsageCount> _controlsUsage;
        public static readonly DataProperty ControlsUsageProperty = DataProperty.Create(DataTypeInstance, "ControlsUsage", typeof(DataCollection<ControlUsageCount>), null, DataPropertyFlags.None);
        #region ControlsUsage

        public DataCollection<ControlUsageCount> ControlsUsage
        {
            get
            {
                if (_controlsUsage == null)
                {
                    _controlsUsage = new DataCollection<ControlUsageCount>(this, ControlsUsageProperty);
                }
 #region ControlsUsage -> Wrapper

                return _controlsUsage;
 #endregion

            }
        }
        #endregion

        private bool _isEnvironmentUnstable = false;
        public static readonly DataProperty IsEnvironmentUnstableProperty = DataProperty.Create(DataTypeInstance, "IsEnvironmentUnstable", typeof(bool), false, DataPropertyFlags.None);
        #region IsEnvironmentUnstable

        public bool IsEnvironmentUnstable
        {
            get
            {
                return _isEnvironmentUnstable;
            }
            set
            {
                if (_isEnvironmentUnstable != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsEnvironmentUnstableProperty, value, null, ref _isEnvironmentUnstable);
                }
            }
        }
        #endregion

        private Bounds _lastScreenBounds;
        public static readonly DataProperty LastScreenBoundsProperty = DataProperty.Create(DataTypeInstance, "LastScreenBounds", BoundsDataType.Instance, Bounds.Zero, DataPropertyFlags.None);
        #region LastScreenBounds

        public Bounds LastScreenBounds
        {
            get
            {
                return _lastScreenBounds;
            }
            set
            {
                if (_lastScreenBounds != value)
                {
                    DataObjectImpl.SetValue<Bounds>(this, LastScreenBoundsProperty, value, null, ref _lastScreenBounds);
                }
            }
        }
        #endregion

        private bool _collectInfo = false;
        public static readonly DataProperty CollectInfoProperty = DataProperty.Create(DataTypeInstance, "CollectInfo", typeof(bool), false, DataPropertyFlags.None);
        #region CollectInfo

        public bool CollectInfo
        {
            get
            {
                return _collectInfo;
            }
            set
            {
                if (_collectInfo != value)
                {
                    DataObjectImpl.SetValue<bool>(this, CollectInfoProperty, value, null, ref _collectInfo);
                }
            }
        }
        #endregion

        private bool _checkForUpdatesOnStartup = false;
        public static readonly DataProperty CheckForUpdatesOnStartupProperty = DataProperty.Create(DataTypeInstance, "CheckForUpdatesOnStartup", typeof(bool), false, DataPropertyFlags.None);
        #region CheckForUpdatesOnStartup

        public bool CheckForUpdatesOnStartup
        {
            get
            {
                return _checkForUpdatesOnStartup;
            }
            set
            {
                if (_checkForUpdatesOnStartup != value)
                {
                    DataObjectImpl.SetValue<bool>(this, CheckForUpdatesOnStartupProperty, value, null, ref _checkForUpdatesOnStartup);
                }
            }
        }
        #endregion

        private bool _isInitalized = false;
        public static readonly DataProperty IsInitalizedProperty = DataProperty.Create(DataTypeInstance, "IsInitalized", typeof(bool), false, DataPropertyFlags.None);
        #region IsInitalized

        public bool IsInitalized
        {
            get
            {
                return _isInitalized;
            }
            set
            {
                if (_isInitalized != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsInitalizedProperty, value, null, ref _isInitalized);
                }
            }
        }
        #endregion

        private bool _displayPropertyEditorOnRightClickOnly = false;
        public static readonly DataProperty DisplayPropertyEditorOnRightClickOnlyProperty = DataProperty.Create(DataTypeInstance, "DisplayPropertyEditorOnRightClickOnly", typeof(bool), false, DataPropertyFlags.None);
        #region DisplayPropertyEditorOnRightClickOnly

        public bool DisplayPropertyEditorOnRightClickOnly
        {
            get
            {
                return _displayPropertyEditorOnRightClickOnly;
            }
            set
            {
                if (_displayPropertyEditorOnRightClickOnly != value)
                {
                    DataObjectImpl.SetValue<bool>(this, DisplayPropertyEditorOnRightClickOnlyProperty, value, null, ref _displayPropertyEditorOnRightClickOnly);
                }
            }
        }
        #endregion

        private AddInteractionOption _defaultAddInteractionOption;
        public static readonly DataProperty DefaultAddInteractionOptionProperty = DataProperty.Create(DataTypeInstance, "DefaultAddInteractionOption", AddInteractionOptionDataType.Instance, AddInteractionOption.None, DataPropertyFlags.None);
        #region DefaultAddInteractionOption

        public AddInteractionOption DefaultAddInteractionOption
        {
            get
            {
                return _defaultAddInteractionOption;
            }
            set
            {
                if (_defaultAddInteractionOption != value)
                {
                    DataObjectImpl.SetValue<AddInteractionOption>(this, DefaultAddInteractionOptionProperty, value, null, ref _defaultAddInteractionOption);
                }
            }
        }
        #endregion

        private bool _viewDesignerToolboxOpened = false;
        public static readonly DataProperty ViewDesignerToolboxOpenedProperty = DataProperty.Create(DataTypeInstance, "ViewDesignerToolboxOpened", typeof(bool), true, DataPropertyFlags.None);
        #region ViewDesignerToolboxOpened

        public bool ViewDesignerToolboxOpened
        {
            get
            {
                return _viewDesignerToolboxOpened;
            }
            set
            {
                if (_viewDesignerToolboxOpened != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ViewDesignerToolboxOpenedProperty, value, null, ref _viewDesignerToolboxOpened);
                }
            }
        }
        #endregion

        private bool _flowDesignerToolboxOpened = false;
        public static readonly DataProperty FlowDesignerToolboxOpenedProperty = DataProperty.Create(DataTypeInstance, "FlowDesignerToolboxOpened", typeof(bool), true, DataPropertyFlags.None);
        #region FlowDesignerToolboxOpened

        public bool FlowDesignerToolboxOpened
        {
            get
            {
                return _flowDesignerToolboxOpened;
            }
            set
            {
                if (_flowDesignerToolboxOpened != value)
                {
                    DataObjectImpl.SetValue<bool>(this, FlowDesignerToolboxOpenedProperty, value, null, ref _flowDesignerToolboxOpened);
                }
            }
        }
        #endregion

        private bool _isFirstTimeIntroShowed = false;
        public static readonly DataProperty IsFirstTimeIntroShowedProperty = DataProperty.Create(DataTypeInstance, "IsFirstTimeIntroShowed", typeof(bool), false, DataPropertyFlags.None);
        #region IsFirstTimeIntroShowed

        public bool IsFirstTimeIntroShowed
        {
            get
            {
                return _isFirstTimeIntroShowed;
            }
            set
            {
                if (_isFirstTimeIntroShowed != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsFirstTimeIntroShowedProperty, value, null, ref _isFirstTimeIntroShowed);
                }
            }
        }
        #endregion

        private bool _isStatesExplorerLegendVisible = false;
        public static readonly DataProperty IsStatesExplorerLegendVisibleProperty = DataProperty.Create(DataTypeInstance, "IsStatesExplorerLegendVisible", typeof(bool), true, DataPropertyFlags.None);
        #region IsStatesExplorerLegendVisible

        public bool IsStatesExplorerLegendVisible
        {
            get
            {
                return _isStatesExplorerLegendVisible;
            }
            set
            {
                if (_isStatesExplorerLegendVisible != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsStatesExplorerLegendVisibleProperty, value, null, ref _isStatesExplorerLegendVisible);
                }
            }
        }
        #endregion

        private DataCollection<string> _sampleProjectsFolders;
        public static readonly DataProperty SampleProjectsFoldersProperty = DataProperty.Create(DataTypeInstance, "SampleProjectsFolders", typeof(DataCollection<string>), null, DataPropertyFlags.None);
        #region SampleProjectsFolders

        public DataCollection<string> SampleProjectsFolders
        {
            get
            {
                if (_sampleProjectsFolders == null)
                {
                    _sampleProjectsFolders = new DataCollection<string>(this, SampleProjectsFoldersProperty);
                }
 #region SampleProjectsFolders -> Wrapper

                return _sampleProjectsFolders;
 #endregion

            }
        }
        #endregion

        private bool _statesFlowPreviewMinimized = false;
        public static readonly DataProperty StatesFlowPreviewMinimizedProperty = DataProperty.Create(DataTypeInstance, "StatesFlowPreviewMinimized", typeof(bool), true, DataPropertyFlags.None);
        #region StatesFlowPreviewMinimized

        public bool StatesFlowPreviewMinimized
        {
            get
            {
                return _statesFlowPreviewMinimized;
            }
            set
            {
                if (_statesFlowPreviewMinimized != value)
                {
                    DataObjectImpl.SetValue<bool>(this, StatesFlowPreviewMinimizedProperty, value, null, ref _statesFlowPreviewMinimized);
                }
            }
        }
        #endregion

        private int _licenseAgreementVersionAccepted = 0;
        public static readonly DataProperty LicenseAgreementVersionAcceptedProperty = DataProperty.Create(DataTypeInstance, "LicenseAgreementVersionAccepted", typeof(int), 0, DataPropertyFlags.None);
        #region LicenseAgreementVersionAccepted

        public int LicenseAgreementVersionAccepted
        {
            get
            {
                return _licenseAgreementVersionAccepted;
            }
            set
            {
                if (_licenseAgreementVersionAccepted != value)
                {
                    DataObjectImpl.SetValue<int>(this, LicenseAgreementVersionAcceptedProperty, value, null, ref _licenseAgreementVersionAccepted);
                }
            }
        }
        #endregion

        private bool _firstTimeIntroWasDismissed = false;
        public static readonly DataProperty FirstTimeIntroWasDismissedProperty = DataProperty.Create(DataTypeInstance, "FirstTimeIntroWasDismissed", typeof(bool), false, DataPropertyFlags.None);
        #region FirstTimeIntroWasDismissed

        public bool FirstTimeIntroWasDismissed
        {
            get
            {
                return _firstTimeIntroWasDismissed;
            }
            set
            {
                if (_firstTimeIntroWasDismissed != value)
                {
                    DataObjectImpl.SetValue<bool>(this, FirstTimeIntroWasDismissedProperty, value, null, ref _firstTimeIntroWasDismissed);
                }
            }
        }
        #endregion

        private bool _highlightInteractions = false;
        public static readonly DataProperty HighlightInteractionsProperty = DataProperty.Create(DataTypeInstance, "HighlightInteractions", typeof(bool), true, DataPropertyFlags.None);
        #region HighlightInteractions

        public bool HighlightInteractions
        {
            get
            {
                return _highlightInteractions;
            }
            set
            {
                if (_highlightInteractions != value)
                {
                    DataObjectImpl.SetValue<bool>(this, HighlightInteractionsProperty, value, null, ref _highlightInteractions);
                }
            }
        }
        #endregion

        private bool _showNotes = false;
        public static readonly DataProperty ShowNotesProperty = DataProperty.Create(DataTypeInstance, "ShowNotes", typeof(bool), true, DataPropertyFlags.None);
        #region ShowNotes

        public bool ShowNotes
        {
            get
            {
                return _showNotes;
            }
            set
            {
                if (_showNotes != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowNotesProperty, value, null, ref _showNotes);
                }
            }
        }
        #endregion

        private bool _showThumbnailsOnInteractionExplorer = false;
        public static readonly DataProperty ShowThumbnailsOnInteractionExplorerProperty = DataProperty.Create(DataTypeInstance, "ShowThumbnailsOnInteractionExplorer", typeof(bool), true, DataPropertyFlags.None);
        #region ShowThumbnailsOnInteractionExplorer

        public bool ShowThumbnailsOnInteractionExplorer
        {
            get
            {
                return _showThumbnailsOnInteractionExplorer;
            }
            set
            {
                if (_showThumbnailsOnInteractionExplorer != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowThumbnailsOnInteractionExplorerProperty, value, null, ref _showThumbnailsOnInteractionExplorer);
                }
            }
        }
        #endregion

        private bool _disableCloudShare = false;
        public static readonly DataProperty DisableCloudShareProperty = DataProperty.Create(DataTypeInstance, "DisableCloudShare", typeof(bool), false, DataPropertyFlags.None);
        #region DisableCloudShare

        public bool DisableCloudShare
        {
            get
            {
                return _disableCloudShare;
            }
            set
            {
                if (_disableCloudShare != value)
                {
                    DataObjectImpl.SetValue<bool>(this, DisableCloudShareProperty, value, null, ref _disableCloudShare);
                }
            }
        }
        #endregion

        private bool _useSilverlightPlayer = false;
        public static readonly DataProperty UseSilverlightPlayerProperty = DataProperty.Create(DataTypeInstance, "UseSilverlightPlayer", typeof(bool), false, DataPropertyFlags.None);
        #region UseSilverlightPlayer

        public bool UseSilverlightPlayer
        {
            get
            {
                return _useSilverlightPlayer;
            }
            set
            {
                if (_useSilverlightPlayer != value)
                {
                    DataObjectImpl.SetValue<bool>(this, UseSilverlightPlayerProperty, value, null, ref _useSilverlightPlayer);
                }
            }
        }
        #endregion

        private string _localShareFolder;
        public static readonly DataProperty LocalShareFolderProperty = DataProperty.Create(DataTypeInstance, "LocalShareFolder", typeof(string), string.Empty, DataPropertyFlags.None);
        #region LocalShareFolder

        public string LocalShareFolder
        {
            get
            {
                return _localShareFolder;
            }
            set
            {
                if (_localShareFolder != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "LocalShareFolder");
                    DataObjectImpl.SetValue<string>(this, LocalShareFolderProperty, value, null, ref _localShareFolder);
                }
            }
        }
        #endregion

        private bool _localShareDoNotAskToOverwrite = false;
        public static readonly DataProperty LocalShareDoNotAskToOverwriteProperty = DataProperty.Create(DataTypeInstance, "LocalShareDoNotAskToOverwrite", typeof(bool), false, DataPropertyFlags.None);
        #region LocalShareDoNotAskToOverwrite

        public bool LocalShareDoNotAskToOverwrite
        {
            get
            {
                return _localShareDoNotAskToOverwrite;
            }
            set
            {
                if (_localShareDoNotAskToOverwrite != value)
                {
                    DataObjectImpl.SetValue<bool>(this, LocalShareDoNotAskToOverwriteProperty, value, null, ref _localShareDoNotAskToOverwrite);
                }
            }
        }
        #endregion

        private bool _enableThumbnails = false;
        public static readonly DataProperty EnableThumbnailsProperty = DataProperty.Create(DataTypeInstance, "EnableThumbnails", typeof(bool), true, DataPropertyFlags.None);
        #region EnableThumbnails

        public bool EnableThumbnails
        {
            get
            {
                return _enableThumbnails;
            }
            set
            {
                if (_enableThumbnails != value)
                {
                    DataObjectImpl.SetValue<bool>(this, EnableThumbnailsProperty, value, null, ref _enableThumbnails);
                }
            }
        }
        #endregion

        private bool _enableServerThumbnails = false;
        public static readonly DataProperty EnableServerThumbnailsProperty = DataProperty.Create(DataTypeInstance, "EnableServerThumbnails", typeof(bool), false, DataPropertyFlags.None);
        #region EnableServerThumbnails

        public bool EnableServerThumbnails
        {
            get
            {
                return _enableServerThumbnails;
            }
            set
            {
                if (_enableServerThumbnails != value)
                {
                    DataObjectImpl.SetValue<bool>(this, EnableServerThumbnailsProperty, value, null, ref _enableServerThumbnails);
                }
            }
        }
        #endregion

        private bool _enableThumbnailCache = false;
        public static readonly DataProperty EnableThumbnailCacheProperty = DataProperty.Create(DataTypeInstance, "EnableThumbnailCache", typeof(bool), true, DataPropertyFlags.None);
        #region EnableThumbnailCache

        public bool EnableThumbnailCache
        {
            get
            {
                return _enableThumbnailCache;
            }
            set
            {
                if (_enableThumbnailCache != value)
                {
                    DataObjectImpl.SetValue<bool>(this, EnableThumbnailCacheProperty, value, null, ref _enableThumbnailCache);
                }
            }
        }
        #endregion

        private bool _showContainerEditionTips = false;
        public static readonly DataProperty ShowContainerEditionTipsProperty = DataProperty.Create(DataTypeInstance, "ShowContainerEditionTips", typeof(bool), true, DataPropertyFlags.None);
        #region ShowContainerEditionTips

        public bool ShowContainerEditionTips
        {
            get
            {
                return _showContainerEditionTips;
            }
            set
            {
                if (_showContainerEditionTips != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowContainerEditionTipsProperty, value, null, ref _showContainerEditionTips);
                }
            }
        }
        #endregion

        private bool _showItemTemplateEditionTips = false;
        public static readonly DataProperty ShowItemTemplateEditionTipsProperty = DataProperty.Create(DataTypeInstance, "ShowItemTemplateEditionTips", typeof(bool), true, DataPropertyFlags.None);
        #region ShowItemTemplateEditionTips

        public bool ShowItemTemplateEditionTips
        {
            get
            {
                return _showItemTemplateEditionTips;
            }
            set
            {
                if (_showItemTemplateEditionTips != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowItemTemplateEditionTipsProperty, value, null, ref _showItemTemplateEditionTips);
                }
            }
        }
        #endregion

        private bool _showScreenPartInstanceEditionTips = false;
        public static readonly DataProperty ShowScreenPartInstanceEditionTipsProperty = DataProperty.Create(DataTypeInstance, "ShowScreenPartInstanceEditionTips", typeof(bool), true, DataPropertyFlags.None);
        #region ShowScreenPartInstanceEditionTips

        public bool ShowScreenPartInstanceEditionTips
        {
            get
            {
                return _showScreenPartInstanceEditionTips;
            }
            set
            {
                if (_showScreenPartInstanceEditionTips != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowScreenPartInstanceEditionTipsProperty, value, null, ref _showScreenPartInstanceEditionTips);
                }
            }
        }
        #endregion

        private bool _showCopyPasteCrossScreenTips = false;
        public static readonly DataProperty ShowCopyPasteCrossScreenTipsProperty = DataProperty.Create(DataTypeInstance, "ShowCopyPasteCrossScreenTips", typeof(bool), true, DataPropertyFlags.None);
        #region ShowCopyPasteCrossScreenTips

        public bool ShowCopyPasteCrossScreenTips
        {
            get
            {
                return _showCopyPasteCrossScreenTips;
            }
            set
            {
                if (_showCopyPasteCrossScreenTips != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowCopyPasteCrossScreenTipsProperty, value, null, ref _showCopyPasteCrossScreenTips);
                }
            }
        }
        #endregion

        private bool _hasCreatedAScreenPart = false;
        public static readonly DataProperty HasCreatedAScreenPartProperty = DataProperty.Create(DataTypeInstance, "HasCreatedAScreenPart", typeof(bool), false, DataPropertyFlags.None);
        #region HasCreatedAScreenPart

        public bool HasCreatedAScreenPart
        {
            get
            {
                return _hasCreatedAScreenPart;
            }
            set
            {
                if (_hasCreatedAScreenPart != value)
                {
                    DataObjectImpl.SetValue<bool>(this, HasCreatedAScreenPartProperty, value, null, ref _hasCreatedAScreenPart);
                }
            }
        }
        #endregion

        private string _logLevel;
        public static readonly DataProperty LogLevelProperty = DataProperty.Create(DataTypeInstance, "LogLevel", typeof(string), string.Empty, DataPropertyFlags.None);
        #region LogLevel

        public string LogLevel
        {
            get
            {
                return _logLevel;
            }
            set
            {
                if (_logLevel != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "LogLevel");
                    DataObjectImpl.SetValue<string>(this, LogLevelProperty, value, null, ref _logLevel);
                }
            }
        }
        #endregion

        private bool _automaticallyApplyMaintenanceUpdates = false;
        public static readonly DataProperty AutomaticallyApplyMaintenanceUpdatesProperty = DataProperty.Create(DataTypeInstance, "AutomaticallyApplyMaintenanceUpdates", typeof(bool), true, DataPropertyFlags.None);
        #region AutomaticallyApplyMaintenanceUpdates

        public bool AutomaticallyApplyMaintenanceUpdates
        {
            get
            {
                return _automaticallyApplyMaintenanceUpdates;
            }
            set
            {
                if (_automaticallyApplyMaintenanceUpdates != value)
                {
                    DataObjectImpl.SetValue<bool>(this, AutomaticallyApplyMaintenanceUpdatesProperty, value, null, ref _automaticallyApplyMaintenanceUpdates);
                }
            }
        }
        #endregion

        private bool _showRetinaEditionTips = false;
        public static readonly DataProperty ShowRetinaEditionTipsProperty = DataProperty.Create(DataTypeInstance, "ShowRetinaEditionTips", typeof(bool), true, DataPropertyFlags.None);
        #region ShowRetinaEditionTips

        public bool ShowRetinaEditionTips
        {
            get
            {
                return _showRetinaEditionTips;
            }
            set
            {
                if (_showRetinaEditionTips != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowRetinaEditionTipsProperty, value, null, ref _showRetinaEditionTips);
                }
            }
        }
        #endregion

        private DataCollection<Promotion> _promotions;
        public static readonly DataProperty PromotionsProperty = DataProperty.Create(DataTypeInstance, "Promotions", typeof(DataCollection<Promotion>), null, DataPropertyFlags.None);
        #region Promotions

        public DataCollection<Promotion> Promotions
        {
            get
            {
                if (_promotions == null)
                {
                    _promotions = new DataCollection<Promotion>(this, PromotionsProperty);
                }
 #region Promotions -> Wrapper

                return _promotions;
 #endregion

            }
        }
        #endregion

        private string _sortImagesBy;
        public static readonly DataProperty SortImagesByProperty = DataProperty.Create(DataTypeInstance, "SortImagesBy", typeof(string), string.Empty, DataPropertyFlags.None);
        #region SortImagesBy

        public string SortImagesBy
        {
            get
            {
                return _sortImagesBy;
            }
            set
            {
                if (_sortImagesBy != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "SortImagesBy");
                    DataObjectImpl.SetValue<string>(this, SortImagesByProperty, value, null, ref _sortImagesBy);
                }
            }
        }
        #endregion

        private string _shareServerUrl;
        public static readonly DataProperty ShareServerUrlProperty = DataProperty.Create(DataTypeInstance, "ShareServerUrl", typeof(string), string.Empty, DataPropertyFlags.None);
        #region ShareServerUrl

        public string ShareServerUrl
        {
            get
            {
                return _shareServerUrl;
            }
            set
            {
                if (_shareServerUrl != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "ShareServerUrl");
                    DataObjectImpl.SetValue<string>(this, ShareServerUrlProperty, value, null, ref _shareServerUrl);
                }
            }
        }
        #endregion

        private bool _showWhySignInInfo = false;
        public static readonly DataProperty ShowWhySignInInfoProperty = DataProperty.Create(DataTypeInstance, "ShowWhySignInInfo", typeof(bool), true, DataPropertyFlags.None);
        #region ShowWhySignInInfo

        public bool ShowWhySignInInfo
        {
            get
            {
                return _showWhySignInInfo;
            }
            set
            {
                if (_showWhySignInInfo != value)
                {
                    DataObjectImpl.SetValue<bool>(this, ShowWhySignInInfoProperty, value, null, ref _showWhySignInInfo);
                }
            }
        }
        #endregion

        private string _screenpartLibraryFolder;
        public static readonly DataProperty ScreenpartLibraryFolderProperty = DataProperty.Create(DataTypeInstance, "ScreenpartLibraryFolder", typeof(string), string.Empty, DataPropertyFlags.None);
        #region ScreenpartLibraryFolder

        public string ScreenpartLibraryFolder
        {
            get
            {
                return _screenpartLibraryFolder;
            }
            set
            {
                if (_screenpartLibraryFolder != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "ScreenpartLibraryFolder");
                    DataObjectImpl.SetValue<string>(this, ScreenpartLibraryFolderProperty, value, null, ref _screenpartLibraryFolder);
                }
            }
        }
        #endregion

    }
}
