/*
 * Turns a tree of DataObject models into WPF visuals through binding-driven style definitions.
 * DataRenderer resolves a style key (a Type, or a StyleKey string from part metadata) to an
 * IObjectRenderer and caches it; StyleBindings creates the target instance and wraps it in a
 * UIObject that is attached and given its child bindings. RenderInternal builds a RenderedObject
 * and a DataRendererBindingContext, renders the root through RenderObject, and then flushes the
 * child-added notifications the context queued. The context tracks nesting of binding-group
 * created and applied callbacks so it can flush those notifications once the outermost conversion
 * has finished. A static weak table links objects to their IUIObject for later lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using System.Windows;
using System.Reflection.Emit;

namespace Infragistics.Models.Presentation
{
    #region StyleBindings

    /// <summary>
    /// Pairs one binding group with its style-part metadata; Render creates the target instance and
    /// wraps it with the model, view model and context in a UIObject.
    /// </summary>
    internal class StyleBindings: IObjectRenderer
	{
        #region Member Variables

        /// <summary>
        /// Shared fallback used when the constructor receives null metadata, so _metadata is never
        /// null after construction.
        /// </summary>
        private static readonly StylePartMetadata _DefaultMetadata = new StylePartMetadata();

        private readonly StylePartMetadata _metadata;
        private readonly DataBindingGroup _bindingGroup;
        /// <summary>
        /// Constructor delegate emitted on first use and reused for every later instance of
        /// TargetType.
        /// </summary>
        private Func<object> _createInstance;

        #endregion //Member Variables

        #region Constructor

        public StyleBindings(StylePartMetadata metadata, DataBindingGroup bindingGroup)
        {
            _metadata = metadata ?? _DefaultMetadata;
            _bindingGroup = bindingGroup;
        }

        #endregion //Constructor

        #region Properties

        public Type TargetType
        {
            // The type the binding group converts to; NewInstance constructs this type when the
            // metadata supplies no factory.
            get { return _bindingGroup.ToType; }
        }

        public StylePartMetadata Metadata
        {
            get { return _metadata; }
        }

        public DataBindingDefinition[] Bindings
        {
            get { return _bindingGroup.Bindings; }
        }

        public int BindingCount
        {
            get { return Bindings.Length; }
        }

        #endregion //Properties

        #region Methods

        #region Public
        
        public UIObject Render(DataObject obj, DataObject viewModel, Func<string, object> getViewChild, DataRendererBindingContext context)
        {
            object instance = NewInstance(obj, context);
            // For a non-UI render, null is passed instead of this, so the UI object receives no
            // reference to these bindings.
            StyleBindings nonUiRenderBindings = context.RenderedObject.NonUiRender ? null : this;
            // Without a view model a plain UIObjectStyle is built; otherwise
            // UIObjectStyleViewModel also gets the view model and the getViewChild lookup.
            return viewModel == null ? new UIObjectStyle(instance, obj, context, nonUiRenderBindings) : new UIObjectStyleViewModel(instance, obj, viewModel, getViewChild, context, nonUiRenderBindings);
        }        
        #endregion //Public

        #region Private

        private object NewInstance(DataObject obj, DataRendererBindingContext context)
        {
            // A CreateInstance delegate in the metadata takes precedence and receives the model
            // and context; the emitted constructor is the fallback.
            if (_metadata != null && _metadata.CreateInstance != null)
                return _metadata.CreateInstance(obj, context);
            if (_createInstance == null)
            {
                // Emits a method whose body is newobj on the public parameterless constructor
                // followed by ret, so TargetType needs such a constructor.
                var dm = new DynamicMethod("CreateInstance", TargetType, Type.EmptyTypes);
                var ilGenerator = dm.GetILGenerator();
                ilGenerator.Emit(OpCodes.Newobj, TargetType.GetConstructor(Type.EmptyTypes));
                ilGenerator.Emit(OpCodes.Ret);
                _createInstance = (Func<object>)dm.CreateDelegate(typeof(Func<object>));
            }
            return _createInstance();            
        }        

        #endregion //Private

        #endregion //Methods
	}

    #endregion //StyleBindings

    #region DataRenderer

    public class DataRenderer
    {
        #region Nested Types

        #region StylesEntry

        /// <summary>
        /// One registered bindings DataType, whose DataBindings members are indexed by style key
        /// the first time a lookup is made.
        /// </summary>
        private class StylesEntry
        {
            private readonly DataType _bindingsDataType;
            private Dictionary<object, StyleBindings> _styleBindings;

            public StylesEntry(DataType baseType, DataType bindingsDataType)
            {
                // AddStyles always passes null, which places the entry in the
                // namespace-independent pass of GetTypeStyle.
                BaseType = baseType;
                _bindingsDataType = bindingsDataType;
            }

            public DataType BaseType { get; private set; }

            public StyleBindings GetBindingsFor(object key)
            {
                // Loaded lazily, so duplicate-key errors surface on the first lookup rather than
                // when the styles are added.
                if (_styleBindings == null)
                    LoadStyleBindings();

                StyleBindings bindings;
                if (_styleBindings != null && _styleBindings.TryGetValue(key, out bindings))
                    return bindings;
                return null;
            }

            private void LoadStyleBindings()
            {
                if (_styleBindings == null)
                {
                    // Capacity is 1.5 times the member count, e.g. 10 members give 15, which
                    // leaves room for non-binding members and avoids rehashing.
                    _styleBindings = new Dictionary<object, StyleBindings>((int)(_bindingsDataType.Members.Count * 1.5));
                    for (int i = 0; i < _bindingsDataType.Members.Count; i++)
                    {
                        var bindings = _bindingsDataType.Members[i] as DataBindings;
                        if (bindings != null)
                        {
                            object key;
                            var metadata = bindings.GetMetadata<StylePartMetadata>();
                            // A non-empty StyleKey in the metadata becomes the key; otherwise the
                            // bindings' source type is used, so a Type key and a string key never
                            // collide.
                            if (metadata != null && !string.IsNullOrEmpty(metadata.StyleKey))
                                key = metadata.StyleKey;
                            else
                                key = bindings.SourceType;

                            // Two bindings that resolve to the same key, such as two for one
                            // source type without distinct style keys, make the load throw.
                            if (_styleBindings.ContainsKey(key))
                                throw new InvalidOperationException(SR.CannotDefineMultipleBindingEntriesForTheSameType);

                            // Metadata may be null here; the StyleBindings constructor replaces it
                            // with the shared default.
                            _styleBindings.Add(key, new StyleBindings(metadata, bindings.GetBindings()));
                        }
                    }
                }
            }
        }

        #endregion //StylesEntry

        #endregion //Nested Types

        #region Member Variables

        /// <summary>
        /// Keys are held weakly, so an entry is dropped once its key object is collected; the table
        /// is static and shared by every DataRenderer.
        /// </summary>
        private static readonly ConditionalWeakTable<object, IUIObject> _RenderedObjects = new ConditionalWeakTable<object, IUIObject>();

        private readonly List<StylesEntry> _styles;
        /// <summary>
        /// Per-key cache of resolved renderers, filled by GetTypeRenderer with either registered
        /// renderers or style bindings found by GetTypeStyle.
        /// </summary>
        private readonly Dictionary<object, IObjectRenderer> _typeRenderer;
        private readonly DataObject _settings;
        private readonly ICustomRender _customRender;
        private readonly DependenciesFactory _factory;
        /// <summary>
        /// Single-entry cache of the last lookup, checked before the dictionary.
        /// </summary>
        private IObjectRenderer _lastTypeRenderer;
        private object _lastTypeRendererType;

        #endregion //Member Variables

        #region Constructor

        public DataRenderer()
            : this(null, null, null)
        {
        }

        public DataRenderer(ICustomRender customRender)
            : this(customRender, null, null)
        {
        }

        public DataRenderer(DataObject settings)
            : this(null, settings, null)
        {
        }

        public DataRenderer(ICustomRender customRender, DataObject settings, DependenciesFactory factory)
        {
            _customRender = customRender;
            _styles = new List<StylesEntry>();
            _typeRenderer = new Dictionary<object, IObjectRenderer>();
            _settings = settings;
            _factory = factory;
        }

        #endregion //Constructor

        #region Properties

        public DependenciesFactory Factory
        {
            get { return _factory; }
        }

        public DataObject Settings
        {
            get { return _settings; }
        }

        public ICustomRender CustomRender
        {
            get { return _customRender; }
        }

        #endregion //Properties

        #region Methods

        #region Public

        /// <summary>
        /// Entries are appended, so within each search pass earlier entries win over later ones.
        /// </summary>
        public void AddStyles(DataType bindings)
        {
            _styles.Add(new StylesEntry(null, bindings));
        }

        public void AddTypeRenderer(object type, IObjectRenderer renderer)
        {
            // Dictionary.Add throws when the key already has a renderer.
            _typeRenderer.Add(type, renderer);
        }

        public IObjectRenderer GetTypeRenderer(object type)
        {
            // This compares references because both sides are typed object; equal strings held in
            // different instances skip this shortcut but still hit the dictionary.
            if (_lastTypeRendererType == type)
                return _lastTypeRenderer;

            IObjectRenderer renderer;
            if (!_typeRenderer.TryGetValue(type, out renderer))
            {
                // GetTypeStyle throws when no style matches, so a failed lookup leaves nothing
                // cached.
                renderer = GetTypeStyle(type);
                AddTypeRenderer(type, renderer);
            }
            _lastTypeRendererType = type;
            _lastTypeRenderer = renderer;
            return renderer;
        }

        public RenderedObject Render(DataObject obj, FrameworkElement owner, RenderSettings renderSettings)
        {
            DataContract.NotNull(obj, "obj");
            return Render(obj, owner, renderSettings, null);
        }

        public RenderedObject Render(DataObject obj, FrameworkElement owner, RenderSettings renderSettings, Action<RenderedObject> beforeNotifying)
        {
            DataContract.NotNull(obj, "obj");
            return RenderInternal(obj, null, null, owner, renderSettings, beforeNotifying);
        }

        public RenderedObject Render(DataObject obj, FrameworkElement owner, bool storeMappings)
        {
            DataContract.NotNull(obj, "obj");
            // Wraps the flag in RenderSettings with NonUI set to false, so this overload always
            // renders real UI.
            return Render(obj, owner, new RenderSettings { StoreMappings = storeMappings, NonUI = false });
        }

        #endregion //Public

        #region Internal

        internal static void ClearUiObject(object obj)
        {
            _RenderedObjects.Remove(obj);
        }

        /// <summary>
        /// ConditionalWeakTable.Add throws for an existing key, so any existing entry is removed
        /// first to make this a replace.
        /// </summary>
        internal static void SetUiObject(object obj, IUIObject value)
        {
            IUIObject existing;
            if (_RenderedObjects.TryGetValue(obj, out existing))
                _RenderedObjects.Remove(obj);
            _RenderedObjects.Add(obj, value);
        }

        internal static IUIObject GetUiObject(object visual)
        {
            IUIObject uiObject;
            if (_RenderedObjects.TryGetValue(visual, out uiObject))
                return uiObject;
            return null;
        }

        internal object RenderObject(DataObject obj, DataObject viewModel, FrameworkElement owner, Func<string, object> getViewChild, DataRendererBindingContext context, Models.Data.Bindings.Evaluation.DataEvaluation evaluation)
        {
            // Uses the data type's instance type as the style key and always applies child
            // bindings.
            return RenderObject(obj.GetDataType().InstanceType, obj, viewModel, owner, getViewChild, context, evaluation, true);
        }

        internal object RenderObject(object styleKey, DataObject obj, DataObject viewModel, FrameworkElement owner, Func<string, object> getViewChild, DataRendererBindingContext context, Models.Data.Bindings.Evaluation.DataEvaluation evaluation, bool applyChildBindings)
        {
            IObjectRenderer renderer = GetTypeRenderer(styleKey);

            // An IRenderAware model receives the context before Render, so it can use it while its
            // visual is being created.
            var renderAwareModel = obj as IRenderAware;
            if (renderAwareModel != null)
                renderAwareModel.RenderContext = context;

            UIObject uiObject = renderer.Render(obj, viewModel, getViewChild, context);

            var renderAwareVisual = uiObject.Visual as IRenderAware;
            if (renderAwareVisual != null)
                renderAwareVisual.RenderContext = context;

            // Without an evaluation the UI object is detached when the owner unloads; with one,
            // its lifetime is registered as a dependency of that evaluation.
            if (evaluation == null)
                uiObject.RegisterDetachOnUnload(owner);
            else
                evaluation.RegisterDependency(uiObject);

            // Attach runs before child bindings are applied; the caller can defer the child
            // bindings by passing applyChildBindings as false.
            uiObject.Attach();
            if (applyChildBindings)
                uiObject.ApplyChildBindings();

            // Callers get the visual, not the UIObject; the UIObject can be recovered through the
            // registered lookups.
            return uiObject.Visual;
        }

        internal void ApplyChildBindings(object visual)
        {
            ((UIObject)GetUiObject(visual)).ApplyChildBindings();
        }

        internal void NotifyChildAdded(object visual, DataObject obj, DataRendererBindingContext context)
        {
            context.RenderedObject.NotifyChildHasBeenAdded(visual, obj);
        }

        #endregion //Internal

        #region Private

        private RenderedObject RenderInternal(DataObject content, ViewModel viewModel, Func<string, object> getViewChild, FrameworkElement owner, RenderSettings renderSettings, Action<RenderedObject> beforeNotifying)
        {
            // Mapping storage and non-UI mode come from the settings; optional child-added and
            // child-removed handlers are subscribed before rendering starts.
            var renderedObject = new RenderedObject(owner, renderSettings.StoreMappings, renderSettings.NonUI);
            if (renderSettings.OnChildAdded != null)
                renderedObject.ChildAdded += renderSettings.OnChildAdded;
            if (renderSettings.OnChildRemoved != null)
                renderedObject.ChildRemoved += renderSettings.OnChildRemoved;

            // The context is created and handed to the RenderedObject before rendering, since
            // child notifications during rendering go through it.
            var context = new DataRendererBindingContext(this, content, viewModel, renderedObject, _settings);
            renderedObject.SetContext(context);
            // beforeNotifying runs after the root is rendered but before queued notifications are
            // flushed; the finally flushes them even when rendering throws.
            try
            {
                // The root visual must be a UIElement or the cast throws.
                renderedObject.Representation = (UIElement)RenderObject(content, viewModel, owner, getViewChild, context, null);
                if (beforeNotifying != null)
                    beforeNotifying(renderedObject);
            }
            finally
            {
                context.FlushNotifications(0);
            }
            return renderedObject;
        }

        /// <summary>
        /// For a Type key, walks from the type up its base chain; at each level it tries entries
        /// whose BaseType namespace equals that type's namespace, then entries with no BaseType.
        /// E.g. Derived deriving from Base with styles only for Base resolves to Base's bindings.
        /// Other keys are looked up in each entry in order.
        /// </summary>
        private StyleBindings GetTypeStyle(object key)
        {
            var type = key as Type;
            if (type != null)
            {
                for (Type current = type; current != null; current = current.BaseType)
                {
                    for (int i = 0; i < _styles.Count; i++)
                    {
                        var entry = _styles[i];
                        if (entry.BaseType != null && entry.BaseType.Namespace == current.Namespace)
                        {
                            var bindings = entry.GetBindingsFor(current);
                            if (bindings != null)
                                return bindings;
                        }
                    }
                    for (int i = 0; i < _styles.Count; i++)
                    {
                        var entry = _styles[i];
                        if (entry.BaseType == null)
                        {
                            var bindings = entry.GetBindingsFor(current);
                            if (bindings != null)
                                return bindings;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < _styles.Count; i++)
                {
                    var bindings = _styles[i].GetBindingsFor(key);
                    if (bindings != null)
                        return bindings;
                }
            }
            // Reached when the whole base chain, or every entry for a non-Type key, produced no
            // bindings.
            throw new ArgumentException(SR.StyleNotDefined(key));
        }

        #endregion //Private

        #endregion //Methods
    }

    #endregion //DataRenderer

    #region DataRendererBindingContext

    /// <summary>
    /// Per-render binding context that maps between models and visuals, queues child-added
    /// notifications and forwards invoke-action events to the renderer's custom render hook.
    /// </summary>
    public class DataRendererBindingContext : DataBindingContext, IRenderContext
    {
        #region Nested Types

        /// <summary>
        /// A visual and its model waiting to be reported as an added child.
        /// </summary>
        private struct NotificationEntry
        {
            private readonly object _visual;
            private readonly DataObject _model;

            public NotificationEntry(object visual, DataObject model)
            {
                _visual = visual;
                _model = model;
            }

            public object Visual
            {
                get { return _visual; }
            }

            public DataObject Model
            {
                get { return _model; }
            }
        }

        #endregion //Nested Types

        #region Member Variables

        private readonly DataRenderer _renderer;
        private readonly DataObject _model;
        private readonly ViewModel _viewModel;
        private readonly RenderedObject _renderedObject;
        private readonly List<NotificationEntry> _notifications;
        /// <summary>
        /// Number of created FrameworkElements whose bindings have not yet been applied.
        /// </summary>
        private int _depth;
        /// <summary>
        /// Notification count recorded when the outermost conversion began; zero means nothing was
        /// pending then.
        /// </summary>
        private int _offset;

        #endregion //Member Variables

        #region Constructor

        internal DataRendererBindingContext(DataRenderer renderer, DataObject model, ViewModel viewModel, RenderedObject renderedObject, DataObject settings)
            : base(settings)
        {
            _renderer = renderer;
            _model = model;
            _viewModel = viewModel;
            _renderedObject = renderedObject;
            _notifications = new List<NotificationEntry>();
        }

        #endregion //Constructor

        #region Properties

        public DataRenderer Renderer
        {
            get { return _renderer; }
        }
        public DataObject Model
        {
            get { return _model; }
        }
        public ViewModel ViewModel
        {
            get { return _viewModel; }
        }
        public RenderedObject RenderedObject
        {
            get { return _renderedObject; }
        }
        public UIElement Root
        {
            get { return _renderedObject.Representation; }
        }
        internal int NotificationCount
        {
            get { return _notifications.Count; }
        }

        #endregion //Properties

        #region Methods

        #region Public

        public void UpdateBindings(DataObject obj, string propertyName)
        {
            obj.UpdateDependencies(propertyName, true);
        }

        public void NotifyChildAdded(object visual, DataObject obj)
        {
            // The mapping is stored at once so lookups work immediately, while the notification is
            // deferred until the next flush.
            _renderedObject.MapRenderedObject(visual, obj);
            _notifications.Add(new NotificationEntry(visual, obj));
        }

        public DataObject ToDataObject(UIElement element, bool throwIfNotFound = true)
        {
            return _renderedObject.ToDataObject(element, throwIfNotFound);
        }

        public UIElement ToUIElement(DataObject obj)
        {
            // A virtualized object is replaced by its target; a null target returns null.
            var virtualized = obj as IVirtualized;
            if (virtualized != null)
                obj = virtualized.Target;
            if (obj == null)
                return null;
            var result = _renderedObject.ToUIElement(obj).FirstOrDefault();
            // Only a completed task's result is returned; a pending element, or none at all,
            // yields null.
            return result != null && result.IsCompleted ? result.Result : null;
        }

        public Task<UIElement> ToUIElementAsync(DataObject obj)
        {
            var virtualized = obj as IVirtualized;
            if (virtualized != null)
                obj = virtualized.Target;
            // Returns the first task as is, or null when the rendered object has none for the
            // model.
            return _renderedObject.ToUIElement(obj).FirstOrDefault();
        }

        public Point GetVector(DataObject fromDataObject, DataObject toDataObject)
        {
            UIElement fromControl = ToUIElement(fromDataObject);

            if (fromControl == null)
                throw DataContract.RaiseArgumentException("fromControl", "Unable to resolve source visual");

            UIElement toControl = ToUIElement(toDataObject);

            if (toControl == null)
                throw DataContract.RaiseArgumentException("toControl", "Unable to resolve target visual");

            // Gives the position of the source visual's origin in the target visual's coordinates,
            // i.e. the offset between them.
            var result = fromControl.TransformToVisual(toControl);
            return result.Transform(new Point(0, 0));
        }

        public Point GetPosition(DataObject dataObject)
        {
            UIElement element = ToUIElement(dataObject);
            if (element == null)
                return new Point(0, 0);
            // On any exception, a layout pass is forced on the element and the transform is
            // retried once; a second failure propagates.
            try
            {
                return element.TransformToVisual(this.Root).Transform(new Point(0, 0));
            }
            catch
            {
                element.UpdateLayout();
                return element.TransformToVisual(this.Root).Transform(new Point(0, 0));
            }
        }
        #endregion //Public

        #region Private

        /// <summary>
        /// attachImmediately is passed as applyChildBindings; when false, child bindings must be
        /// applied later through ApplyChildBindings.
        /// </summary>
        internal object RenderObject(object styleKey, DataObject obj, Models.Data.Bindings.Evaluation.DataEvaluation evaluation, bool attachImmediately)
        {
            return _renderer.RenderObject(styleKey, obj, null, _renderedObject.Owner, null, this, evaluation, attachImmediately);
        }

        internal void ApplyChildBindings(object visual)
        {
            _renderer.ApplyChildBindings(visual);
        }

        /// <summary>
        /// Only the outermost call records the offset, so nested conversions share one starting
        /// point.
        /// </summary>
        internal void ConvertedUiElement()
        {
            if (_depth == 0)
                _offset = NotificationCount;

            ++_depth;
        }

        /// <summary>
        /// Flushes only when the outermost conversion ends and nothing was queued before it began;
        /// e.g. with 3 notifications already pending _offset is 3 and flushing waits for the final
        /// flush in RenderInternal.
        /// </summary>
        internal void ConvertedUiElementBindingApplied()
        {
            --_depth;

            if (_depth == 0 && _offset == 0)
                FlushNotifications(0);
        }

        /// <summary>
        /// Processes the entries from offset to the count captured at entry; entries queued during
        /// the loop are handled afterwards by a recursive flush from 0.
        /// </summary>
        internal void FlushNotifications(int offset)
        {
            if (_notifications.Count > 0)
            {
                int count = _notifications.Count;
                try
                {
                    for (int i = offset; i < count; ++i)
                    {
                        var entry = _notifications[i];
                        var itemsControl = entry.Visual as ItemsControl;
                        // An ItemsControl gets a layout pass before it is reported.
                        if (itemsControl != null)
                            itemsControl.UpdateLayout();
                        // Routed through the renderer to RenderedObject.NotifyChildHasBeenAdded.
                        _renderer.NotifyChildAdded(entry.Visual, entry.Model, this);
                    }
                }
                finally
                {
                    // With nothing added during the loop and offset 0, the whole list is cleared;
                    // otherwise the processed range is removed, e.g. count 2 with one added gives
                    // RemoveRange(0, 2) leaving 1, which is then flushed. The range is removed
                    // even if the loop threw.
                    if (offset == 0 && _notifications.Count == count)
                    {
                        _notifications.Clear();
                    }
                    else
                    {
                        _notifications.RemoveRange(offset, count - offset);
                        if (_notifications.Count > 0)
                            FlushNotifications(0);
                    }
                }
            }
        }

        #endregion //Private

        #endregion //Methods

        #region Overrides

        #region OnBindingGroupCreatedObject

        /// <summary>
		/// Handles an object created by a binding group, attaching rendered visuals to their data objects
		/// </summary>
		/// <param name="source">The source data object</param>
		/// <param name="newObject">The resulting rendered object</param>
		/// <param name="evaluation">Optional - The evaluation tracking environment</param>
		protected override void OnBindingGroupCreatedObject(object source, object newObject, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation evaluation)
        {
            // Only a FrameworkElement created from a DataObject raises the depth; the matching
            // decrement comes from OnBindingGroupAppliedObject under the same conditions.
            var element = newObject as FrameworkElement;
            if (element != null)
            {
                var dataObject = source as DataObject;
                if (dataObject != null)
                {
                    ConvertedUiElement();
                    _renderedObject.Attach(element, dataObject, evaluation);
                }
            }
            // The base handler runs for every created object, including ones that are not
            // FrameworkElements.
            base.OnBindingGroupCreatedObject(source, newObject, evaluation);
        }

        /// <summary>
        /// Handles an object bound by a binding group, binding the render data of rendered visuals
        /// </summary>
        /// <param name="source">The source data object</param>
        /// <param name="newObject">The newly create object</param>
        /// <param name="evaluation">Optional - The evaluation tracking environment</param>
        protected override void OnBindingGroupBoundObject(object source, object newObject, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation evaluation)
        {
            var element = newObject as FrameworkElement;
            if (element != null)
            {
                var dataObject = source as DataObject;
                // Render data is bound only for a FrameworkElement that came from a DataObject.
                if (dataObject != null)
                    _renderedObject.BindRenderData(element, evaluation);
            }
        }
        #endregion //OnBindingGroupCreatedObject

        #region OnBindingGroupAppliedObject

        /// <summary>
        /// Handles an object whose bindings were applied by a binding group
        /// </summary>
        /// <param name="source">The source data object</param>
        /// <param name="newObject">The resulting rendered object</param>
        /// <param name="evaluation">Optional - The evaluation tracking environment</param>
        protected override void OnBindingGroupAppliedObject(object source, object newObject, Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation evaluation)
        {
            var element = newObject as FrameworkElement;
            if (element != null)
            {
                var dataObject = source as DataObject;
                if (dataObject != null)
                {
                    // Balances the ConvertedUiElement call made when this element was created and
                    // may trigger a flush.
                    ConvertedUiElementBindingApplied();
                }
            }


            base.OnBindingGroupAppliedObject(source, newObject, evaluation);
        }

        #endregion //OnBindingGroupAppliedObject

        #region OnBeginInvokeAction

        protected override void OnBeginInvokeAction()
		{
			// The renderer's custom render hook, if any, is notified before the base handler runs.
			var render = _renderer.CustomRender;
			if (render != null)
				render.NotifyBeginInvokeAction(this);
			base.OnBeginInvokeAction();
		}

		protected override void OnEndInvokeAction()
		{
			// Same pattern as the begin notification: the hook is told first, then the base
			// handler runs.
			var render = _renderer.CustomRender;
			if (render != null)
				render.NotifyEndInvokeAction();
			base.OnEndInvokeAction();
		}

		#endregion //OnBeginInvokeAction

        #endregion //Overrides
    }
    #endregion //DataRendererBindingContext
}
