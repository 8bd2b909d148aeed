/*
 * Turns a DataObject into UI elements by finding a renderer for a style key, rendering with it,
 * wiring the model and visual to a binding context, and attaching the result. Each Render overload
 * builds a RenderedObject and a DataRendererBindingContext, renders the root through RenderObject,
 * and then flushes the context's queued child-added notifications in a finally block. Renderers
 * come from the style data types registered with AddStyles. GetTypeStyle resolves them on demand,
 * and they are cached per key, with a one-entry cache for the most recent key. A static weak
 * table, shared by all instances, maps objects to their IUIObject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Browser;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Runtime.CompilerServices;

namespace Infragistics.Models.Presentation
{
	public class DataRenderer
	{
		/// <summary>
		/// Searched in the order entries were added, so for the same key an earlier entry wins over
		/// a later one.
		/// </summary>
		private readonly List<StylesEntry> _styles;
		/// <summary>
		/// Keyed by a Type or by a style key string; filled lazily by GetTypeRenderer or up front
		/// by AddTypeRenderer.
		/// </summary>
		private readonly Dictionary<object, IObjectRenderer> _typeRenderer; 
		private readonly DataObject _settings;
		private readonly bool _isDesignMode;
		private readonly ICustomRender _customRender;
		private readonly DependenciesFactory _factory;
		/// <summary>
		/// ConditionalWeakTable keeps a value only while its key object is alive, so this mapping
		/// does not keep visuals or models in memory.
		/// </summary>
		private static readonly ConditionalWeakTable<object, IUIObject> _RenderedObjects = new ConditionalWeakTable<object, IUIObject>();

		/// <summary>
		/// Checked by reference equality before the dictionary lookup, so repeated renders of the
		/// same type skip hashing.
		/// </summary>
		private IObjectRenderer _lastTypeRenderer;
		private object _lastTypeRendererType;

		#region Constructors

		public DataRenderer()
			: this(false, null, null)
		{
		}

		public DataRenderer(bool isDesignMode, ICustomRender customRender)
			: this(isDesignMode, customRender, null)
		{
		}

		public DataRenderer(DataObject settings)
			: this(false, null, settings)
		{
		}

		public DataRenderer(bool isDesignMode, ICustomRender customRender, DataObject settings)
			: this(isDesignMode, customRender, settings, null)
		{
		}

		/// <summary>
		/// The other constructors chain here, so settings, customRender and factory may each be
		/// null.
		/// </summary>
		public DataRenderer(bool isDesignMode, ICustomRender customRender, DataObject settings, DependenciesFactory factory)
		{
			_isDesignMode = isDesignMode;
			_customRender = customRender;
			_styles = new List<StylesEntry>();
			_typeRenderer = new Dictionary<object, IObjectRenderer>();
			_settings = settings;
			_factory = factory;
		}

		#endregion Constructors

		#region Public properties

		public DependenciesFactory Factory
		{
			get { return _factory; }
		}

		public DataObject Settings
		{
			get { return _settings; }
		}

		public bool IsDesignMode
		{
			get { return _isDesignMode; }
		}

		public ICustomRender CustomRender
		{
			get { return _customRender; }
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Entries are created with a null BaseType, so GetTypeStyle matches them only in its
		/// second loop at each level, or on the non-Type path. The bindings' members are read on
		/// the first lookup, not here.
		/// </summary>
		public void AddStyles(DataType bindings)
		{
			_styles.Add(new StylesEntry(null, bindings));
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, including a key that GetTypeRenderer has
		/// already resolved and cached.
		/// </summary>
		public void AddTypeRenderer(object type, IObjectRenderer renderer)
		{
			_typeRenderer.Add(type, renderer);
		}

		/// <summary>
		/// On a miss it resolves the key through GetTypeStyle, which throws when no style matches,
		/// so unknown keys are never cached.
		/// </summary>
		public IObjectRenderer GetTypeRenderer(object type)
		{
			if (_lastTypeRendererType == type) { return _lastTypeRenderer; }

			IObjectRenderer renderer;

			if (!_typeRenderer.TryGetValue(type, out renderer))
			{
				renderer = GetTypeStyle(type);

				this.AddTypeRenderer(type, renderer);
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

		/// <summary>
		/// Builds settings with no child-added or child-removed handlers and with NonUI false.
		/// </summary>
		public RenderedObject Render(DataObject obj, FrameworkElement owner, bool storeMappings)
		{
			DataContract.NotNull(obj, "obj");

			return Render(obj, owner, new RenderSettings { StoreMappings = storeMappings, NonUI = false });
		}

		#endregion Public methods

		#region Internal methods

		internal static void ClearUiObject(object obj)
		{
			_RenderedObjects.Remove(obj);
		}

		/// <summary>
		/// ConditionalWeakTable.Add throws if the key already exists, so any old entry is removed
		/// first and the call acts as a replace.
		/// </summary>
		internal static void SetUiObject(object obj, IUIObject value)
		{
			IUIObject rendered;

			if (_RenderedObjects.TryGetValue(obj, out rendered))
			{
				_RenderedObjects.Remove(obj);
			}

			_RenderedObjects.Add(obj, value);
		}

		internal static IUIObject GetUiObject(object visual)
		{
			IUIObject rendered;

			if (_RenderedObjects.TryGetValue(visual, out rendered))
			{
				return rendered;
			}

			return null;
		}

		#endregion Internal methods

		#region Internal methods

		/// <summary>
		/// Uses the object's data type's InstanceType as the style key and always applies child
		/// bindings.
		/// </summary>
		internal object RenderObject(DataObject obj, DataObject viewModel, FrameworkElement owner, Func<string, object> getViewChild, DataRendererBindingContext context, DataEvaluation evaluation)
		{
			return RenderObject(obj.GetDataType().InstanceType, obj, viewModel, owner, getViewChild, context, evaluation, true);
		}

		internal object RenderObject(object styleKey, DataObject obj, DataObject viewModel, FrameworkElement owner, Func<string, object> getViewChild, DataRendererBindingContext context, DataEvaluation evaluation, bool applyChildBindings)
		{
			var renderer = this.GetTypeRenderer(styleKey);

			// The context is set on the model before rendering so that the model can see it while
			// its visual is built.
			var renderAware = obj as IRenderAware;

			if (renderAware != null)
			{
				renderAware.RenderContext = context;
			}

			var uiObject = renderer.Render(obj, viewModel, getViewChild, context);

			var renderAware2 = uiObject.Visual as IRenderAware;

			if (renderAware2 != null)
			{
				renderAware2.RenderContext = context;
			}

			// With an evaluation, the UI object's lifetime is registered with that evaluation;
			// without one, it is detached when the owner unloads.
			if (evaluation != null)
			{
				evaluation.RegisterDependency(uiObject);
			}
			else
			{
				uiObject.RegisterDetachOnUnload(owner);
			}

			uiObject.Attach();

			// Passing false lets the caller defer child bindings and later call
			// ApplyChildBindings(visual), which finds the UIObject again through the static table.
			if (applyChildBindings)
			{
				uiObject.ApplyChildBindings();
			}

			return uiObject.Visual;
		}

		/// <summary>
		/// Needs the visual to have been registered in the static table with a UIObject; that
		/// UIObject's child bindings are applied.
		/// </summary>
		internal void ApplyChildBindings(object visual)
		{
			((UIObject)GetUiObject(visual)).ApplyChildBindings();
		}

		/// <summary>
		/// Called from the context's FlushNotifications, so the RenderedObject raises its
		/// child-added notification only after bindings have settled.
		/// </summary>
		internal void NotifyChildAdded(object visual, DataObject obj, DataRendererBindingContext context)
		{
			var renderedObject = context.RenderedObject;
			renderedObject.NotifyChildHasBeenAdded(visual, obj);
		}

		#endregion Internal methods

		#region Private implementation

		private RenderedObject RenderInternal(DataObject content, ViewModel viewModel, Func<string, object> getViewChild, FrameworkElement owner, RenderSettings renderSettings, Action<RenderedObject> beforeNotifying)
		{
			var renderedObject = new RenderedObject(owner, renderSettings.StoreMappings, renderSettings.NonUI);

			if (renderSettings.OnChildAdded != null)
			{
				// Handlers are attached before rendering starts so they receive every notification
				// flushed during or after this call.
				renderedObject.ChildAdded += renderSettings.OnChildAdded;
			}

			if (renderSettings.OnChildRemoved != null)
			{
				renderedObject.ChildRemoved += renderSettings.OnChildRemoved;
			}

			var context = new DataRendererBindingContext(this, content, viewModel, renderedObject, _settings);

			// The context must be set before rendering, because renderers and binding hooks reach
			// the RenderedObject through it.
			renderedObject.SetContext(context);

			try
			{
				// The root visual must be a UIElement; any other type fails this cast.
				renderedObject.Representation = (UIElement)this.RenderObject(content, viewModel, owner, getViewChild, context, null);

				// The callback runs before the final flush, so it sees the finished RenderedObject
				// before any ChildAdded handler fires.
				if (beforeNotifying != null)
				{
					beforeNotifying(renderedObject);
				}
			}
			finally
			{
				// Flushing in finally delivers queued child notifications even when rendering or
				// the callback throws.
				context.FlushNotifications(0);
			}

			return renderedObject;
		}

		/// <summary>
		/// For a Type key it walks from the type up through its base types. At each level it first
		/// tries entries whose BaseType namespace equals that type's namespace, then entries
		/// without a BaseType, and the first hit wins, so the most derived type is matched first.
		/// For example, a key deriving from Control is checked against every entry before Control
		/// is. Keys that are not types, such as StyleKey strings, are looked up directly. If
		/// nothing matches, it throws ArgumentException.
		/// </summary>
		private StyleBindings GetTypeStyle(object key)
		{
			var type = key as Type;

			if (type != null)
			{
				for (var current = type; current != null; current = current.BaseType)
				{
					for (var i = 0; i < _styles.Count; i++)
					{
						var style = _styles[i];

						if (style.BaseType != null && style.BaseType.Namespace == current.Namespace)
						{
							var binding = style.GetBindingsFor(current);

							if (binding != null)
							{
								return binding;
							}
						}
					}

					for (var i = 0; i < _styles.Count; i++)
					{
						var style = _styles[i];

						if (style.BaseType == null)
						{
							var binding = style.GetBindingsFor(current);

							if (binding != null)
							{
								return binding;
							}
						}
					}
				}
			}
			else
			{
				for (var i = 0; i < _styles.Count; i++)
				{
					var style = _styles[i];

					var binding = style.GetBindingsFor(key);

					if (binding != null)
					{
						return binding;
					}
				}
			}

			throw new ArgumentException(SR.StyleNotDefined(key));
		}

		#endregion Private implementation

		#region StylesEntry

		/// <summary>
		/// Wraps one bindings data type and lazily builds a map from style key to StyleBindings for
		/// its DataBindings members.
		/// </summary>
		private class StylesEntry
		{
			private readonly DataType _bindingsDataType;
			private Dictionary<object, StyleBindings> _styleBindings;

			public StylesEntry(DataType baseType, DataType bindingsDataType)
			{
				this.BaseType = baseType;
				_bindingsDataType = bindingsDataType;
			}

			public DataType BaseType { get; private set; }

			/// <summary>
			/// Loads the map on first use; returns null when the key is absent, so callers move on
			/// to the next entry.
			/// </summary>
			public StyleBindings GetBindingsFor(object key)
			{
				if (_styleBindings == null)
				{
					this.LoadStyleBindings();
				}

				StyleBindings sb;

				if (_styleBindings != null && _styleBindings.TryGetValue(key, out sb))
				{
					return sb;
				}

				return null;
			}

			private void LoadStyleBindings()
			{
				if (_styleBindings == null)
				{
					// Capacity is 1.5 times the member count, truncated; for example, 10 members
					// give 15.
					_styleBindings = new Dictionary<object, StyleBindings>((int)(_bindingsDataType.Members.Count * 1.5));

					for (var i = 0; i < _bindingsDataType.Members.Count; i++)
					{
						var db = _bindingsDataType.Members[i] as DataBindings;

						if (db != null)
						{
							var metadata = db.GetMetadata<StylePartMetadata>();

							object styleKey;

							// A non-empty StyleKey string takes precedence over the SourceType, so
							// a string key and a type are separate keys.
							if (metadata != null && !string.IsNullOrEmpty(metadata.StyleKey))
							{
								styleKey = metadata.StyleKey;
							}
							else
							{
								styleKey = db.SourceType;
							}

							// Two members mapping to the same key, whether by type or by StyleKey,
							// throw InvalidOperationException.
							if (_styleBindings.ContainsKey(styleKey))
							{
								throw new InvalidOperationException(SR.CannotDefineMultipleBindingEntriesForTheSameType);
							}

							// Metadata may be null here; StyleBindings substitutes a default.
							_styleBindings.Add(styleKey, new StyleBindings(metadata, db.GetBindings()));
						}
					}
				}
			}
		}

		#endregion StylesEntry
	}
}
