/*
 * Wraps a reflected constructor so it can be called repeatedly: the constructor builds a call
 * delegate once, then Invoke or InvokeSingleArgument run it with an argument array matching
 * Parameters.
 */
namespace Infragistics.Models.Data.Adapters {
	using System;
	using System.Linq.Expressions;
	using System.Reflection;

	internal class ConstructorEntry {
		readonly Type _instanceType;
		readonly Type[] _parameters;
		readonly Delegate _constructor;
		object[] _arguments;

		delegate object InvokeConstructor(object[] arguments);

		public ConstructorEntry(ConstructorInfo info) {
			_instanceType = info.DeclaringType;
			var pis = info.GetParameters();
			_parameters = new Type[pis.Length];
			for (int i = 0; i < pis.Length; ++i) {
				_parameters[i] = pis[i].ParameterType;
			}
			// Only public constructors of public types get a compiled New expression; nested types
			// report IsPublic false, so they and non-public cases wrap ConstructorInfo.Invoke
			// instead.
			if (info.IsPublic && info.DeclaringType.IsPublic) {
				var parameters = new ParameterExpression[_parameters.Length];
				for (int i = 0; i < _parameters.Length; ++i) {
					parameters[i] = Expression.Parameter(_parameters[i], "p" + i);
				}
				this._constructor = Expression.Lambda(Expression.New(info, parameters), parameters).Compile();
			} else {
				this._constructor = new InvokeConstructor(info.Invoke);
			}
		}

		public Type InstanceType { get { return _instanceType; } }
		public Delegate Constructor { get { return _constructor; } }
		public Type[] Parameters { get { return _parameters; } }
		
		internal object[] PreallocArguments {
			get {
				// Allocated on first use; the same array, sized to the parameter count, is
				// returned every time.
				if (null == _arguments) _arguments = new object[_parameters.Length];
				return _arguments;
			}
		}

		internal DependenciesFactory InUseBy { get; set; }

		public object InvokeSingleArgument(object argument) {
			var basic = _constructor as InvokeConstructor;
			// The reflection wrapper takes the array directly; a compiled lambda has typed
			// parameters, so it needs DynamicInvoke.
			if (null != basic) return basic(new object[]{argument});
			return _constructor.DynamicInvoke(new object[] { argument });
		}


		public object Invoke(object[] arguments) {
			var basic = _constructor as InvokeConstructor;
			if (null != basic) return basic(arguments);
			return _constructor.DynamicInvoke(arguments);
		}
	}
}
