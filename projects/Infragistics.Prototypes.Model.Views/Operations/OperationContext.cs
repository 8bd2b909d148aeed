/*
 * Carries the state one operation needs while it executes: a required bind scope, an optional
 * scene instance or key-frame instance, an optional target element and an effects flag. String
 * targets are resolved through the bind scope and then mapped to the matching scene object when
 * one exists. CloneValue copies values through a nested clone writer that records each
 * source-to-clone pair in the key-frame instance or scene instance, so GetCachedObject can find
 * those clones later. Absolute positions, the last bind-scope lookup and the animation builder are
 * cached on the instance. Public factories build either the scene form, which requires a target
 * element, or the key-frame form, which has no scene instance and no target element.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Bindings.Evaluation;
using System.Windows;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	public class OperationContext : IEvaluationContext
	{
		#region Nested classes

		/// <summary>
		/// Holds at most one target position and one control/position pair; a NaN X in
		/// TargetControlPosition means the target position has not been computed yet.
		/// </summary>
		private class PositionsCache
		{
			public PositionsCache()
			{
				// NaN is the "not computed" marker tested in GetTargetControlAbsolutePosition, so
				// a real result of (0,0) can still be cached and told apart from an empty slot.
				TargetControlPosition = new Point(double.NaN, double.NaN);
			}

			public Point TargetControlPosition { get; set; }

			/// <summary>
			/// Starts null with ControlPosition at the default (0,0), so a first
			/// GetAbsolutePosition(null) call matches the cache and returns (0,0) without asking
			/// the view host.
			/// </summary>
			public Control ControlCache { get; set; }

			public Point ControlPosition { get; set; }
		}

		/// <summary>
		/// Used by CloneValue; every instance the base writer creates is recorded as a
		/// source-to-clone mapping, so later lookups of the source find its clone.
		/// </summary>
		private class OperationValueCloneWriter : CloneWriter
		{
			private readonly OperationContext _context;

			public OperationValueCloneWriter(OperationContext context)
				: base(context._cloneContext)
			{
				_context = context;
			}

			protected override T CreateInstance<T>(T source, DataProperty property, out Boolean isNew)
			{
				var value = base.CreateInstance<T>(source, property, out isNew);
				// The key-frame instance takes precedence; otherwise the mapping goes to
				// ControlMap with SceneInstance, which is null in the form built by
				// CreateOperationContext(bindScope, applyEffects).
				if (_context._keyFrameInstance != null)
					_context._keyFrameInstance.SetSceneToInstance(source, value);
				else
					ControlMap.AddSceneMapping(_context.SceneInstance, source, value);
				// AddCachedObject asserts IsCacheEnabled, so this check keeps cloning usable when
				// neither a scene nor a key-frame instance exists.
				if (_context.IsCacheEnabled)
				{
					_context.AddCachedObject(source, value);
				}
				return value;
			}
		}
		#endregion Nested classes

		private readonly IBindScope _bindScope;
		private readonly ISceneInstance _sceneInstance;
		/// <summary>
		/// Set only by the key-frame constructor; when non-null it replaces the scene instance for
		/// mapping, caching and the IsCacheEnabled test.
		/// </summary>
		private readonly IKeyFrameInstance _keyFrameInstance;
		private readonly ViewElement _targetElement;
		private readonly Boolean _applyEffects;
		private readonly Boolean _isExternalOperation;
		private readonly CloneContext _cloneContext;

		private Boolean _isValid;
		/// <summary>
		/// Single-entry cache used by GetBindScope: the scope of the element last stored in
		/// _bindScopeCacheTarget.
		/// </summary>
		private IBindScope _bindScopeCache;
		private ViewElement _bindScopeCacheTarget;
		private PositionsCache _positionsCache;
		private AnimationBuilder _animationBuilder;

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OperationContext"/> class.
		/// </summary>
		/// <param name="bindScope">The bind scope.</param>
		/// <param name="sceneInstance">The scene instance.</param>
		/// <param name="targetElement">The target element.</param>
		/// <param name="applyEffects">if set to <c>true</c> [apply effects].</param>
		protected OperationContext(IBindScope bindScope, ISceneInstance sceneInstance, ViewElement targetElement, Boolean applyEffects, Boolean isExternalOperation)
		{
			// Only the bind scope is checked here, because the key-frame constructor chains in
			// with a null scene instance and a null target element.
			DataContract.NotNull(bindScope, "bindScope");

			_bindScope = bindScope;
			_sceneInstance = sceneInstance;
			_targetElement = targetElement;
			_applyEffects = applyEffects;
			_isExternalOperation = isExternalOperation;

			_bindScopeCache = null;
			_bindScopeCacheTarget = null;
			_positionsCache = null;

			_isValid = true;

			// Created once per context and shared by every OperationValueCloneWriter this context
			// creates.
			_cloneContext = new CloneContext(true);
		}
		#endregion //Constructors

		#region Properties

		#region Root
		/// <summary>
		/// Gets the root element of the view.
		/// </summary>
		/// <value>The root.</value>
		public ViewElement Root
		{
			get
			{
				DataContract.Assert(_bindScope != null);

				// Walks Parent links until a scope has none and returns that scope's Control; with
				// A whose parent is B and B's parent is null, the result is B.Control.
				IBindScope currentScope = _bindScope;

				while (true)
				{
					IBindScope parentScope = currentScope.Parent;

					if (parentScope == null)
					{
						return currentScope.Control;
					}

					currentScope = parentScope;
				}
			}
		}
		#endregion //Root

		#region View
		/// <summary>
		/// Gets the view.
		/// </summary>
		/// <value>The view.</value>
		public View View
		{
			get { return _bindScope.View; }
		}
		#endregion

		#region BindScope
		/// <summary>
		/// Gets the bind scope.
		/// </summary>
		/// <value>The bind scope.</value>
		public IBindScope BindScope
		{
			get { return _bindScope; }
		}
		#endregion //BindScope

		#region IsExternalOperation
		/// <summary>
		/// Gets a value indicating whether this instance is external operation.
		/// </summary>
		/// <value><c>true</c> if this <see cref="IsExternalOperation"/> property is external operation; otherwise, <c>false</c>.</value>
		public Boolean IsExternalOperation
		{
			get { return _isExternalOperation; }
		}
		#endregion //IsExternalOperation

		#region SceneInstance
		/// <summary>
		/// Gets the scene instance.
		/// </summary>
		/// <value>The scene instance.</value>
		public ISceneInstance SceneInstance
		{
			get { return _sceneInstance; }
		}
		#endregion //SceneInstance

		#region ApplyEffects
		/// <summary>
		/// Gets a value indicating whether effects should be applied.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [apply effects]; otherwise, <c>false</c>.
		/// </value>
		public Boolean ApplyEffects
		{
			get { return _applyEffects; }
		}
		#endregion //ApplyEffects

		#region IsValid
		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public Boolean IsValid
		{
			get { return _isValid; }
		}
		#endregion //IsValid

		#region IsCacheEnabled
		/// <summary>
		/// Gets a value indicating whether the cache is supported.
		/// </summary>
		public virtual Boolean IsCacheEnabled
		{
			// True when either mapping store exists; with both null, GetCachedObject returns null
			// and AddCachedObject fails its state check.
			get { return SceneInstance != null || _keyFrameInstance != null; }
		}
		#endregion //IsCacheEnabled

		#region Explicit IEvaluationContext Members

		ViewElement IEvaluationContext.TargetElement
		{
			get { return TargetElement; }
		}

		#endregion 

		#region SupportsGetAbsolutePositions
		internal Boolean SupportsGetAbsolutePositions
		{
			get
            {
                // Requires a view host found from the target element that has already rendered;
                // the position methods below use the same test.
                return ViewHost != null && ViewHost.IsRendered;
            }
		}
		#endregion //SupportsGetAbsolutePositions

		#region TargetElement
		protected ViewElement TargetElement
		{
			get { return _targetElement; }
		}
		#endregion //TargetElement

		#region ViewHost
		private ViewHost ViewHost
		{
			get { return ViewHost.GetViewHost(_targetElement); }
		}
		#endregion //ViewHost

		#endregion //Properties

		#region API

		#region CreateOperationContext
		/// <summary>
		/// Creates the operation context.
		/// </summary>
		/// <param name="sceneInstance">The scene instance.</param>
		/// <param name="targetElement">The target element.</param>
		/// <param name="applyEffects">if set to <c>true</c> [apply effects].</param>
		/// <returns>OperationContext instace</returns>
		public static OperationContext CreateOperationContext(IBindScope bindScope, ISceneInstance sceneInstance, ViewElement targetElement,
			Boolean applyEffects, Boolean isExternalOperation)
		{
			DataContract.NotNull(bindScope, "bindScope");
			// Unlike the protected constructor, the public scene factory insists on a target
			// element.
			DataContract.NotNull(targetElement, "targetElement");

			return new OperationContext(bindScope, sceneInstance, targetElement, applyEffects, isExternalOperation);
		}
		/// <summary>
		/// Creates the operation context.
		/// </summary>
		/// <param name="bindScope">The bind scope.</param>
		/// <param name="sceneInstance">The scene instance.</param>
		/// <param name="targetElement">The target element.</param>
		/// <param name="applyEffects">if set to <c>true</c> [apply effects].</param>
		public static OperationContext CreateOperationContext(IBindScope bindScope, ISceneInstance sceneInstance, ViewElement targetElement,
			Boolean applyEffects)
		{
			// External-operation flag defaults to false.
			return CreateOperationContext(bindScope, sceneInstance, targetElement, applyEffects, false);
		}

		/// <summary>
		/// The key-frame form: clones are mapped and cached through the key frame
		/// instance instead of a scene instance; there is no target element.
		/// </summary>
		protected OperationContext(IBindScope bindScope, IKeyFrameInstance keyFrameInstance, Boolean applyEffects)
			: this(bindScope, null, null, applyEffects, false)
		{
			// Runs after the chained constructor has cleared the scene instance and target
			// element; the readonly field can be assigned here because this is still construction.
			_keyFrameInstance = keyFrameInstance;
		}

		public static OperationContext CreateOperationContext(IBindScope bindScope, Boolean applyEffects)
		{
			DataContract.NotNull(bindScope, "bindScope");

			// Neither scene nor key-frame instance is supplied, so IsCacheEnabled is false for
			// this form.
			return new OperationContext(bindScope, null, applyEffects);
		}

		public static OperationContext CreateOperationContext(IBindScope bindScope, IKeyFrameInstance keyFrameInstance, Boolean applyEffects)
		{
			DataContract.NotNull(bindScope, "bindScope");
			DataContract.NotNull(keyFrameInstance, "keyFrameInstance");

			return new OperationContext(bindScope, keyFrameInstance, applyEffects);
		}

		/// <summary>
		/// Gets or sets whether the operation being performed is tracked (for undo and so on).
		/// </summary>
		public Boolean TrackOperation { get; set; }
		#endregion //CreateOperationContext

		#region GetCachedObject
		public virtual T GetCachedObject<T>(T dataObject) where T : DataObject
		{
			if (_keyFrameInstance != null)
				return Module.EditorMode.HasFlag(EditorMode.NoCache) ? null : _keyFrameInstance.GetSceneMapping(dataObject);

			if (SceneInstance == null)
			{
				return null;
			}

			// Explicit cast, so a mapping stored with a different type throws InvalidCastException
			// instead of returning null.
			return (T)SceneInstance.GetSceneMapping(dataObject);
		}
		#endregion //GetCachedObject

		#region AddCachedObject
		public virtual void AddCachedObject<T>(T dataObject, T cachedObject) where T : DataObject
		{
			// Throws unless a scene or key-frame instance exists; the clone writer checks
			// IsCacheEnabled before calling.
			DataContract.RequiresState(IsCacheEnabled, "IsCacheEnabled");
			if (_keyFrameInstance != null)
				_keyFrameInstance.SetSceneToInstance(dataObject, cachedObject);
			else
				SceneInstance.SetSceneMapping(dataObject, cachedObject);
		}
		#endregion //AddCachedObject

		#region MarkInvalid
		protected void MarkInvalid()
		{
			_isValid = false;
		}
		#endregion //MarkInvalid

		#region AsEnumerableSafe
		protected OperationContext AsEnumerableSafe()
		{
			return this;
		}
		#endregion //AsEnumerableSafe

		#region Resolve

		public ViewElement Resolve(ViewElement relativeTo, String target, Boolean searchParent = true, Boolean throwIfNotFound = true)
		{
			// The target string must be non-null and non-empty; throwIfNotFound is also passed to
			// the bind scope's own Resolve, which may throw first.
			DataContract.NotNullOrEmpty(target, "target");

			var targetObject = ResolveReference(relativeTo, target, searchParent, throwIfNotFound);

			if (targetObject != null)
			{
				var viewElement = targetObject as ViewElement;

				if (viewElement != null)
				{
					return viewElement;
				}
				
                // A found object that is not a ViewElement always throws, even when
                // throwIfNotFound is false.
                throw new ArgumentException(Infragistics.Prototypes.Model.Views.SR.OperationTargetIsNotAViewElement(targetObject.GetType().FullName));                
			}

			if (throwIfNotFound)
			{
				throw new ArgumentException(Infragistics.Prototypes.Model.Views.SR.OperationTargetNotPresentInCurrentBindScope);
			}

			return null;
		}

		public ViewElement Resolve(String target, Boolean throwIfNotFound = true)
		{
			// A null relativeTo makes ResolveReference use this context's own bind scope.
			return Resolve(null, target, true, throwIfNotFound);
		}
		#endregion

		#region ToSceneObject
		public DataObject ToSceneObject(DataObject viewObject, ISceneInstance sceneOwner, Boolean throwIfNotFound = true)
		{
			// Always uses the context's bind scope, not the scope of any element in the object.
			return _bindScope.ToSceneObject(viewObject, sceneOwner, throwIfNotFound);
		}
		#endregion

		#region Explicit IEvaluationContext Members

		void IEvaluationContext.MarkInvalid()
		{
			MarkInvalid();
		}

		IEvaluationContext IEvaluationContext.AsEnumerableSafe()
		{
			return AsEnumerableSafe();
		}

		void IEvaluationContext.RegisterDependency(DataObject obj, DataProperty property)
		{
			RegisterDependency(obj, property);
		}

		void IEvaluationContext.RegisterDependency(DataObject obj, string propertyName)
		{
			RegisterDependency(obj, propertyName);
		}

		void IEvaluationContext.RegisterDependency(IEvaluationCustomObserver observer)
		{
			RegisterDependency(observer);
		}

		void IEvaluationContext.RegisterBoundProperty(DataObject obj, DataProperty property)
		{
			RegisterBoundProperty(obj, property);
		}

		void IEvaluationContext.RegisterBoundProperty(DataObject obj, string propertyName)
		{
			RegisterBoundProperty(obj, propertyName);
		}

		#endregion 

		#region CloneValue
		public virtual T CloneValue<T>(T value) where T : DataObject
		{
			// Each call gets a new writer, but the mappings it records go to the shared stores
			// chosen in OperationValueCloneWriter.CreateInstance.
			return value.Clone(new OperationValueCloneWriter(this));
		}
		#endregion //CloneValue

        #region GetTargetControlAbsolutePosition
        internal Point GetTargetControlAbsolutePosition()
        {
            var viewHost = ViewHost;
            // When there is no view host or it has not rendered, (0,0) is returned and nothing is
            // cached, so a later call after rendering computes the real position.
            if (viewHost != null && viewHost.IsRendered)
            {
                if (_positionsCache == null)
                {
                    _positionsCache = new PositionsCache();
                }
                // Computed once per context; afterwards the stored point is returned without
                // asking the view host again.
                if (Double.IsNaN(_positionsCache.TargetControlPosition.X))
                {
                    _positionsCache.TargetControlPosition = viewHost.GetAbsolutePosition(_targetElement);
                }
                return _positionsCache.TargetControlPosition;
            }

            return new Point(0, 0);
        }
        #endregion //GetTargetControlAbsolutePosition

        #region GetAbsolutePosition
        internal Point GetAbsolutePosition(Control control)
        {
            var viewHost = ViewHost;
            if (viewHost != null && viewHost.IsRendered)
            {
                if (_positionsCache == null)
                {
                    _positionsCache = new PositionsCache();
                }
                // Compared by reference and only the last control is kept, so alternating calls
                // for controls A and B query the view host every time; a null control caches
                // (0,0).
                if (_positionsCache.ControlCache != control)
                {
                    _positionsCache.ControlCache = control;
                    _positionsCache.ControlPosition = control == null
                        ? new Point(0, 0)
                        : viewHost.GetAbsolutePosition(control);
                }
                return _positionsCache.ControlPosition;
            }
            return new Point(0, 0);
        }
        #endregion //GetAbsolutePosition

        #region GetBindScope
        internal IBindScope GetBindScope(ViewElement element)
		{
			DataContract.NotNull(element, "element");

			// Reference comparison against the last element only; a different element replaces the
			// cached scope.
			if (_bindScopeCacheTarget != element)
			{
				_bindScopeCache = DataBindingResolver.GetBindScope(element);
				_bindScopeCacheTarget = element;
			}

			return _bindScopeCache;
		}
		#endregion //GetBindScope

		#region GetAnimationBuilder
		internal AnimationBuilder GetAnimationBuilder()
		{
			// Created on first use with this context and reused for the rest of the context's
			// life.
			return _animationBuilder ?? (_animationBuilder = new AnimationBuilder(this));
		}
		#endregion //GetAnimationBuilder

		#endregion //API	

		#region Auxilary

		#region RegisterDependency
		protected void RegisterDependency(DataObject obj, DataProperty property)
		{
		}

		protected void RegisterDependency(DataObject obj, String propertyName)
		{
		}

		protected void RegisterDependency(IEvaluationCustomObserver observer)
		{
		}
		#endregion //RegisterDependency

		#region RegisterBoundProperty
		protected void RegisterBoundProperty(DataObject obj, DataProperty property)
		{
		}

		protected void RegisterBoundProperty(DataObject obj, String propertyName)
		{
		}
		#endregion //RegisterBoundProperty

		#region ResolveReference
		private DataObject ResolveReference(ViewElement relativeTo, String target, Boolean searchParent, Boolean throwIfNotFound)
		{
			// Scopes from GetBindScope come from its single-entry cache, so repeated resolves
			// relative to the same element look up its scope once.
			var scope = (relativeTo == null) ? _bindScope : GetBindScope(relativeTo);

			var result = scope.Resolve(target, searchParent, throwIfNotFound);
			if (result == null)
			{
				return null;
			}

			// The resolved view object is mapped into this context's SceneInstance without
			// throwing; if no scene counterpart is found, the view object itself is returned.
			var view = scope.ToSceneObject(result, SceneInstance, false);
			return (view != null) ? view : result;
		}
		#endregion //ResolveReference

		#endregion //Auxilary
	}
}
