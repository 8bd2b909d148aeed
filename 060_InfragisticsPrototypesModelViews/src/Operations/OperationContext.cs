using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
using Interactions = Infragistics.Prototypes.Model.Views.Interactions;


namespace Infragistics.Prototypes.Model.Views.Operations
{
    using Infragistics.Prototypes.Model.Views.Data;
	using Infragistics.Prototypes.Model.Views.Interactions;

	/// <summary>
	/// This is a context passed down to each description operation to allow necessary arguments to be provided.
	/// </summary>
	public class OperationContext
	{
		/// <summary>
		/// Provides additional parameters to the operation during operation execution
		/// </summary>
		/// <param name="bindScope">The bind scope for the operation</param>
		/// <param name="applyEffects">Indicates whether or not the operation should apply effects</param>
		protected OperationContext( IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
		{
			DataContract.NotNull( bindScope, "bindScope" );

			this._bindScope = bindScope;
			this._keyFrameInstance = keyFrameInstance;
			this._applyEffects = applyEffects;
			this._bindScopeCache = null;
			this._bindScopeCacheTarget = null;
			// The clone writer keeps a back-reference to this context, so every clone it makes is
			// recorded through this context's key frame instance, or through ControlMap when there
			// is none.
			this._cloneWriter = new OperationValueCloneWriter(this);
		}

		/// <summary>
		/// Gets whether operations which are using this context should cache their incoming values.
		/// </summary>
		public virtual bool IsCacheEnabled
		{
			get 
			{
				// Caching is on only when a key frame instance was supplied; contexts made with
				// the bind-scope-only overload never cache.
				return this._keyFrameInstance != null;
			}
		}


		/// <summary>
		/// Gets the bind scope for this context.
		/// </summary>
		protected IBindScope BindScope
		{
			get 
			{ 
				return this._bindScope; 
			}
		}

		/// <summary>
		/// Creates an OperationContext object with the specified properties.
		/// </summary>
		/// <param name="bindScope">Identifies the bind scope for which operations will be executed.</param>
		/// <param name="applyEffects">Identifies whether or not operations which support effects should return such.</param>
		/// <returns></returns>
		public static OperationContext CreateOperationContext(IBindScope bindScope, bool applyEffects)
		{
			DataContract.NotNull( bindScope, "bindScope" );

			return new OperationContext( bindScope, null, applyEffects );
		}

		/// <summary>
		/// Creates an OperationContext object with the specified properties.
		/// </summary>
		/// <param name="bindScope">Identifies the bind scope for which operations will be executed.</param>
		/// <param name="applyEffects">Identifies whether or not operations which support effects should return such.</param>
		/// <returns></returns>
		public static OperationContext CreateOperationContext(IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
		{
			DataContract.NotNull( bindScope, "bindScope" );
			// This overload rejects a null key frame instance; use the other overload for a
			// context without one.
			DataContract.NotNull(keyFrameInstance, "keyFrameInstance");

			return new OperationContext( bindScope, keyFrameInstance, applyEffects );
		}

		/// <summary>
		/// Creates a new operation context with the new bind scope
		/// </summary>
		/// <param name="bindScope"></param>
		/// <returns></returns>
		public virtual OperationContext CreateScopedOperationContext(IBindScope bindScope, bool applyEffects)
		{
			DataContract.NotNull( bindScope, "bindScope" );
			
			// The key frame instance carries over, so the scoped context caches and maps clones
			// against the same key frame. TrackOperation is not copied and starts false.
			return new OperationContext( bindScope, this.KeyFrameInstance, applyEffects );
		}

		/// <summary>
		/// Gets a cached object
		/// </summary>
		/// <returns></returns>
		public virtual T GetCachedObject<T>(T dataObject) where T : DataObject
		{
			// Null is a normal result here, either because the NoCache editor flag is set or
			// because there is no key frame instance, so callers must handle it.
			if (Module.EditorMode.HasFlag(EditorMode.NoCache))
			{
				return null;
			}

			if (_keyFrameInstance == null)
			{
				return null;
			}
			return _keyFrameInstance.GetSceneMapping(dataObject);
		}

		/// <summary>
		/// Gets a value indacting whether changes should also produce animation effects.
		/// </summary>
		public bool ApplyEffects
		{
			get 
			{ 
				return this._applyEffects; 
			}
		}

		/// <summary>
		/// Gets a value indicating wether the current executing operation should be tracked or not (for undo operation and so on).
		/// </summary>
		public bool TrackOperation { get; set; }

		/// <summary>
		/// Gets a value indicating the key frame instance.
		/// </summary>
		public IKeyFrameInstance KeyFrameInstance
		{
			get
			{
				return _keyFrameInstance;
			}
		}

		/// <summary>
		/// Resolves the specified target using the relative applyEffects if supplied.
		/// </summary>
		/// <param name="relativeTo">The object (i.e. Control) to resolve from.  If null the bind scope owner will be used.</param>
		/// <param name="target">Desired target string as defined by ObjectReference</param>
		/// <param name="searchParent">Indicates whether to search all scopes of the bind scope or only the immediate scope.</param>
		/// <param name="throwIfNotFound">Indicates whether to throw an exception if the target could not be resolved.</param>
		/// <returns></returns>
		public ViewElement Resolve(ViewElement relativeTo, string target, bool searchParent = true, bool throwIfNotFound = true)
		{
			// An empty target throws even when throwIfNotFound is false.
			DataContract.NotNullOrEmpty( target, "target" );

			DataObject resolved = ResolveReference( relativeTo, target, searchParent, throwIfNotFound );

			if (resolved != null)
			{
				var element = resolved as ViewElement;
				if (element != null)
				{
					return element;
				}

				// A resolved object that is not a ViewElement always throws, whatever
				// throwIfNotFound says.
				throw new ArgumentException( SR.OperationTargetIsNotAViewElement( resolved.GetType().FullName ) );
			}

			if (throwIfNotFound)
			{
				throw new ArgumentException( SR.OperationTargetNotPresentInCurrentBindScope );
			}

			return null;
		}

		/// <summary>
		/// Resolves the specified target using the relative applyEffects if supplied.
		/// </summary>
		/// <param name="target">Desired target string as defined by ObjectReference</param>
		/// <param name="throwIfNotFound">Indicates whether to throw an exception if the target could not be resolved.</param>
		/// <returns></returns>
		public ViewElement Resolve(string target, bool throwIfNotFound = true)
		{
			// This overload always searches parent scopes and resolves from this context's own
			// bind scope.
			return this.Resolve( null, target, true, throwIfNotFound );
		}

		public virtual T CloneValue<T>(T value) where T : DataObject
		{
			return value.Clone(_cloneWriter);
		}

		public ViewElement Root
		{
			get
			{
				DataContract.Assert(this._bindScope != null);
				IBindScope currentBindScope = this._bindScope;
				// Walks up to the outermost bind scope and returns its owner as the root.
				while (true)
				{
					var parent = currentBindScope.Parent;
					if (parent == null)
					{
						return currentBindScope.Owner;
					}
					currentBindScope = parent;
				}				
			}
		}

		public View View
		{
			get
			{
				return _bindScope.View;
			}
		}

		internal AnimationBuilder GetAnimationBuilder()
		{
			// The animation builder is created on first use and then shared by every operation run
			// in this context.
			return _animationBuilder ?? (_animationBuilder = new AnimationBuilder(this));
		}

		IBindScope GetBindScope(ViewElement element)
		{
			DataContract.NotNull(element, "element");

			// This is a one-entry cache keyed on the last element. Repeated lookups for the same
			// element reuse its scope, while alternating elements recompute the scope each time.
			if (_bindScopeCacheTarget == element)
			{
				return _bindScopeCache;
			}

			_bindScopeCache = element.GetBindScope(true);
			_bindScopeCacheTarget = element;

			return _bindScopeCache;
		}

		private DataObject ResolveReference(ViewElement relativeTo, string target, bool searchParent, bool throwIfNotFound )
		{
			// A null relativeTo resolves against this context's own bind scope instead of looking
			// one up.
			var current = relativeTo == null ? this._bindScope : this.GetBindScope(relativeTo);
			return current.Resolve(target, searchParent, throwIfNotFound);
		}

		#region OperationValueCloneWriter
		private class OperationValueCloneWriter : CloneWriter
		{
			private readonly OperationContext _context;

			public OperationValueCloneWriter(OperationContext context) : base(true)
			{
				_context = context;
			}

			protected override bool IgnoreProperty(DataProperty property)
			{
				// Customization properties of shared controls are left out of every clone made
				// through this context.
				return base.IgnoreProperty(property) || property == SharedControl.CustomizationsProperty || property == SharedControl.SceneCustomizationsProperty;
			}

			protected override T CreateInstance<T>(T source, DataProperty property, out bool isNew)
			{
				var instance = base.CreateInstance(source, property, out isNew);

				// Each new instance is recorded against its source, on the key frame instance when
				// there is one, otherwise in ControlMap.
				if (_context._keyFrameInstance != null)
				{
					_context._keyFrameInstance.SetSceneToInstance(source, instance);
				} else
				{
					ControlMap.MapInstanceToSource(null, source, instance);
				}
				return instance;
			}
		}
		#endregion //OperationValueCloneWriter

		#region Private Members

		private readonly IBindScope _bindScope;
		private readonly IKeyFrameInstance _keyFrameInstance;
		private readonly bool _applyEffects;

		private readonly OperationValueCloneWriter _cloneWriter;

		private IBindScope _bindScopeCache;
		private ViewElement _bindScopeCacheTarget;
		private AnimationBuilder _animationBuilder;

		#endregion //Private Members
	}
}
