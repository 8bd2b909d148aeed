/*
 * Wraps one constructor for repeated calls. It records the parameter types and chooses a call path
 * once: a compiled expression-tree lambda, or reflection through ConstructorInfo.Invoke. Invoke
 * and InvokeSingleArgument dispatch on which delegate was stored.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Infragistics.Models.Data.Adapters
{
    internal class ConstructorEntry
    {
        private readonly Delegate _constructor;
        private readonly Type _instanceType;
        private readonly Type[] _parameters;
        private object[] _arguments;

        public ConstructorEntry(ConstructorInfo info)
        {
            _instanceType = info.DeclaringType;
            ParameterInfo[] parameterInfos = info.GetParameters();
            _parameters = new Type[parameterInfos.Length];
            for (int i = 0; i < parameterInfos.Length; i++)
            {
                _parameters[i] = parameterInfos[i].ParameterType;
            }

            // Type.IsPublic is false for nested types, so constructors of nested classes also take
            // the reflection path.
            if (info.IsPublic && info.DeclaringType.IsPublic)
            {
                var args = new ParameterExpression[_parameters.Length];
                for (int i = 0; i < _parameters.Length; i++)
                {
                    args[i] = Expression.Parameter(_parameters[i], "p" + i);
                }
                _constructor = (Expression.Lambda(Expression.New(info, args), args)).Compile();
            }
            else
            {
                _constructor = new InvokeConstructor(info.Invoke);
            }
        }

        private delegate object InvokeConstructor(object[] arguments);

        public Type InstanceType
        {
            get { return _instanceType; }
        }

        public Delegate Constructor
        {
            get { return _constructor; }
        }

        public Type[] Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Allocated on first access and then returned on every access, so all callers share one
        /// buffer.
        /// </summary>
        internal object[] PreallocArguments
        {
            get
            {
                if (_arguments == null)
                {
                    _arguments = new object[_parameters.Length];
                }
                return _arguments;
            }
        }

        internal DependenciesFactory InUseBy { get; set; }

        public object InvokeSingleArgument(object argument)
        {
            var t = _constructor as InvokeConstructor;
            if (t != null)
            {
                return t(new[] {argument});
            }

            // The argument's static type is object, so C# wraps it in a one-element array here,
            // and even an array argument counts as a single constructor argument.
            return _constructor.DynamicInvoke(argument);
        }

        public object Invoke(object[] arguments)
        {
            var t = _constructor as InvokeConstructor;
            if (t != null)
            {
                return t(arguments);
            }

            // The cast passes the array itself as the params array, so each element is one
            // constructor argument and the length must match Parameters.
            return _constructor.DynamicInvoke((object[]) arguments);
        }
    }
}
