// Stand-in for the RIA client's DomainContext, DomainClient, EntityContainer, EntitySet, EntityQuery and results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.ServiceModel.DomainServices.Client
{
	[Flags]
	public enum EntitySetOperations { None = 0, Add = 1, Edit = 2, Remove = 4, All = 7 }

	public abstract class EntitySet : IEnumerable
	{
		protected EntitySet(EntitySetOperations operations)
		{
			SupportedOperations = operations;
		}

		public EntitySetOperations SupportedOperations { get; private set; }

		public abstract Type EntityType { get; }

		internal abstract void Load(IEnumerable entities);

		public abstract IEnumerator GetEnumerator();
	}

	public sealed class EntitySet<TEntity> : EntitySet, IEnumerable<TEntity> where TEntity : Entity
	{
		private readonly List<TEntity> _entities = new List<TEntity>();

		public EntitySet(EntitySetOperations operations) : base(operations)
		{
		}

		public override Type EntityType { get { return typeof(TEntity); } }

		public int Count { get { return _entities.Count; } }

		public void Add(TEntity entity)
		{
			if ((SupportedOperations & EntitySetOperations.Add) == 0)
				throw new NotSupportedException("Entities can't be added to this set.");
			Attach(entity);
		}

		public void Remove(TEntity entity)
		{
			if ((SupportedOperations & EntitySetOperations.Remove) == 0)
				throw new NotSupportedException("Entities can't be removed from this set.");
			_entities.Remove(entity);
			entity.EntitySet = null;
		}

		private void Attach(TEntity entity)
		{
			object identity = entity.GetIdentity();
			int index = identity == null ? -1 : _entities.FindIndex(e => Equals(e.GetIdentity(), identity));
			if (index >= 0)
				_entities[index] = entity;
			else
				_entities.Add(entity);
			entity.EntitySet = this;
		}

		internal override void Load(IEnumerable entities)
		{
			// A loaded entity whose identity matches one already in the set replaces it here,
			// unlike the RIA client, whose default load behavior keeps the cached entity and its
			// current values.
			foreach (TEntity entity in entities)
				Attach(entity);
		}

		IEnumerator<TEntity> IEnumerable<TEntity>.GetEnumerator()
		{
			return _entities.GetEnumerator();
		}

		public override IEnumerator GetEnumerator()
		{
			return _entities.GetEnumerator();
		}
	}

	public abstract class EntityContainer
	{
		private readonly Dictionary<Type, EntitySet> _sets = new Dictionary<Type, EntitySet>();

		protected void CreateEntitySet<TEntity>(EntitySetOperations operations) where TEntity : Entity
		{
			_sets[typeof(TEntity)] = new EntitySet<TEntity>(operations);
		}

		public EntitySet<TEntity> GetEntitySet<TEntity>() where TEntity : Entity
		{
			EntitySet set;
			if (!_sets.TryGetValue(typeof(TEntity), out set))
				throw new InvalidOperationException("No entity set of " + typeof(TEntity).Name + " in this container.");
			return (EntitySet<TEntity>)set;
		}

		internal EntitySet GetEntitySet(Type entityType)
		{
			EntitySet set;
			_sets.TryGetValue(entityType, out set);
			return set;
		}
	}

	public abstract class EntityQuery
	{
		internal EntityQuery(DomainClient client, string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable)
		{
			DomainClient = client;
			QueryName = queryName;
			Parameters = parameters;
			HasSideEffects = hasSideEffects;
			IsComposable = isComposable;
		}

		public DomainClient DomainClient { get; private set; }

		public string QueryName { get; private set; }

		public IDictionary<string, object> Parameters { get; private set; }

		public bool HasSideEffects { get; private set; }

		public bool IsComposable { get; private set; }

		public abstract Type EntityType { get; }
	}

	public sealed class EntityQuery<TEntity> : EntityQuery where TEntity : Entity
	{
		internal EntityQuery(DomainClient client, string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable)
			: base(client, queryName, parameters, hasSideEffects, isComposable)
		{
		}

		public override Type EntityType { get { return typeof(TEntity); } }
	}

	/// <summary>Runs queries against a domain service.</summary>
	public abstract class DomainClient
	{
		public abstract IEnumerable Query(EntityQuery query);
	}

	/// <summary>The web client of a domain service at a service address.</summary>
	public class WebDomainClient<TContract> : DomainClient where TContract : class
	{
		public WebDomainClient(Uri serviceUri)
		{
			ServiceUri = serviceUri;
		}

		public Uri ServiceUri { get; private set; }

		public override IEnumerable Query(EntityQuery query)
		{
			// Every query fails with this exception in this stub, unlike the RIA WebDomainClient,
			// which sends the query to the domain service.
			throw new DomainOperationException("The domain service at '" + ServiceUri + "' is not available to run " + query.QueryName + ".");
		}
	}

	public class DomainOperationException : Exception
	{
		public DomainOperationException(string message) : base(message)
		{
		}
	}

	public sealed class LoadOperation
	{
		internal LoadOperation(EntityQuery query, IEnumerable entities, Exception error)
		{
			EntityQuery = query;
			Entities = entities;
			Error = error;
		}

		public EntityQuery EntityQuery { get; private set; }

		public IEnumerable Entities { get; private set; }

		public Exception Error { get; private set; }

		public bool HasError { get { return Error != null; } }
	}

	public abstract class DomainContext
	{
		private EntityContainer _container;

		protected DomainContext(DomainClient domainClient)
		{
			DomainClient = domainClient;
		}

		public DomainClient DomainClient { get; private set; }

		public EntityContainer EntityContainer
		{
			get { return _container ?? (_container = CreateEntityContainer()); }
		}

		protected abstract EntityContainer CreateEntityContainer();

		protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
		{
			// Only checks that a public method of that name exists and ignores the parameters,
			// unlike the RIA DomainContext, which also validates the parameter values against the
			// method's validation attributes.
			if (GetType().GetMethod(methodName) == null)
				throw new MissingMethodException(GetType().Name, methodName);
		}

		protected EntityQuery<TEntity> CreateQuery<TEntity>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where TEntity : Entity
		{
			return new EntityQuery<TEntity>(DomainClient, queryName, parameters, hasSideEffects, isComposable);
		}

		/// <summary>Runs the query and loads its entities into their set; a failure is the operation's error.</summary>
		public LoadOperation Load(EntityQuery query)
		{
			// The query runs at once and a failure only lands in the returned operation, unlike
			// the RIA DomainContext, whose Load completes asynchronously and throws an error that
			// no callback marks as handled.
			try
			{
				IEnumerable entities = query.DomainClient.Query(query);
				EntitySet set = EntityContainer.GetEntitySet(query.EntityType);
				if (set != null)
					set.Load(entities);
				return new LoadOperation(query, entities, null);
			}
			catch (Exception ex)
			{
				return new LoadOperation(query, new object[0], ex);
			}
		}
	}

	public sealed class QueryResult<T>
	{
		public IEnumerable<T> RootResults { get; set; }

		public int TotalCount { get; set; }
	}

	public enum EntityOperationType { None, Insert, Update, Delete }

	public sealed class ChangeSetEntry
	{
		public int Id { get; set; }

		public object Entity { get; set; }

		public object OriginalEntity { get; set; }

		public EntityOperationType Operation { get; set; }
	}

	[DataContract(Namespace = "DomainServices")]
	public class DomainServiceFault
	{
		[DataMember]
		public int ErrorCode { get; set; }

		[DataMember]
		public string ErrorMessage { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public sealed class RoundtripOriginalAttribute : Attribute
	{
	}
}

namespace System.ServiceModel.DomainServices.Client.ApplicationServices
{
	/// <summary>The application's web context: the latest one made is Current.</summary>
	public abstract class WebContextBase
	{
		protected WebContextBase()
		{
			Current = this;
		}

		public static WebContextBase Current { get; private set; }
	}
}
