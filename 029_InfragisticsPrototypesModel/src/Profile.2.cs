#pragma warning disable 1591

namespace Infragistics.Prototypes.Model {
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class Profile : DataObject {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "Profile", DataTypeKind.Concrete, typeof(Profile), typeof(DataObject), null, t => new Profile(), LoadTypeMembers, null);
        public static readonly DataProperty ProjectPreferencesProperty = DataProperty.Create(DataTypeInstance, "ProjectPreferences", typeof(DataCollection<ProjectPreferences>), null, DataPropertyFlags.None);
        public static readonly DataProperty ControlsUsageProperty = DataProperty.Create(DataTypeInstance, "ControlsUsage", typeof(DataCollection<ControlUsageCount>), null, DataPropertyFlags.None);
        public static readonly DataProperty IsEnvironmentUnstableProperty = DataProperty.Create(DataTypeInstance, "IsEnvironmentUnstable", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty LastScreenBoundsProperty = DataProperty.Create(DataTypeInstance, "LastScreenBounds", Primitives.BoundsDataType.Instance, Primitives.Bounds.Zero, DataPropertyFlags.None);
        public static readonly DataProperty CollectInfoProperty = DataProperty.Create(DataTypeInstance, "CollectInfo", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty CheckForUpdatesOnStartupProperty = DataProperty.Create(DataTypeInstance, "CheckForUpdatesOnStartup", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty IsInitalizedProperty = DataProperty.Create(DataTypeInstance, "IsInitalized", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty DisplayPropertyEditorOnRightClickOnlyProperty = DataProperty.Create(DataTypeInstance, "DisplayPropertyEditorOnRightClickOnly", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty DefaultAddInteractionOptionProperty = DataProperty.Create(DataTypeInstance, "DefaultAddInteractionOption", AddInteractionOptionDataType.Instance, AddInteractionOption.None, DataPropertyFlags.None);
        public static readonly DataProperty ViewDesignerToolboxOpenedProperty = DataProperty.Create(DataTypeInstance, "ViewDesignerToolboxOpened", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty FlowDesignerToolboxOpenedProperty = DataProperty.Create(DataTypeInstance, "FlowDesignerToolboxOpened", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty IsFirstTimeIntroShowedProperty = DataProperty.Create(DataTypeInstance, "IsFirstTimeIntroShowed", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty IsStatesExplorerLegendVisibleProperty = DataProperty.Create(DataTypeInstance, "IsStatesExplorerLegendVisible", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty SampleProjectsFoldersProperty = DataProperty.Create(DataTypeInstance, "SampleProjectsFolders", typeof(DataCollection<string>), null, DataPropertyFlags.None);
        public static readonly DataProperty StatesFlowPreviewMinimizedProperty = DataProperty.Create(DataTypeInstance, "StatesFlowPreviewMinimized", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty LicenseAgreementVersionAcceptedProperty = DataProperty.Create(DataTypeInstance, "LicenseAgreementVersionAccepted", typeof(int), 0, DataPropertyFlags.None);
        public static readonly DataProperty FirstTimeIntroWasDismissedProperty = DataProperty.Create(DataTypeInstance, "FirstTimeIntroWasDismissed", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty HighlightInteractionsProperty = DataProperty.Create(DataTypeInstance, "HighlightInteractions", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty ShowNotesProperty = DataProperty.Create(DataTypeInstance, "ShowNotes", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty PromptBeforeEditTemplateProperty = DataProperty.Create(DataTypeInstance, "PromptBeforeEditTemplate", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty ShowThumbnailsOnInteractionExplorerProperty = DataProperty.Create(DataTypeInstance, "ShowThumbnailsOnInteractionExplorer", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty DisableCloudShareProperty = DataProperty.Create(DataTypeInstance, "DisableCloudShare", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty UseSilverlightPlayerProperty = DataProperty.Create(DataTypeInstance, "UseSilverlightPlayer", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty LocalShareFolderProperty = DataProperty.Create(DataTypeInstance, "LocalShareFolder", typeof(string), "", DataPropertyFlags.None);
        public static readonly DataProperty EnableThumbnailsProperty = DataProperty.Create(DataTypeInstance, "EnableThumbnails", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty EnableServerThumbnailsProperty = DataProperty.Create(DataTypeInstance, "EnableServerThumbnails", typeof(bool), false, DataPropertyFlags.None);
        public static readonly DataProperty EnableThumbnailCacheProperty = DataProperty.Create(DataTypeInstance, "EnableThumbnailCache", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty ShowContainerEditionTipsProperty = DataProperty.Create(DataTypeInstance, "ShowContainerEditionTips", typeof(bool), true, DataPropertyFlags.None);
        public static readonly DataProperty HasCreatedAScreenPartProperty = DataProperty.Create(DataTypeInstance, "HasCreatedAScreenPart", typeof(bool), false, DataPropertyFlags.None);
        #region Type Loader

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            // pre-allocate buffer for collection to avoid resizing/copying
            collection.Capacity = 29;

            // add members
            collection.Add(ProjectPreferencesProperty);
            collection.Add(ControlsUsageProperty);
            collection.Add(IsEnvironmentUnstableProperty);
            collection.Add(LastScreenBoundsProperty);
            collection.Add(CollectInfoProperty);
            collection.Add(CheckForUpdatesOnStartupProperty);
            collection.Add(IsInitalizedProperty);
            collection.Add(DisplayPropertyEditorOnRightClickOnlyProperty);
            collection.Add(DefaultAddInteractionOptionProperty);
            collection.Add(ViewDesignerToolboxOpenedProperty);
            collection.Add(FlowDesignerToolboxOpenedProperty);
            collection.Add(IsFirstTimeIntroShowedProperty);
            collection.Add(IsStatesExplorerLegendVisibleProperty);
            collection.Add(SampleProjectsFoldersProperty);
            collection.Add(StatesFlowPreviewMinimizedProperty);
            collection.Add(LicenseAgreementVersionAcceptedProperty);
            collection.Add(FirstTimeIntroWasDismissedProperty);
            collection.Add(HighlightInteractionsProperty);
            collection.Add(ShowNotesProperty);
            collection.Add(PromptBeforeEditTemplateProperty);
            collection.Add(ShowThumbnailsOnInteractionExplorerProperty);
            collection.Add(DisableCloudShareProperty);
            collection.Add(UseSilverlightPlayerProperty);
            collection.Add(LocalShareFolderProperty);
            collection.Add(EnableThumbnailsProperty);
            collection.Add(EnableServerThumbnailsProperty);
            collection.Add(EnableThumbnailCacheProperty);
            collection.Add(ShowContainerEditionTipsProperty);
            collection.Add(HasCreatedAScreenPartProperty);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }

        #endregion // Type Loader
        #region Writing and Reading

        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteCollection(ProjectPreferencesProperty, _projectPreferences);
            writer.WriteCollection(ControlsUsageProperty, _controlsUsage);
            writer.WriteBool(IsEnvironmentUnstableProperty, _isEnvironmentUnstable);
            writer.WriteObject(LastScreenBoundsProperty, _lastScreenBounds);
            writer.WriteBool(CollectInfoProperty, _collectInfo);
            writer.WriteBool(CheckForUpdatesOnStartupProperty, _checkForUpdatesOnStartup);
            writer.WriteBool(IsInitalizedProperty, _isInitalized);
            writer.WriteBool(DisplayPropertyEditorOnRightClickOnlyProperty, _displayPropertyEditorOnRightClickOnly);
            writer.WriteEnum(DefaultAddInteractionOptionProperty, _defaultAddInteractionOption, AddInteractionOptionDataType.Instance.Flags);
            writer.WriteBool(ViewDesignerToolboxOpenedProperty, _viewDesignerToolboxOpened);
            writer.WriteBool(FlowDesignerToolboxOpenedProperty, _flowDesignerToolboxOpened);
            writer.WriteBool(IsFirstTimeIntroShowedProperty, _isFirstTimeIntroShowed);
            writer.WriteBool(IsStatesExplorerLegendVisibleProperty, _isStatesExplorerLegendVisible);
            writer.WriteCollection(SampleProjectsFoldersProperty, _sampleProjectsFolders);
            writer.WriteBool(StatesFlowPreviewMinimizedProperty, _statesFlowPreviewMinimized);
            writer.WriteInt(LicenseAgreementVersionAcceptedProperty, _licenseAgreementVersionAccepted);
            writer.WriteBool(FirstTimeIntroWasDismissedProperty, _firstTimeIntroWasDismissed);
            writer.WriteBool(HighlightInteractionsProperty, _highlightInteractions);
            writer.WriteBool(ShowNotesProperty, _showNotes);
            writer.WriteBool(PromptBeforeEditTemplateProperty, _promptBeforeEditTemplate);
            writer.WriteBool(ShowThumbnailsOnInteractionExplorerProperty, _showThumbnailsOnInteractionExplorer);
            writer.WriteBool(DisableCloudShareProperty, _disableCloudShare);
            writer.WriteBool(UseSilverlightPlayerProperty, _useSilverlightPlayer);
            writer.WriteString(LocalShareFolderProperty, _localShareFolder);
            writer.WriteBool(EnableThumbnailsProperty, _enableThumbnails);
            writer.WriteBool(EnableServerThumbnailsProperty, _enableServerThumbnails);
            writer.WriteBool(EnableThumbnailCacheProperty, _enableThumbnailCache);
            writer.WriteBool(ShowContainerEditionTipsProperty, _showContainerEditionTips);
            writer.WriteBool(HasCreatedAScreenPartProperty, _hasCreatedAScreenPart);
            base.WriteValues(writer);
        }

        #endregion // Writing and Reading

        #region Dynamic Member Access
        /// <summary>
        /// Returns the value of the specified property.
        /// </summary>
        /// <param name="prop">The property for which to retrieve the value.</param>
        /// <param name="createDefaultInstance">If true, indicates that the method should return an instance of the property value type if no value has been set.</param>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
            case 9:
                if (prop == ShowNotesProperty) { return this.ShowNotes; }
                break;
            case 11:
                if (prop == CollectInfoProperty) { return this.CollectInfo; }
                break;
            case 12:
                if (prop == IsInitalizedProperty) { return this.IsInitalized; }
                break;
            case 13:
                if (prop == ControlsUsageProperty) { return this.ControlsUsage; }
                break;
            case 16:
                if (prop == LastScreenBoundsProperty) { return this.LastScreenBounds; }
                else if (prop == LocalShareFolderProperty) { return this.LocalShareFolder; }
                else if (prop == EnableThumbnailsProperty) { return this.EnableThumbnails; }
                break;
            case 17:
                if (prop == DisableCloudShareProperty) { return this.DisableCloudShare; }
                break;
            case 18:
                if (prop == ProjectPreferencesProperty) { return this.ProjectPreferences; }
                break;
            case 20:
                if (prop == UseSilverlightPlayerProperty) { return this.UseSilverlightPlayer; }
                else if (prop == EnableThumbnailCacheProperty) { return this.EnableThumbnailCache; }
                break;
            case 21:
                if (prop == IsEnvironmentUnstableProperty) { return this.IsEnvironmentUnstable; }
                else if (prop == SampleProjectsFoldersProperty) { return this.SampleProjectsFolders; }
                else if (prop == HighlightInteractionsProperty) { return this.HighlightInteractions; }
                else if (prop == HasCreatedAScreenPartProperty) { return this.HasCreatedAScreenPart; }
                break;
            case 22:
                if (prop == IsFirstTimeIntroShowedProperty) { return this.IsFirstTimeIntroShowed; }
                else if (prop == EnableServerThumbnailsProperty) { return this.EnableServerThumbnails; }
                break;
            case 24:
                if (prop == CheckForUpdatesOnStartupProperty) { return this.CheckForUpdatesOnStartup; }
                else if (prop == PromptBeforeEditTemplateProperty) { return this.PromptBeforeEditTemplate; }
                else if (prop == ShowContainerEditionTipsProperty) { return this.ShowContainerEditionTips; }
                break;
            case 25:
                if (prop == ViewDesignerToolboxOpenedProperty) { return this.ViewDesignerToolboxOpened; }
                else if (prop == FlowDesignerToolboxOpenedProperty) { return this.FlowDesignerToolboxOpened; }
                break;
            case 26:
                if (prop == StatesFlowPreviewMinimizedProperty) { return this.StatesFlowPreviewMinimized; }
                else if (prop == FirstTimeIntroWasDismissedProperty) { return this.FirstTimeIntroWasDismissed; }
                break;
            case 27:
                if (prop == DefaultAddInteractionOptionProperty) { return this.DefaultAddInteractionOption; }
                break;
            case 29:
                if (prop == IsStatesExplorerLegendVisibleProperty) { return this.IsStatesExplorerLegendVisible; }
                break;
            case 31:
                if (prop == LicenseAgreementVersionAcceptedProperty) { return this.LicenseAgreementVersionAccepted; }
                break;
            case 35:
                if (prop == ShowThumbnailsOnInteractionExplorerProperty) { return this.ShowThumbnailsOnInteractionExplorer; }
                break;
            case 37:
                if (prop == DisplayPropertyEditorOnRightClickOnlyProperty) { return this.DisplayPropertyEditorOnRightClickOnly; }
                break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        /// <param name="prop">The property for which to modify the value.</param>
        /// <param name="value">The new value.</param>
        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
            case 9:
                if (prop == ShowNotesProperty) { this.ShowNotes = (bool)value; return; }
                break;
            case 11:
                if (prop == CollectInfoProperty) { this.CollectInfo = (bool)value; return; }
                break;
            case 12:
                if (prop == IsInitalizedProperty) { this.IsInitalized = (bool)value; return; }
                break;
            case 13:
                if (prop == ControlsUsageProperty) { Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("ControlsUsage"); }
                break;
            case 16:
                if (prop == LastScreenBoundsProperty) { this.LastScreenBounds = (Infragistics.Prototypes.Model.Primitives.Bounds)value; return; }
                else if (prop == LocalShareFolderProperty) { this.LocalShareFolder = (string)value; return; }
                else if (prop == EnableThumbnailsProperty) { this.EnableThumbnails = (bool)value; return; }
                break;
            case 17:
                if (prop == DisableCloudShareProperty) { this.DisableCloudShare = (bool)value; return; }
                break;
            case 18:
                if (prop == ProjectPreferencesProperty) { Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("ProjectPreferences"); }
                break;
            case 20:
                if (prop == UseSilverlightPlayerProperty) { this.UseSilverlightPlayer = (bool)value; return; }
                else if (prop == EnableThumbnailCacheProperty) { this.EnableThumbnailCache = (bool)value; return; }
                break;
            case 21:
                if (prop == IsEnvironmentUnstableProperty) { this.IsEnvironmentUnstable = (bool)value; return; }
                else if (prop == SampleProjectsFoldersProperty) { Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("SampleProjectsFolders"); }
                else if (prop == HighlightInteractionsProperty) { this.HighlightInteractions = (bool)value; return; }
                else if (prop == HasCreatedAScreenPartProperty) { this.HasCreatedAScreenPart = (bool)value; return; }
                break;
            case 22:
                if (prop == IsFirstTimeIntroShowedProperty) { this.IsFirstTimeIntroShowed = (bool)value; return; }
                else if (prop == EnableServerThumbnailsProperty) { this.EnableServerThumbnails = (bool)value; return; }
                break;
            case 24:
                if (prop == CheckForUpdatesOnStartupProperty) { this.CheckForUpdatesOnStartup = (bool)value; return; }
                else if (prop == PromptBeforeEditTemplateProperty) { this.PromptBeforeEditTemplate = (bool)value; return; }
                else if (prop == ShowContainerEditionTipsProperty) { this.ShowContainerEditionTips = (bool)value; return; }
                break;
            case 25:
                if (prop == ViewDesignerToolboxOpenedProperty) { this.ViewDesignerToolboxOpened = (bool)value; return; }
                else if (prop == FlowDesignerToolboxOpenedProperty) { this.FlowDesignerToolboxOpened = (bool)value; return; }
                break;
            case 26:
                if (prop == StatesFlowPreviewMinimizedProperty) { this.StatesFlowPreviewMinimized = (bool)value; return; }
                else if (prop == FirstTimeIntroWasDismissedProperty) { this.FirstTimeIntroWasDismissed = (bool)value; return; }
                break;
            case 27:
                if (prop == DefaultAddInteractionOptionProperty) { this.DefaultAddInteractionOption = (AddInteractionOption)value; return; }
                break;
            case 29:
                if (prop == IsStatesExplorerLegendVisibleProperty) { this.IsStatesExplorerLegendVisible = (bool)value; return; }
                break;
            case 31:
                if (prop == LicenseAgreementVersionAcceptedProperty) { this.LicenseAgreementVersionAccepted = (int)value; return; }
                break;
            case 35:
                if (prop == ShowThumbnailsOnInteractionExplorerProperty) { this.ShowThumbnailsOnInteractionExplorer = (bool)value; return; }
                break;
            case 37:
                if (prop == DisplayPropertyEditorOnRightClickOnlyProperty) { this.DisplayPropertyEditorOnRightClickOnly = (bool)value; return; }
                break;
            }

            base.SetValue(prop, value);
        }
        #endregion // Dynamic Member Access
    
        public Profile() {
            this.Initialize();
        }

        private void Initialize() {
            this.LastScreenBounds = Primitives.Bounds.Zero;
            this.DefaultAddInteractionOption = AddInteractionOption.None;
            this.ViewDesignerToolboxOpened = true;
            this.FlowDesignerToolboxOpened = true;
            this.IsStatesExplorerLegendVisible = true;
            this.StatesFlowPreviewMinimized = true;
            this.HighlightInteractions = true;
            this.ShowNotes = true;
            this.PromptBeforeEditTemplate = true;
            this.ShowThumbnailsOnInteractionExplorer = true;
            this.LocalShareFolder = string.Empty;
            this.EnableThumbnails = true;
            this.EnableThumbnailCache = true;
            this.ShowContainerEditionTips = true;
        }

        private Infragistics.Models.Data.DataCollection<ProjectPreferences> _projectPreferences;
        public Infragistics.Models.Data.DataCollection<ProjectPreferences> ProjectPreferences {
            get {
                if((null == _projectPreferences)) {
                    _projectPreferences = new Infragistics.Models.Data.DataCollection<ProjectPreferences>(this, ProjectPreferencesProperty);
                    Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, ProjectPreferencesProperty, _projectPreferences);
                }

                return _projectPreferences;
            }
        }

        private Infragistics.Models.Data.DataCollection<ControlUsageCount> _controlsUsage;
        public Infragistics.Models.Data.DataCollection<ControlUsageCount> ControlsUsage {
            get {
                if((null == _controlsUsage)) {
                    _controlsUsage = new Infragistics.Models.Data.DataCollection<ControlUsageCount>(this, ControlsUsageProperty);
                    Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, ControlsUsageProperty, _controlsUsage);
                }

                return _controlsUsage;
            }
        }

        private bool _isEnvironmentUnstable;
        public bool IsEnvironmentUnstable {
            get { return _isEnvironmentUnstable; }
            set {
                if((_isEnvironmentUnstable != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, IsEnvironmentUnstableProperty, value, (o, v) => ((Profile)o)._isEnvironmentUnstable = (bool)v, ref _isEnvironmentUnstable);
                }
            }
        }

        private Infragistics.Prototypes.Model.Primitives.Bounds _lastScreenBounds;
        public Infragistics.Prototypes.Model.Primitives.Bounds LastScreenBounds {
            get { return _lastScreenBounds; }
            set {
                if((_lastScreenBounds != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, LastScreenBoundsProperty, value, (o, v) => ((Profile)o)._lastScreenBounds = (Infragistics.Prototypes.Model.Primitives.Bounds)v, ref _lastScreenBounds);
                }
            }
        }

        private bool _collectInfo;
        public bool CollectInfo {
            get { return _collectInfo; }
            set {
                if((_collectInfo != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, CollectInfoProperty, value, (o, v) => ((Profile)o)._collectInfo = (bool)v, ref _collectInfo);
                }
            }
        }

        private bool _checkForUpdatesOnStartup;
        public bool CheckForUpdatesOnStartup {
            get { return _checkForUpdatesOnStartup; }
            set {
                if((_checkForUpdatesOnStartup != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, CheckForUpdatesOnStartupProperty, value, (o, v) => ((Profile)o)._checkForUpdatesOnStartup = (bool)v, ref _checkForUpdatesOnStartup);
                }
            }
        }

        private bool _isInitalized;
        public bool IsInitalized {
            get { return _isInitalized; }
            set {
                if((_isInitalized != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, IsInitalizedProperty, value, (o, v) => ((Profile)o)._isInitalized = (bool)v, ref _isInitalized);
                }
            }
        }

        private bool _displayPropertyEditorOnRightClickOnly;
        public bool DisplayPropertyEditorOnRightClickOnly {
            get { return _displayPropertyEditorOnRightClickOnly; }
            set {
                if((_displayPropertyEditorOnRightClickOnly != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, DisplayPropertyEditorOnRightClickOnlyProperty, value, (o, v) => ((Profile)o)._displayPropertyEditorOnRightClickOnly = (bool)v, ref _displayPropertyEditorOnRightClickOnly);
                }
            }
        }

        private AddInteractionOption _defaultAddInteractionOption;
        public AddInteractionOption DefaultAddInteractionOption {
            get { return _defaultAddInteractionOption; }
            set {
                if((_defaultAddInteractionOption != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, DefaultAddInteractionOptionProperty, value, (o, v) => ((Profile)o)._defaultAddInteractionOption = (AddInteractionOption)v, ref _defaultAddInteractionOption);
                }
            }
        }

        private bool _viewDesignerToolboxOpened;
        public bool ViewDesignerToolboxOpened {
            get { return _viewDesignerToolboxOpened; }
            set {
                if((_viewDesignerToolboxOpened != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ViewDesignerToolboxOpenedProperty, value, (o, v) => ((Profile)o)._viewDesignerToolboxOpened = (bool)v, ref _viewDesignerToolboxOpened);
                }
            }
        }

        private bool _flowDesignerToolboxOpened;
        public bool FlowDesignerToolboxOpened {
            get { return _flowDesignerToolboxOpened; }
            set {
                if((_flowDesignerToolboxOpened != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, FlowDesignerToolboxOpenedProperty, value, (o, v) => ((Profile)o)._flowDesignerToolboxOpened = (bool)v, ref _flowDesignerToolboxOpened);
                }
            }
        }

        private bool _isFirstTimeIntroShowed;
        public bool IsFirstTimeIntroShowed {
            get { return _isFirstTimeIntroShowed; }
            set {
                if((_isFirstTimeIntroShowed != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, IsFirstTimeIntroShowedProperty, value, (o, v) => ((Profile)o)._isFirstTimeIntroShowed = (bool)v, ref _isFirstTimeIntroShowed);
                }
            }
        }

        private bool _isStatesExplorerLegendVisible;
        public bool IsStatesExplorerLegendVisible {
            get { return _isStatesExplorerLegendVisible; }
            set {
                if((_isStatesExplorerLegendVisible != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, IsStatesExplorerLegendVisibleProperty, value, (o, v) => ((Profile)o)._isStatesExplorerLegendVisible = (bool)v, ref _isStatesExplorerLegendVisible);
                }
            }
        }

        private Infragistics.Models.Data.DataCollection<string> _sampleProjectsFolders;
        public Infragistics.Models.Data.DataCollection<string> SampleProjectsFolders {
            get {
                if((null == _sampleProjectsFolders)) {
                    _sampleProjectsFolders = new Infragistics.Models.Data.DataCollection<string>(this, SampleProjectsFoldersProperty);
                    Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, SampleProjectsFoldersProperty, _sampleProjectsFolders);
                }

                return _sampleProjectsFolders;
            }
        }

        private bool _statesFlowPreviewMinimized;
        public bool StatesFlowPreviewMinimized {
            get { return _statesFlowPreviewMinimized; }
            set {
                if((_statesFlowPreviewMinimized != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, StatesFlowPreviewMinimizedProperty, value, (o, v) => ((Profile)o)._statesFlowPreviewMinimized = (bool)v, ref _statesFlowPreviewMinimized);
                }
            }
        }

        private int _licenseAgreementVersionAccepted;
        public int LicenseAgreementVersionAccepted {
            get { return _licenseAgreementVersionAccepted; }
            set {
                if((_licenseAgreementVersionAccepted != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, LicenseAgreementVersionAcceptedProperty, value, (o, v) => ((Profile)o)._licenseAgreementVersionAccepted = (int)v, ref _licenseAgreementVersionAccepted);
                }
            }
        }

        private bool _firstTimeIntroWasDismissed;
        public bool FirstTimeIntroWasDismissed {
            get { return _firstTimeIntroWasDismissed; }
            set {
                if((_firstTimeIntroWasDismissed != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, FirstTimeIntroWasDismissedProperty, value, (o, v) => ((Profile)o)._firstTimeIntroWasDismissed = (bool)v, ref _firstTimeIntroWasDismissed);
                }
            }
        }

        private bool _highlightInteractions;
        public bool HighlightInteractions {
            get { return _highlightInteractions; }
            set {
                if((_highlightInteractions != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, HighlightInteractionsProperty, value, (o, v) => ((Profile)o)._highlightInteractions = (bool)v, ref _highlightInteractions);
                }
            }
        }

        private bool _showNotes;
        public bool ShowNotes {
            get { return _showNotes; }
            set {
                if((_showNotes != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ShowNotesProperty, value, (o, v) => ((Profile)o)._showNotes = (bool)v, ref _showNotes);
                }
            }
        }

        private bool _promptBeforeEditTemplate;
        public bool PromptBeforeEditTemplate {
            get { return _promptBeforeEditTemplate; }
            set {
                if((_promptBeforeEditTemplate != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, PromptBeforeEditTemplateProperty, value, (o, v) => ((Profile)o)._promptBeforeEditTemplate = (bool)v, ref _promptBeforeEditTemplate);
                }
            }
        }

        private bool _showThumbnailsOnInteractionExplorer;
        public bool ShowThumbnailsOnInteractionExplorer {
            get { return _showThumbnailsOnInteractionExplorer; }
            set {
                if((_showThumbnailsOnInteractionExplorer != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ShowThumbnailsOnInteractionExplorerProperty, value, (o, v) => ((Profile)o)._showThumbnailsOnInteractionExplorer = (bool)v, ref _showThumbnailsOnInteractionExplorer);
                }
            }
        }

        private bool _disableCloudShare;
        public bool DisableCloudShare {
            get { return _disableCloudShare; }
            set {
                if((_disableCloudShare != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, DisableCloudShareProperty, value, (o, v) => ((Profile)o)._disableCloudShare = (bool)v, ref _disableCloudShare);
                }
            }
        }
        private bool _useSilverlightPlayer;
        public bool UseSilverlightPlayer {
            get { return _useSilverlightPlayer; }
            set {
                if((_useSilverlightPlayer != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, UseSilverlightPlayerProperty, value, (o, v) => ((Profile)o)._useSilverlightPlayer = (bool)v, ref _useSilverlightPlayer);
                }
            }
        }
        private string _localShareFolder;
        public string LocalShareFolder {
            get { return _localShareFolder; }
            set {
                if((_localShareFolder != value)) {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "LocalShareFolder");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, LocalShareFolderProperty, value, (o, v) => ((Profile)o)._localShareFolder = (string)v, ref _localShareFolder);
                }
            }
        }

        private bool _enableThumbnails;
        public bool EnableThumbnails {
            get { return _enableThumbnails; }
            set {
                if((_enableThumbnails != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, EnableThumbnailsProperty, value, (o, v) => ((Profile)o)._enableThumbnails = (bool)v, ref _enableThumbnails);
                }
            }
        }

        private bool _enableServerThumbnails;
        public bool EnableServerThumbnails {
            get { return _enableServerThumbnails; }
            set {
                if((_enableServerThumbnails != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, EnableServerThumbnailsProperty, value, (o, v) => ((Profile)o)._enableServerThumbnails = (bool)v, ref _enableServerThumbnails);
                }
            }
        }

        private bool _enableThumbnailCache;
        public bool EnableThumbnailCache {
            get { return _enableThumbnailCache; }
            set {
                if((_enableThumbnailCache != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, EnableThumbnailCacheProperty, value, (o, v) => ((Profile)o)._enableThumbnailCache = (bool)v, ref _enableThumbnailCache);
                }
            }
        }

        private bool _showContainerEditionTips;
        public bool ShowContainerEditionTips {
            get { return _showContainerEditionTips; }
            set {
                if((_showContainerEditionTips != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ShowContainerEditionTipsProperty, value, (o, v) => ((Profile)o)._showContainerEditionTips = (bool)v, ref _showContainerEditionTips);
                }
            }
        }

        private bool _hasCreatedAScreenPart;
        public bool HasCreatedAScreenPart {
            get { return _hasCreatedAScreenPart; }
            set {
                if((_hasCreatedAScreenPart != value)) {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, HasCreatedAScreenPartProperty, value, (o, v) => ((Profile)o)._hasCreatedAScreenPart = (bool)v, ref _hasCreatedAScreenPart);
                }
            }
        }
    }
}

#pragma warning restore 1591
