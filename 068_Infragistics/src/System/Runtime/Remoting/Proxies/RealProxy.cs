/*
 * Stands in for a remoting proxy. GetTransparentProxy builds a fresh instance of the stored type
 * through its parameterless constructor, and Invoke always throws.
 */
using System;

namespace System.Runtime.Remoting.Proxies
{
	internal class RealProxy
	{
		private Type _type;

		public RealProxy(Type type)
		{
			this._type = type;
		}

		public Type GetProxiedType()
		{
			return _type;
		}

		public virtual object GetTransparentProxy()
		{
			return Activator.CreateInstance(_type);
		}

		public virtual IMessage Invoke(IMessage msg)
		{
			throw new Exception("Silverlight incompatible");
		}
	}
}
