namespace Infragistics.Models.Data.Adapters {
	using System;
	using System.Linq.Expressions;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Static entry class, providing an easy way to regsiter and use optional adapters for types.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Register an adapter for source class <c>TSource</c>, to adopt the interface of <c>TTargetType</c>.
	/// <code>Adapter.Adapt&lt;TSource&gt;().To&lt;TTargetType&gt;().With&lt;TAdapter&gt;();</code>
	/// </para>
	/// Obtain an adapter for a <c>TSource</c> instance to adopt the interface of <c>TTargetType</c>. 
	/// If no adapter is available, null is returned.
	/// <code>int result = Adapter.Get&lt;TTargetType&gt;(source)?.Calculate();</code>
	/// Obtain an adapter for a <c>TSource</c> instance to adopt the interface of <c>TTargetType</c>. 
	/// If no adapter is available, throws an exception.
	/// <code>int result = Adapter.Require&lt;TTargetType&gt;(source).Calculate();</code>
	/// </remarks>
	public static class Adapter {
		/// <summary>
		/// The global instance of <see cref="AdapterRegistry"/>.
		/// </summary>
		public static readonly AdapterRegistry Instance = new AdapterRegistry();

		/// <summary>
		/// Registers optional adaption to an interface <c>IAdaptedType</c>.
		/// </summary>
		/// <typeparam name="TSource">Type for which adaption registered.</typeparam>
		/// <returns>Interface adapted for registration.</returns>
        public static IAdapted<TSource> Adapt<TSource>() where TSource : class {
			// Registrations go to the shared Instance. It uses the default constructor, so it
			// throws IllegalStateException once frozen. Register everything before calling
			// Adapter.Instance.Freeze().
			return Instance.Adapt<TSource>();
		}

		/// <summary>
		/// Gets adapted instance if available, and calls action on it; otherwise, does nothing and returns object unchanged.
		/// </summary>
		/// <typeparam name="TTargetType">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">The object to adapt.</param>
		/// <param name="action">The action to perform on the adapter.</param>
		/// <returns>The original object passed, for chaining.</returns>
        public static object As<TTargetType>(object adaptedObject, Action<TTargetType> action) where TTargetType : class {
			// This goes through Require, so an object with no adapter raises
			// NoAvailableAdapterException. A null object reaches the action as null.
			return Instance.As(adaptedObject, action);
		}

		/// <summary>
		/// Gets adapted instance if available, and returns the result of the passed function. Throws an exception if the instance is not adaptable.
		/// </summary>
		/// <typeparam name="TTargetType">The interface adapted to.</typeparam>
		/// <typeparam name="TResult">The returned type.</typeparam>
		/// <param name="adaptedObject">The object to adapt.</param>
		/// <param name="function">Action to perform on the adapter.</param>
		/// <returns>The result of the function.</returns>
        public static TResult As<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function) where TTargetType : class {
			// Throws NoAvailableAdapterException when no adapter exists. A null object reaches the
			// function as null instead of throwing.
			return Instance.As(adaptedObject, function);
		}

		/// <summary>
		/// Gets an adapted instance object. 
		/// </summary>
		/// <typeparam name="TTargetType">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Null if the instance is not adaptable.</returns>
        public static TTargetType Get<TTargetType>(object adaptedObject) where TTargetType : class {
			// Returns null for a null object or an unregistered pair. It still throws
			// IllegalStateException while Instance is unfrozen, unless the object already
			// implements the target.
			return Instance.Get<TTargetType>(adaptedObject);
		}

		/// <summary>
		/// Determines whether the adapter provides the target interface.
		/// </summary>
		/// <param name="component">The component.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <returns>True if adapted type is supported by the object, otherwise false.</returns>
        public static bool Provides(object component, Type targetType) {
			// Only checks that a factory exists; no adapter is built. Returns false for null.
			return Instance.Provides(component, targetType);
		}

		/// <summary>
		/// Gets an adapted instance object, throwing if none is found. 
		/// </summary>
		/// <typeparam name="TTargetType">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">Object to adapt.</param>
		/// <returns>Adapted instance. Throws <see cref="NoAvailableAdapterException"/> if the object is not available.</returns>
        public static TTargetType Require<TTargetType>(object adaptedObject) where TTargetType : class {
			// A null object returns null rather than throwing.
			return Instance.Require<TTargetType>(adaptedObject);
		}

		/// <summary>
		/// Gets adapted instance if available, and calls action on it; otherwise, does nothing and returns object unchanged.
		/// </summary>
		/// <typeparam name="TTargetType">The interface adapted to.</typeparam>
		/// <param name="adaptedObject">The object to adapt.</param>
		/// <param name="action">The action to perform on the adapter.</param>
		/// <returns>The original object passed.</returns>
        public static object TryAs<TTargetType>(object adaptedObject, Action<TTargetType> action) where TTargetType : class {
			// The action is skipped when no adapter exists. The original object is returned either
			// way.
			return Instance.TryAs(adaptedObject, action);
		}

		/// <summary>
		/// Gets adapted instance if available, and returns the result of the passed function. Throws an exception if the instance is not adaptable.
		/// </summary>
		/// <typeparam name="TTargetType">The interface adapted to.</typeparam>
		/// <typeparam name="TResult">The returned type.</typeparam>
		/// <param name="adaptedObject">The object to adapt.</param>
		/// <param name="function">Action to perform on the adapter.</param>
		/// <returns>The result of the function.</returns>
        public static TResult TryAs<TTargetType, TResult>(object adaptedObject, Func<TTargetType, TResult> function) where TTargetType : class {
			// Returns default(TResult) when no adapter exists, which looks the same as a function
			// that returned default.
			return Instance.TryAs(adaptedObject, function);
		}
	}

    /// <summary>
    /// Per-object adapter cache. ConditionalWeakTable holds keys weakly and compares them by
    /// reference. A cached adapter lives only as long as its adapted object, and equal but distinct
    /// objects get separate entries.
    /// </summary>
    internal class AdapterCache {
		ConditionalWeakTable<object, object> _createdAdapters = new ConditionalWeakTable<object, object>();
		/// <summary>
		/// Tracked by hand because ConditionalWeakTable exposes no count.
		/// </summary>
		bool _isEmpty = true;

        public bool IsEmpty {
			get { return _isEmpty; }
		}
        public void Add(object adaptedObject, object adapter) {
			// ConditionalWeakTable.Add throws ArgumentException when the object already has an
			// entry, so callers should check TryGetValue first.
			_createdAdapters.Add(adaptedObject, adapter);
			_isEmpty = false;
		}
        public void Clear() {
			// Swapping in a fresh table drops every entry at once instead of removing them one by
			// one.
			_createdAdapters = new ConditionalWeakTable<object, object>();
			_isEmpty = true;
		}
        public bool TryGetValue(object adaptedObject, out object adapter) {
			return _createdAdapters.TryGetValue(adaptedObject, out adapter);
		}
	}
}
