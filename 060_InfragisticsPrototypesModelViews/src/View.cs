using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Templates;
using System;
using System.CodeDom.Compiler;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views {
    /// <summary>
    /// Represents a base class for the main view, screen fragment, and template.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class View : ViewElement, IDocument, IBindScopeRoot {
        #region Abstract Members

        /// <summary>
        /// Creates the bind scope defining the relationship the of the datasource with the development platform.
        /// </summary>
        /// <returns>An instance of the bind scope describing how the datasource is interfacing its client endpoints.</returns>
        protected abstract IBindScope CreateBindScope();

        #endregion

        /// <summary>
        /// Maintains the identifier unique for the main scene within the view.
        /// </summary>
        private const string MainSceneId = "c4860d6c-2848-4952-bd3f-2dec0203ebd7";

        /// <summary>
        /// Maintains the identifier unique for the main key frame within the view.
        /// </summary>
        private const string MainKeyFrameId = "d14667f0-1c75-4dee-b7a6-342a027becd8";

        Scene _mainScene;
        private IBindScope _bindScope;
        private Content _content;
        private DeviceInfo _device;
        private DataCollection<Scene> _scenes;

        /// <summary>
        /// Initializes a new instance of the <see cref="View"/> class.
        /// </summary>
        public View() {
            Initialize();
        }

        #region IDocument

        DataObject IDocument.Content {
            get { return this; }
        }

        DocumentType IDocument.DocumentType {
            get { return GetDocumentType(); }
        }

        File IDocument.File {
            get { return File.GetSource(this); }
        }
        #endregion

        ViewElement IBindScopeRoot.Control {
            get { return this; }
        }

        ViewElement IBindScopeRoot.Content {
            get { return Content; }
        }

        /// <summary>
        /// Gets the bind scope defining the relationship the of the datasource with the development platform.
        /// </summary>
        public IBindScope BindScope { get { return _bindScope ?? (_bindScope = CreateBindScope()); } }

        /// <summary>
        /// Gets an unchangeable scene property.
        /// </summary>
        /// <value>
        /// Local main scene instance.
        /// </value>
        public Scene MainScene { get { return _mainScene ?? (_mainScene = CreateMainScene()); } }

        /// <summary>
        /// Gets an unchangeable key frame property.
        /// </summary>
        /// <value>
        /// Key frame instance of the main scene.
        /// </value>
        public KeyFrame MainKeyFrame { get { return MainScene.KeyFrames[0]; } }

        /// <summary>
        /// Gets an unchangeable default scene.
        /// </summary>
        /// <value>
        /// Default scene instance.
        /// </value>
        public Scene DefaultScene { get { return Scenes[0]; } }

        /// <summary>
        /// Gets the current device object.
        /// </summary>
        /// <value>The current device object.</value>
        public Device CurrentDevice {
            get { return Device == null ? Devices.Get("none") : Devices.Get(Device.Id); }
        }

        /// <summary>
        /// Gets or sets an internal value indicating whether a
        /// CO is being applied.
        /// </summary>
        internal bool IsApplyingOperation { get; set; }

        /// <summary>
        /// Gets or sets an internal value indicating whether
        /// a CO is being applied during an undo or redo
        /// operation.
        /// </summary>
        internal bool IsEditUndoRedo { get; set; }

        /// <summary>
        /// Gets or sets the content of the view.
        /// </summary>
        public Content Content {
            get { return _content; }
            set {
                if (!ReferenceEquals(_content, value))
                    DataObjectImpl.SetDataObjectValue<Content>(this, ContentProperty, value, null, ref _content);
            }
        }

        /// <summary>
        /// Gets or sets the device the view is designed for.
        /// </summary>
        public DeviceInfo Device {
            get { return _device; }
            set {
                if (!ReferenceEquals(_device, value))
                    DataObjectImpl.SetDataObjectValue<DeviceInfo>(this, DeviceProperty, value, null, ref _device);
            }
        }

        /// <summary>
        /// Gets the scenes of the view.
        /// </summary>
        public DataCollection<Scene> Scenes {
            get { return _scenes ?? (_scenes = new DataCollection<Scene>(this, ScenesProperty)); }
        }

        #region Methods

        /// <summary>
        /// Gets the instance of the bind scope root if the object is living inside its associated bind scope. If not, then <c>null</c> is returned.
        /// </summary>
        /// <param name="checkLastParent">When <c>true</c> then last parent of the object is checked in case get bind scope root cannot be resolved from the current parent.</param>
        /// <returns></returns>
        public override IBindScopeRoot GetBindScopeRoot(bool checkLastParent = false) {
            return this;
        }

        /// <summary>
        /// Searches for the child object in the scope of the module from the current element.
        /// </summary>
        /// <typeparam name="T">Expected type of the value. An exception is thrown if the referenced value has another type.</typeparam>
        /// <param name="id">The identifier.</param>
        /// <returns>Value of the attached property or throws an exception if referenced element is not found.</returns>
        /// <exception cref="InvalidOperationException">Thrown when name was not found.</exception>
        /// <exception cref="InvalidCastException">Thrown when specified type cannot be cast from the value.</exception>
        public T GetChild<T>(string id) where T : ViewElement {
            return GetChild<T>(id, true);
        }

        /// <summary>
        /// Searches for the child object in the scope of the module from the current element.
        /// </summary>
        /// <typeparam name="T">Expected type of the value. An exception is thrown if the referenced value has another type.</typeparam>
        /// <param name="id">The identifier.</param>
        /// <param name="throwIfNotFound">if set to <c>true</c> then it will throw an exception when child is not found.</param>
        /// <returns>
        /// Value of the attached property or <c>null</c> if the referenced element is not found and the
        ///  <paramref name="throwIfNotFound"/> parameter is set to <c>false</c>.
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown when <paramref name="throwIfNotFound"/> is <c>true</c> and  <paramref name="id"/> was not found.</exception>
        /// <exception cref="InvalidCastException">Thrown when specified type cannot be cast from the value.</exception>
        public T GetChild<T>(string id, bool throwIfNotFound) where T : ViewElement {
            return BindScope.Resolve(id, true, throwIfNotFound) as T;
        }

        /// <summary>
        /// Copies custom values from the source into the current instance.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="context">The context.</param>
        protected override void CustomCopyFrom(DataObject source, CloneContext context) {
            base.CustomCopyFrom(source, context);
            var sourceFile = File.GetSource(source);
            if (sourceFile != null) File.SetSource(this, sourceFile);
        }

        /// <summary>
        /// Returns type of the document. Subclasses can override the value by returning valid document type.
        /// Default value is view.
        /// </summary>
        /// <returns>A valid document type.</returns>	
        protected virtual DocumentType GetDocumentType() { return DocumentType.View; }

        private static void OnMainChangeThrowNotSupported(object sender, EventArgs e) {
            throw new NotSupportedException(EX.MainSceneCannotBeModified);
        }

        private Scene CreateMainScene() {
            KeyFrame mainKeyFrame = new KeyFrame() { Id = MainKeyFrameId };

            Scene mainScene = new Scene() {
                Id = MainSceneId,
                Title = SR.MainScene,
                Created = new DateTime(0)
            };
            mainScene.KeyFrames.Add(mainKeyFrame);

            mainScene.KeyFrames.PropertyChanged += OnMainChangeThrowNotSupported;
            mainScene.KeyFrames.CollectionChanged += OnMainChangeThrowNotSupported;
            mainScene.PropertyChanged += OnMainChangeThrowNotSupported;
            mainScene.CollectionCreated += OnMainChangeThrowNotSupported;

            mainKeyFrame.Operations.CollectionChanged += OnMainChangeThrowNotSupported;
            mainKeyFrame.PropertyChanged += OnMainChangeThrowNotSupported;
            mainKeyFrame.CollectionCreated += OnMainChangeThrowNotSupported;

            return mainScene;
        }
        #endregion

        #region Data Type

        private void Initialize() {
            Device = new DeviceInfo() { Id = "none" };
        }

        private static DeviceInfo CreateDevicePropertyDefaultValue() {
            return new DeviceInfo() { Id = "none" };
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 3;
            collection.Add(ContentProperty);
            collection.Add(DeviceProperty);
            collection.Add(ScenesProperty);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteDataObject(ContentProperty, _content);
            writer.WriteDataObject(DeviceProperty, _device);
            writer.WriteCollection(ScenesProperty, Scenes);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            if (ReferenceEquals(prop, DeviceProperty)) return Device;
            if (ReferenceEquals(prop, ScenesProperty)) return Scenes;
            if (ReferenceEquals(prop, ContentProperty)) return Content;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value) {
            if (ReferenceEquals(prop, DeviceProperty)) {
                Device = (DeviceInfo)value;
                return;
            }
            if (ReferenceEquals(prop, ContentProperty)) {
                Content = (Content)value;
                return;
            }
            if (ReferenceEquals(prop, ScenesProperty))
                DataObjectImpl.ThrowCannotSetCollectionProperty("Scenes");
            base.SetValue(prop, value);
        }

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "View", DataTypeKind.Class,
            typeof(View), typeof(ViewElement), (Type[])null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, (DataSerializer)null);

        public static readonly DataProperty ContentProperty = DataProperty.Create(DataTypeInstance, "Content", typeof(Content), null, DataPropertyFlags.None);

        public static readonly DataProperty DeviceProperty = DataProperty.Create(DataTypeInstance, "Device", typeof(DeviceInfo), CreateDevicePropertyDefaultValue(), DataPropertyFlags.None);

        public static readonly DataProperty ScenesProperty = DataProperty.Create(DataTypeInstance, "Scenes", typeof(DataCollection<Scene>), null, DataPropertyFlags.None);

        #endregion
    }
}
