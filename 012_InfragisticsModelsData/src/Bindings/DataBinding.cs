/*
 * Ties a binding relation to its definition and keeps the evaluation dependencies produced by the
 * last update. Each update, whether toward source or target, first unregisters and releases the
 * previous dependency array and then stores the array the definition returns, so only the latest
 * set stays registered. Unbind and the evaluation callback go through the same removal path.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data.Bindings
{
	#region DataBinding Class

	public class DataBinding :
		Evaluation.IEvaluationSource,
		IDataUnbindable
	{
		private readonly DataBindingRelation _relation;
		private readonly DataBindingDefinition _definition;
		/// <summary>
		/// Null until the first update and again after removal; otherwise it holds the array the
		/// definition returned from its last UpdateSource or UpdateTarget call.
		/// </summary>
		private IEvaluationDependency[] _dependencies;

		internal DataBinding(
			DataBindingRelation relation,
			DataBindingDefinition definition )
		{
			_relation = relation;
			_definition = definition;
		}

		internal DataBindingRelation Relation
		{
			get { return _relation; }
		}
		internal DataBindingDefinition Definition
		{
			get { return _definition; }
		}

		internal DataBindingContext Context
		{
			get { return _relation.Context; }
		}

		internal IEvaluationDependency[] Dependencies
		{
			get { return _dependencies; }
		}


		public static bool HasBindingValue(
			DataObject obj, DataProperty property )
		{
			return obj.HasBindingValue( property );
		}

		public override string ToString()
		{
			return _definition.GetType().Name + ": " + _relation.ToString();
		}

		public virtual void Unbind()
		{
			this.RemoveDependencies();
		}

		void Evaluation.IEvaluationSource.Update()
		{
			this.UpdateTarget();
		}

		/// <summary>
		/// Grows the jagged array on demand. A null array starts with max(4, count) slots, and an
		/// index past the end doubles the length, or uses count if that is larger, copying the old
		/// entries. For example, length 4 with index 5 and count 3 gives 8 slots.
		/// </summary>
		internal static void SetItemBindings(
			int index,
			DataBinding[] bindings,
			int count,
			ref DataBinding[][] itemBindings
			)
		{
			if ( itemBindings == null )
			{
				itemBindings = new DataBinding[System.Math.Max( 4, count )][];
			}
			else if ( index >= itemBindings.Length )
			{
				DataBinding[][] newItemBindings =
					new DataBinding[System.Math.Max( itemBindings.Length * 2, count )][];

				itemBindings.CopyTo( newItemBindings, 0 );
				itemBindings = newItemBindings;
			}

			itemBindings[index] = bindings;
		}

		internal void UpdateSource()
		{
			this.RemoveDependencies();
			_dependencies = _definition.UpdateSource( this );
		}

		internal void UpdateTarget()
		{
			this.RemoveDependencies();
			_dependencies = _definition.UpdateTarget( this );
		}

		/// <summary>
		/// The base class has no update source and throws NotSupportedException unless a derived
		/// class overrides this.
		/// </summary>
		internal virtual IEvaluationSource GetUpdateSource()
		{
			throw new NotSupportedException();
		}

		internal virtual IEvaluationSource GetUpdateTarget()
		{
			return this;
		}

		internal virtual void UnregisterDependencies()
		{
			if (_dependencies != null)
			{
				for (int i = 0; i < _dependencies.Length; i++)
				{
					_dependencies[i].UnregisterDependencies(this, null);
				}
			}
		}

		/// <summary>
		/// Unregistering comes first because it walks the same array that the release then hands
		/// back and forgets.
		/// </summary>
		private void RemoveDependencies()
		{
			this.UnregisterDependencies();

			if ( _dependencies != null )
			{
				DataEvaluation.ReleaseDependencyArray( _dependencies );
				_dependencies = null;
			}
		}
	}

	#endregion // DataBinding Class
}
