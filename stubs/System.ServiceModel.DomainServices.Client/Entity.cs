// Stand-in for the RIA client's Entity, EntityCollection<T> and EntityRef<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace System.ServiceModel.DomainServices.Client
{
	public abstract class Entity : INotifyPropertyChanged
	{
		private readonly HashSet<string> _invokedActions = new HashSet<string>();
		private readonly HashSet<string> _changedMembers = new HashSet<string>();

		public event PropertyChangedEventHandler PropertyChanged;

		public EntitySet EntitySet { get; internal set; }

		/// <summary>True once a data member was changed after the entity was loaded.</summary>
		public bool HasChanges
		{
			get { return _changedMembers.Count > 0 || _invokedActions.Count > 0; }
		}

		public virtual object GetIdentity()
		{
			return null;
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Does nothing in this stub, unlike the RIA Entity, which records the entity's original
		/// state on the first change so that the change can be rejected.
		/// </summary>
		protected void RaiseDataMemberChanging(string propertyName)
		{
		}

		protected void RaiseDataMemberChanged(string propertyName)
		{
			_changedMembers.Add(propertyName);
			RaisePropertyChanged(propertyName);
		}

		/// <summary>Checks the value against the property's validation attributes; throws on a failure.</summary>
		protected void ValidateProperty(string propertyName, object value)
		{
			Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
		}

		protected void InvokeAction(string actionName)
		{
			if (!CanInvokeAction(actionName))
				throw new InvalidOperationException(actionName + " can't be invoked on this entity now.");
			_invokedActions.Add(actionName);
			OnActionStateChanged();
		}

		protected bool CanInvokeAction(string actionName)
		{
			return !_invokedActions.Contains(actionName);
		}

		protected bool IsActionInvoked(string actionName)
		{
			return _invokedActions.Contains(actionName);
		}

		protected void UpdateActionState(string actionName, string canInvokePropertyName, string isInvokedPropertyName)
		{
			RaisePropertyChanged(canInvokePropertyName);
			RaisePropertyChanged(isInvokedPropertyName);
		}

		protected virtual void OnActionStateChanged()
		{
		}
	}

	/// <summary>The entities of the parent's set that the filter picks, plus those added here.</summary>
	public sealed class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : Entity
	{
		private readonly Entity _parent;
		private readonly Func<TEntity, bool> _filter;
		private readonly Action<TEntity> _attach;
		private readonly Action<TEntity> _detach;
		private readonly List<TEntity> _added = new List<TEntity>();

		public EntityCollection(Entity parent, string memberName, Func<TEntity, bool> entityPredicate, Action<TEntity> attachAction, Action<TEntity> detachAction)
		{
			_parent = parent;
			_filter = entityPredicate;
			_attach = attachAction;
			_detach = detachAction;
		}

		private IEnumerable<TEntity> Current
		{
			get
			{
				var set = _parent.EntitySet as EntitySet<TEntity>;
				var found = new List<TEntity>();
				if (set != null)
					foreach (TEntity entity in set)
						if (_filter(entity))
							found.Add(entity);
				foreach (TEntity entity in _added)
					if (!found.Contains(entity))
						found.Add(entity);
				return found;
			}
		}

		public int Count
		{
			get { return new List<TEntity>(Current).Count; }
		}

		public void Add(TEntity entity)
		{
			if (_added.Contains(entity))
				return;
			_added.Add(entity);
			_attach(entity);
		}

		public void Remove(TEntity entity)
		{
			if (!_added.Remove(entity) && !new List<TEntity>(Current).Contains(entity))
				return;
			_detach(entity);
		}

		public IEnumerator<TEntity> GetEntityEnumerator()
		{
			return Current.GetEnumerator();
		}

		public IEnumerator<TEntity> GetEnumerator()
		{
			return Current.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>The single entity of the parent's set that the filter picks, or the one assigned.</summary>
	public sealed class EntityRef<TEntity> where TEntity : Entity
	{
		private readonly Entity _parent;
		private readonly Func<TEntity, bool> _filter;
		private TEntity _entity;
		private bool _assigned;

		public EntityRef(Entity parent, string memberName, Func<TEntity, bool> entityPredicate)
		{
			_parent = parent;
			_filter = entityPredicate;
		}

		public TEntity Entity
		{
			get
			{
				if (_assigned)
					return _entity;
				var set = _parent.EntitySet as EntitySet<TEntity>;
				if (set != null)
					foreach (TEntity entity in set)
						if (_filter(entity))
							return entity;
				return null;
			}
			set
			{
				_entity = value;
				_assigned = true;
			}
		}
	}
}
