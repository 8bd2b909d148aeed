/*
 * Wraps an Action so that, unless asked to keep it alive, an instance method's target is held only
 * weakly and calls do nothing once it is collected. Weak targets go through InvokeProxy, which
 * compiles a call that takes the target as an object, so no delegate holding the target strongly
 * is stored.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Infragistics.Prototypes.Extensions.Events {
	using Expression = System.Linq.Expressions.Expression;
	public class DelegateReference<TPayload> {

		#region inner types

		class InvokeProxy {
			#region fields
			
			readonly WeakReference _weakReference;
			readonly MethodInfo _method;
			readonly Action<object, TPayload> _action;
			
			#endregion

			#region constructors
			
			public InvokeProxy(Delegate @delegate) {

				var target = @delegate.Target;

				_weakReference = new WeakReference(target);
				_method = @delegate.Method;

				var parameterTypes = new[] { typeof(object), typeof(TPayload) };

				var parameters = new ParameterExpression[parameterTypes.Length];

				for (var i = 0; i < parameterTypes.Length; i++) {
					parameters[i] = Expression.Parameter(parameterTypes[i], "p" + i);
				}

				// Casts p0 to the target's runtime type so the compiled lambda can call _method on
				// it without holding the target.
				UnaryExpression firstParameterAsClassInstance = Expression.Convert(parameters[0], target.GetType());
			
				var call = Expression.Call(firstParameterAsClassInstance, _method, parameters[1]);

				_action = Expression.Lambda<Action<object, TPayload>>(call, parameters).Compile();
			}
			
			#endregion

			#region properties
			
			public object Target {
				get {
					return _weakReference.Target;
				}
			}

			public MethodInfo Method {
				get {
					return _method;
				}
			}

			#endregion

			#region methods
			
			public void Invoke(TPayload payload) {
				
				var target = _weakReference.Target;

				// A collected target makes the call a silent no-op.
				if (target != null) {
					try {
						
						_action(target, payload);

					} catch ( MethodAccessException e) {
						
						// Access failures are rethrown with the method and the target type named.
						throw new InvalidOperationException( string.Format( 
							"Unable to access method {0} of {1}: {2}", 
							_method, target.GetType(), e.Message ), e );
					}
				}
			}
			#endregion
		}

		#endregion

		#region fields
		
		readonly Action<TPayload> _delegate;
		readonly InvokeProxy _proxy;

		#endregion

		#region constructors

		public DelegateReference(Action<TPayload> @delegate, bool keepReferenceAlive) {
			
			if (@delegate == null) {
				throw new ArgumentNullException("delegate");
			}

			if (keepReferenceAlive) {
				_delegate = @delegate;
			} else if (@delegate.Method.IsStatic) {
				_delegate = @delegate;
			} else {
				_proxy = new InvokeProxy(@delegate);
				_delegate = _proxy.Invoke;
			}
		}

		#endregion

		#region methods
		
		public void Action(TPayload obj) {
			_delegate(obj);
		}

		/// <summary>
		/// With a proxy, the stored delegate is the proxy's Invoke, so the method and the live
		/// target are compared. Otherwise plain delegate equality is used.
		/// </summary>
		public bool Matches(Action<TPayload> subscriber) {
			if (_proxy != null) {
				var @delegate = subscriber as Delegate;
				return ( @delegate.Method == _proxy.Method && @delegate.Target == _proxy.Target );
			}else{
				return _delegate == subscriber;
			}
		}
		#endregion
	}

}
