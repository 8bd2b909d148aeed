using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Infragistics.Prototypes.Extensions.Events
{
	using Expression = System.Linq.Expressions.Expression;
    /// <summary>
    /// This holds a predicate either strongly or through a weak reference to its target, so a
    /// subscriber that is no longer used can be collected.
    /// </summary>
    public class PredicateReference<TPayload>
    {
        private readonly Predicate<TPayload> _delegate;

        public PredicateReference(Predicate<TPayload> @delegate, bool keepReferenceAlive)
        {
            if (@delegate == null)
                throw new ArgumentNullException("delegate");

            if (keepReferenceAlive)
            {
                _delegate = @delegate;
            }
            else
            {
                // A static method has no target to keep alive, so it is held directly.
                if (@delegate.Method.IsStatic)
                    _delegate = @delegate;
                else
                    _delegate = new InvokeProxy(@delegate).Invoke;
            }
        }

        /// <summary>
        /// Evaluates the predicate. Returns false if the target of a weakly referenced delegate is gone.
        /// </summary>
        public bool Predicate(TPayload obj)
        {
            return _delegate(obj); 
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/dd268285.aspx
        /// Initializes the delegate inside the subscriber object.
        /// By default, we want to use weak reference the destination
        /// object so we don't introduce memory leaks. That means, that
        /// a subscriber can just 'get lost' without worrying that someone
        /// has a reference to it.
        ///
        /// For the cases where a subscriber's lifecycle needs to be managed
        /// by the publisher, we also support strong reference.        
        /// </summary>
        private class InvokeProxy
        {
            private readonly WeakReference _weakReference;
            private readonly MethodInfo _method;
            private readonly Func<object, TPayload, bool> _action;

            /// <summary>
            /// The target is held only weakly. A compiled lambda calls the method on the target,
            /// avoiding the strong capture a delegate would hold.
            /// </summary>
            public InvokeProxy(Delegate @delegate)
            {
                var target = @delegate.Target;

                _weakReference = new WeakReference(@delegate.Target);
                _method = @delegate.Method;

                var parameterTypes = new[] { typeof(object), typeof(TPayload) };
                var parameters = new ParameterExpression[parameterTypes.Length];
                for (int i = 0; i < parameterTypes.Length; i++)
                {
                    parameters[i] = Expression.Parameter(parameterTypes[i], "p" + i);
                }
                // The cast uses the target's runtime type, so the method must be declared on that
                // type or a base type.
                var instance = Expression.Convert(parameters[0], target.GetType());
                var invoke = Expression.Call(instance, _method, parameters[1]);

                _action = Expression.Lambda<Func<object, TPayload, bool>>(invoke, parameters).Compile();
            }

            public bool Invoke(TPayload payload)
            {
                object target = _weakReference.Target;

                if (target != null)
                {
                    try
                    {
                        return _action(target, payload);
                    }
                    catch (MethodAccessException m)
                    {
                        // MethodAccessException, for example from a non-public method under
                        // Silverlight's restrictions, is rethrown with the method and type named.
                        throw new InvalidOperationException(string.Format("Unable to access method {0} of {1}: {2}", _method, target.GetType(), m.Message), m);
                    }
                }

                // A collected target evaluates to false.
                return false; // Couldn't find the reference and let the predicate know.
            }
        }
    }
}
