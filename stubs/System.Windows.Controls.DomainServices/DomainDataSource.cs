// Stand-in for the RIA DomainDataSource: loads the named query of its domain context and reports the result.
using System;
using System.Collections;
using System.Reflection;
using System.ServiceModel.DomainServices.Client;

namespace System.Windows.Controls
{
	public class LoadedDataEventArgs : EventArgs
	{
		public LoadedDataEventArgs(IEnumerable entities, Exception error)
		{
			Entities = entities;
			Error = error;
		}

		public IEnumerable Entities { get; private set; }

		public Exception Error { get; private set; }

		public bool HasError { get { return Error != null; } }

		public bool IsErrorHandled { get; private set; }

		public void MarkErrorAsHandled()
		{
			IsErrorHandled = true;
		}
	}

	public class DomainDataSource : Control
	{
		public DomainDataSource()
		{
			Loaded += (s, e) =>
			{
				if (AutoLoad)
					Load();
			};
		}

		public event EventHandler<LoadedDataEventArgs> LoadedData;

		public DomainContext DomainContext { get; set; }

		public string QueryName { get; set; }

		public bool AutoLoad { get; set; }

		public IEnumerable Data { get; private set; }

		/// <summary>Calls the context's query method named QueryName and loads what it returns.</summary>
		public void Load()
		{
			if (DomainContext == null || string.IsNullOrEmpty(QueryName))
				throw new InvalidOperationException("DomainContext and QueryName must be set before loading.");

			// Only a parameterless method is found and the load runs at once, unlike the RIA
			// DomainDataSource, which also passes QueryParameters and loads asynchronously.
			MethodInfo method = DomainContext.GetType().GetMethod(QueryName, Type.EmptyTypes);
			if (method == null)
				throw new InvalidOperationException("The domain context has no query method " + QueryName + ".");

			LoadOperation operation = DomainContext.Load((EntityQuery)method.Invoke(DomainContext, null));
			Data = operation.Entities;
			var args = new LoadedDataEventArgs(operation.Entities, operation.Error);
			var handler = LoadedData;
			if (handler != null)
				handler(this, args);
			if (args.HasError && !args.IsErrorHandled)
				throw args.Error;
		}
	}
}
