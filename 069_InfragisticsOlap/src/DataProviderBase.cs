using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;

namespace Infragistics.Olap
{
	/// <summary>
	/// Base class for your data providers. Inherit from this class to create an OLAP data service.
	/// </summary>
	public abstract class DataProviderBase : IDataProvider
	{
		/// <summary>
		/// Backing delegates for the public events; the add/remove accessors swap them with
		/// compare-exchange, and the On... methods invoke them.
		/// </summary>
		private EventHandler<LoadSchemaCompletedEventArgs> LoadSchemaCompleted4;
		private EventHandler<LoadCubesCompletedEventArgs> LoadCubesCompleted4;
		private EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupDimensionsCompleted4;
		private EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupsCompleted4;
		private EventHandler<AsyncCompletedEventArgs> LoadMeasuresCompleted4;
		private EventHandler<AsyncCompletedEventArgs> LoadDimensionsCompleted4;
		private EventHandler<AsyncCompletedEventArgs> LoadMembersCompleted4;

		/// <summary>
		/// Gets the connection settings associated with the data provider.
		/// </summary>
		/// <returns>An <see cref="IConnectionSettings"/> instance.</returns>
		public abstract IConnectionSettings ConnectionSettings
		{
			get;
		}

		#region Async Load Methods

		/// <summary>
		/// Load the schema information (cubes) asynchronously.
		/// </summary>
		public abstract void LoadSchemaAsync();
		/// <summary>
		/// Load the cube catalog information asynchronously.
		/// </summary>
		/// <param name="catalogName">The name of the catalog whose cubes should be loaded.</param>
		public abstract void LoadCubesAsync(string catalogName);
		/// <summary>
		/// Load the measure group dimensions asynchronously.
		/// </summary>
		public abstract void LoadMeasureGroupDimensionsAsync(ICube cube);
		/// <summary>
		/// Asynchronously load dimensions
		/// </summary>
		public abstract void LoadDimensionsAsync(ICube cube);
		/// <summary>
		/// Asynchronously load measure groups.
		/// </summary>
		/// <param name="cube">The cube whose Measure Groups will be loaded.</param>
		public abstract void LoadMeasureGroupsAsync(ICube cube);
		/// <summary>
		/// Asynchronously load measures
		/// </summary>
		/// <param name="cube">The cube whose measures will be loaded.</param>
		public abstract void LoadMeasuresAsync(ICube cube);

		/// <summary>
		/// Asynchronously load a members children
		/// </summary>
		public abstract void LoadMembersAsync(ICube cube, IMember member);

		/// <summary>
		/// Asynchronously load members for filter members
		/// </summary>
		/// <param name="cube"></param>
		/// <param name="filterMember"></param>
		public abstract void LoadMembersAsync(ICube cube, IFilterMember filterMember);

		/// <summary>
		/// Asynchronously load members of a specified level
		/// </summary>
		public abstract void LoadMembersAsync(ICube cube, ILevel level);
		/// <summary>
		/// Asynchronously load members of a specified hierarchy
		/// </summary>
		/// <param name="cube">The cube that contains the hierarchy</param>
		/// <param name="hierarchy">The hierarchy whose members will be loaded</param>
		public abstract void LoadMembersAsync(ICube cube, IHierarchy hierarchy);

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadSchemaAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<LoadSchemaCompletedEventArgs> LoadSchemaCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<LoadSchemaCompletedEventArgs> handler = this.LoadSchemaCompleted4;
				// Delegates are immutable, so Combine builds a new list; the compare-exchange
				// publishes it only if no other thread replaced the field since it was read.
				EventHandler<LoadSchemaCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					// CompareExchange returns the value it found; if that differs from the
					// comparand, another subscriber won the race and the loop retries with the
					// newer list.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<LoadSchemaCompletedEventArgs>>
						(ref this.LoadSchemaCompleted4, (EventHandler<LoadSchemaCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<LoadSchemaCompletedEventArgs> handler = this.LoadSchemaCompleted4;
				// Same lock-free retry as add; Delegate.Remove of a handler that is not subscribed
				// returns the list unchanged, so the loop simply ends.
				EventHandler<LoadSchemaCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					// A lost race makes the returned value differ from the comparand, and the
					// removal is recomputed from the list that won.
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<LoadSchemaCompletedEventArgs>>
						(ref this.LoadSchemaCompleted4, (EventHandler<LoadSchemaCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadCubesAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<LoadCubesCompletedEventArgs> LoadCubesCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<LoadCubesCompletedEventArgs> handler = this.LoadCubesCompleted4;
				// Lock-free subscribe: repeat until the field still held the list that was
				// combined against.
				EventHandler<LoadCubesCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<LoadCubesCompletedEventArgs>>
						(ref this.LoadCubesCompleted4, (EventHandler<LoadCubesCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<LoadCubesCompletedEventArgs> handler = this.LoadCubesCompleted4;
				// Lock-free unsubscribe with the same retry rule as the add accessor.
				EventHandler<LoadCubesCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<LoadCubesCompletedEventArgs>>
						(ref this.LoadCubesCompleted4, (EventHandler<LoadCubesCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadMeasureGroupDimensionsAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupDimensionsCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMeasureGroupDimensionsCompleted4;
				// Lock-free subscribe: repeat until the field still held the list that was
				// combined against.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMeasureGroupDimensionsCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMeasureGroupDimensionsCompleted4;
				// Lock-free unsubscribe with the same retry rule as the add accessor.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMeasureGroupDimensionsCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadMeasureGroupsAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupsCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMeasureGroupsCompleted4;
				// Lock-free subscribe: repeat until the field still held the list that was
				// combined against.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMeasureGroupsCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMeasureGroupsCompleted4;
				// Lock-free unsubscribe with the same retry rule as the add accessor.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMeasureGroupsCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadMeasuresAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<AsyncCompletedEventArgs> LoadMeasuresCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMeasuresCompleted4;
				// Lock-free subscribe: repeat until the field still held the list that was
				// combined against.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMeasuresCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMeasuresCompleted4;
				// Lock-free unsubscribe with the same retry rule as the add accessor.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMeasuresCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadDimensionsAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<AsyncCompletedEventArgs> LoadDimensionsCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadDimensionsCompleted4;
				// Lock-free subscribe: repeat until the field still held the list that was
				// combined against.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadDimensionsCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadDimensionsCompleted4;
				// Lock-free unsubscribe with the same retry rule as the add accessor.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadDimensionsCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		/// <summary>
		/// Event that indicates the <see cref="DataProviderBase.LoadMembersAsync"/> operation has finished.
		/// </summary>
		public event EventHandler<AsyncCompletedEventArgs> LoadMembersCompleted
		{
			add
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMembersCompleted4;
				// Lock-free subscribe: repeat until the field still held the list that was
				// combined against.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMembersCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Combine(comparand, value), comparand);
				} while (handler != comparand);
			}
			remove
			{
				// local variable necessary so that it is thread-safe
				EventHandler<AsyncCompletedEventArgs> handler = this.LoadMembersCompleted4;
				// Lock-free unsubscribe with the same retry rule as the add accessor.
				EventHandler<AsyncCompletedEventArgs> comparand;
				do
				{
					comparand = handler;
					handler = System.Threading.Interlocked.CompareExchange<EventHandler<AsyncCompletedEventArgs>>
						(ref this.LoadMembersCompleted4, (EventHandler<AsyncCompletedEventArgs>)Delegate.Remove(comparand, value), comparand);
				} while (handler != comparand);
			}
		}

		#endregion // Async Load Methods

		#region Protected Methods

		/// <summary>
		/// Adds a cube to the specified schema.
		/// </summary>
		/// <param name="schema">The schema to which the cube will be added.</param>
		/// <param name="cube">The cube to add.</param>
		protected static void AddCube(OlapSchema schema, ICube cube)
		{
			// Static helpers let derived providers fill the schema and cube collections; each one
			// rejects null arguments before touching a collection.
			if (schema == null)
				throw new ArgumentNullException("schema");
			if (cube == null)
				throw new ArgumentNullException("cube");
			schema.CubesCollection.Add(cube);
		}

		/// <summary>
		/// Clears the collection of cubes from the specified schema.
		/// </summary>
		/// <param name="schema">The schema whose cubes will be cleared.</param>
		protected static void ClearCubes(OlapSchema schema)
		{
			if (schema == null)
				throw new ArgumentNullException("schema");
			schema.CubesCollection.Clear();
		}


		/// <summary>
		/// Adds a dimension to the specified cube.
		/// </summary>
		/// <param name="cube">The cube to which the dimension will be added.</param>
		/// <param name="dimension">The dimension to add.</param>
		protected static void AddDimension(Cube cube, IDimension dimension)
		{
			if (cube == null)
				throw new ArgumentNullException("cube");
			if (dimension == null)
				throw new ArgumentNullException("dimension");
			cube.DimensionsCollection.Add(dimension);
		}

		/// <summary>
		/// Adds a relationship between a measure group and a dimension.
		/// </summary>
		/// <param name="cube">The cube</param>
		/// <param name="measureGroupUniqueName">The unique name of the measure group</param>
		/// <param name="dimensionUniqueName">The unique name of the dimension</param>
		protected static void AddMeasureGroupDimensions( Cube cube, string measureGroupUniqueName, string dimensionUniqueName )
		{
			// Only the cube is checked; a null or unmatched unique name simply finds nothing, and
			// then the method adds no link.
			if ( cube == null )
				throw new ArgumentNullException( "cube" );

			IMeasureGroup measureGroup = null;

			// The first measure group whose unique name matches is used, so measure groups must be
			// added before their dimension links.
			foreach ( IMeasureGroup mg in cube.MeasureGroups )
			{
				if ( mg.UniqueName == measureGroupUniqueName )
				{
					measureGroup = mg;
					break;
				}
			}

			IDimension dimension = null;

			// Dimensions must likewise be loaded already; with no match the relationship is
			// silently skipped.
			foreach ( IDimension d in cube.Dimensions )
			{
				if ( d.UniqueName == dimensionUniqueName )
				{
					dimension = d;
					break;
				}
			}

			// Both ends must resolve; a missing one leaves MeasureGroupDimensions unchanged
			// instead of throwing.
			if ( measureGroup != null && dimension != null )
			{
				List<IDimension> dimensions;

				if ( cube.MeasureGroupDimensions.ContainsKey( measureGroup ) )
				{
					dimensions = cube.MeasureGroupDimensions[measureGroup];

					// Keeps each dimension listed at most once per measure group when the same
					// pair is reported again.
					if ( !dimensions.Contains( dimension ) )
						dimensions.Add( dimension );
				}
				else
					cube.MeasureGroupDimensions.Add( measureGroup, new List<IDimension>() { dimension } );
			}
		}

		/// <summary>
		/// Adds a measure group to the specified cube.
		/// </summary>
		/// <param name="cube">The cube to which the measure group will be added.</param>
		/// <param name="measureGroup">The measure group to add.</param>
		/// <remarks>Measure groups are a collection of logically related measures.</remarks>
		protected static void AddMeasureGroup(Cube cube, IMeasureGroup measureGroup)
		{
			if (cube == null)
				throw new ArgumentNullException("cube");
			if (measureGroup == null)
				throw new ArgumentNullException("measureGroup");

			cube.MeasureGroupsCollection.Add(measureGroup);
		}

		/// <summary>
		/// Adds a child member to the specified parent member.
		/// </summary>
		/// <param name="parentMember">The parent member to which the member will be added.</param>
		/// <param name="member">The member to add.</param>
		protected static void AddMember( Member parentMember, IMember member)
		{
			if (parentMember == null)
				throw new ArgumentNullException("parentMember");
			if (member == null)
				throw new ArgumentNullException("member");

			// Goes through Member.AddMember rather than the collection, so whatever bookkeeping
			// that method does is kept.
			parentMember.AddMember(member);
		}

		/// <summary>
		/// Removes a child member from the specified parent member.
		/// </summary>
		/// <param name="parentMember">The parent member to which the member will be removed.</param>
		/// <param name="member">The member to remove.</param>
		protected static void RemoveMember( Member parentMember, IMember member )
		{
			if ( parentMember == null )
				throw new ArgumentNullException( "parentMember" );
			if ( member == null )
				throw new ArgumentNullException( "member" );

			parentMember.RemoveMember( member );
		}

		/// <summary>
		/// Removes a child member from the specified parent member.
		/// </summary>
		/// <param name="parentLevel">The parent level to which the member will be removed.</param>
		/// <param name="member">The member to remove.</param>
		/// <remarks>
		/// <para class="body">
		/// Member object are what produce the unique cells in a cube.  The hierarchy and level to which a member 
		/// belongs describes its relative position in the cube, while the measure and dimensions are used to generate the unique value for a given intersection.
		/// </para>
		/// </remarks>
		protected static void RemoveMember( Level parentLevel, IMember member )
		{
			if ( parentLevel == null )
				throw new ArgumentNullException( "parentLevel" );
			if ( member == null )
				throw new ArgumentNullException( "member" );

			// Unlike the Member overload, this removes straight from the level's collection.
			parentLevel.MembersCollection.Remove( member );
		}

		protected internal static void RemoveFilterMember( FilterViewModelBase filterViewModel, IFilterMember filterMember )
		{
			if ( filterViewModel == null )
				throw new ArgumentNullException( "filterViewModel" );
			if ( filterMember == null )
				throw new ArgumentNullException( "filterMember" );

			filterViewModel.FilterMembersCollection.Remove( filterMember );
		}

		protected internal static void AddFilterMember( FilterViewModelBase filterViewModel, IFilterMember filterMember )
		{
			if ( filterViewModel == null )
				throw new ArgumentNullException( "filterViewModel" );
			if ( filterMember == null )
				throw new ArgumentNullException( "filterMember" );

			filterViewModel.FilterMembersCollection.Add( filterMember );
		}

		/// <summary>
		/// Adds a measure to the cube
		/// </summary>
		/// <param name="cube">The cube to which the measure will be added.</param>
		/// <param name="measure">The measure to add.</param>
		protected static void AddMeasure(Cube cube, IMeasure measure)
		{
			if (cube == null)
				throw new ArgumentNullException("cube");
			if (measure == null)
				throw new ArgumentNullException("measure");
			cube.MeasuresCollection.Add(measure);
		}

		/// <summary>
		/// Adds a hierarchy to the specified dimension.
		/// </summary>
		/// <param name="dimension">The <see cref="Dimension"/> to which the hierarchy will be added.</param>
		/// <param name="hierarchy">The hierarchy to add.</param>
		protected static void AddHierarchy(Dimension dimension, IHierarchy hierarchy)
		{
			if (dimension == null)
				throw new ArgumentNullException("dimension");

			if (hierarchy == null)
				throw new ArgumentNullException("hierarchy");

			// check that the hierarchy belongs to this dimension.
			if (dimension != hierarchy.ParentDimension)
				throw new Exception();

			dimension.HierarchiesCollection.Add(hierarchy);
		}

		/// <summary>
		/// Removes a hierarchy from the specified dimension.
		/// </summary>
		/// <param name="dimension">The <see cref="Dimension"/> from which the hierarchy will be removed.</param>
		/// <param name="hierarchy">The hierarchy to remove.</param>
		protected static void RemoveHierarchy(Dimension dimension, IHierarchy hierarchy)
		{
			if (dimension == null)
				throw new ArgumentNullException("dimension");

			if (hierarchy == null)
				throw new ArgumentNullException("hierarchy");

			// check that the hierarchy belongs to this dimension.
			if (dimension != hierarchy.ParentDimension)
				throw new Exception();

			dimension.HierarchiesCollection.Remove(hierarchy);
		}

		/// <summary>
		/// Adds a level to the specified hierarchy.
		/// </summary>
		/// <param name="hierarchy">The <see cref="Hierarchy"/> to which the level will be added.</param>
		/// <param name="level">The level to add.</param>
		/// <remarks>
		/// <para class="body">
		/// Levels within hierarchies defined in this way will presume to have parent child 
		/// relationships based on the order.
		/// </para>
		/// </remarks>
		protected static void AddLevel(Hierarchy hierarchy, ILevel level)
		{
			if (hierarchy == null)
				throw new ArgumentNullException("hierarchy");

			if (level == null)
				throw new ArgumentNullException("level");

			// check that the level belongs to this hierarchy
			if (level.ParentHierarchy != hierarchy)
				throw new Exception();

			hierarchy.LevelsCollection.Add(level);
		}

		/// <summary>
		/// Removes a level from the specified hierarchy.
		/// </summary>
		/// <param name="hierarchy">The <see cref="Hierarchy"/> from which the level will be removed.</param>
		/// <param name="level">The level to remove.</param>
		/// <remarks>
		/// <para class="body">
		/// Levels within hierarchies defined in this way will presume to have parent child 
		/// relationships based on the order.
		/// </para>
		/// </remarks>
		protected static void RemoveLevel(Hierarchy hierarchy, ILevel level)
		{
			if (hierarchy == null)
				throw new ArgumentNullException("hierarchy");

			if (level == null)
				throw new ArgumentNullException("level");

			// check that the level belongs to this hierarchy
			if (level.ParentHierarchy != hierarchy)
				throw new Exception();

			hierarchy.LevelsCollection.Remove(level);
		}

		/// <summary>
		/// Adds a member to the specified level.
		/// </summary>
		/// <param name="level">The <see cref="Level"/> to which the level will be added.</param>
		/// <param name="member">The member to add.</param>
		/// <remarks>
		/// <para class="body">
		/// Member object are what produce the unique cells in a cube.  The hierarchy and level to which a member 
		/// belongs describes its relative position in the cube, while the <see cref="IMeasure">measure</see> and 
		/// <see cref="IDimension">dimensions</see> are used to generate the unique value for a given intersection.
		/// </para>
		/// </remarks>
		protected static void AddMember(Level level, IMember member)
		{
			if (level == null)
				throw new ArgumentNullException("level");

			if (member == null)
				throw new ArgumentNullException("member");

			level.AddMember(member);
		}

		/// <summary>
		/// Clears the member children from the specified level.
		/// </summary>
		/// <param name="level">The parent level whose child members will be cleared.</param>
		/// <remarks>
		/// <para class="body">
		/// Member object are what produce the unique cells in a cube.  The hierarchy and level to which a member 
		/// belongs describes its relative position in the cube, while the measure and dimensions are used to generate 
		/// the unique value for a given intersection.
		/// </para>
		/// </remarks>
		protected static void ClearMemberChildren(Level level)
		{
			if (level == null)
				throw new ArgumentNullException("level");

			level.MembersCollection.Clear();
		}

		/// <summary>
		/// Clears the member children from the specified member.
		/// </summary>
		/// <param name="parentMember">The parent memeber whose child members will be cleared.</param>
		protected static void ClearMemberChildren(Member parentMember)
		{
			if (parentMember == null)
				throw new ArgumentNullException("parentMember");

			// Walks backwards so that removing item i leaves the indices still to be visited
			// unchanged; a forward loop would skip every other child.
			for (int i = parentMember.MembersCollection.Count - 1; i >= 0; i--)
			{
				IMember member = parentMember.MembersCollection[i];
				// Removes through RemoveMember rather than Clear, so each child goes through the
				// same path as a single removal.
				parentMember.RemoveMember(member);
			}
		}

		/// <summary>
		/// Raises the <see cref="LoadSchemaCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		protected void OnLoadSchemaCompleted(LoadSchemaCompletedEventArgs args)
		{
			// Reads the field twice, so a handler removed by another thread between the check and
			// the call could leave a null delegate.
			if (this.LoadSchemaCompleted4 != null)
				this.LoadSchemaCompleted4(this, args);
		}

		/// <summary>
		/// Raises the <see cref="LoadCubesCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		protected void OnLoadCubesCompleted(LoadCubesCompletedEventArgs args)
		{
			if (this.LoadCubesCompleted4 != null)
				this.LoadCubesCompleted4(this, args);
		}

		/// <summary>
		/// Raises the <see cref="LoadMeasureGroupDimensionsCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		protected void OnLoadMeasureGroupDimensionsCompleted(AsyncCompletedEventArgs args)
		{
			// UserState must be the Cube the load ran for; any other type throws
			// InvalidCastException and null throws NullReferenceException.
			Cube cube = (Cube)args.UserState;
			// The loaded flag is set before subscribers run, so handlers already see the cube as
			// loaded.
			cube.MeasureGroupDimensionsLoaded = true;

			if (this.LoadMeasureGroupDimensionsCompleted4 != null)
				this.LoadMeasureGroupDimensionsCompleted4(this, args);
		}

		/// <summary>
		/// Raises the <see cref="LoadMeasureGroupsCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		protected void OnLoadMeasureGroupsCompleted(AsyncCompletedEventArgs args)
		{
			// Same contract: UserState must carry the Cube, which is flagged loaded before the
			// event fires.
			Cube cube = (Cube)args.UserState;
			cube.MeasureGroupsLoaded = true;

			if (this.LoadMeasureGroupsCompleted4 != null)
				this.LoadMeasureGroupsCompleted4(this, args);
		}

		/// <summary>
		/// Raises the <see cref="LoadMeasuresCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		protected void OnLoadMeasuresCompleted(AsyncCompletedEventArgs args)
		{
			// Same contract: UserState must carry the Cube, which is flagged loaded before the
			// event fires.
			Cube cube = (Cube)args.UserState;
			cube.MeasuresLoaded = true;

			if(this.LoadMeasuresCompleted4 != null)
				this.LoadMeasuresCompleted4(this, args);
		}

		/// <summary>
		/// Raises the <see cref="LoadDimensionsCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		protected void OnLoadDimensionsCompleted(AsyncCompletedEventArgs args)
		{
			// Same contract: UserState must carry the Cube, which is flagged loaded before the
			// event fires.
			Cube cube = (Cube)args.UserState;
			cube.DimensionsLoaded = true;

			if (this.LoadDimensionsCompleted4 != null)
				this.LoadDimensionsCompleted4(this, args);
		}

		/// <summary>
		/// Raises the <see cref="LoadMembersCompleted"/> event.
		/// </summary>
		/// <param name="args">The event args for the event.</param>
		/// <remarks>
		/// <para class="body">
		/// Member object are what produce the unique cells in a cube.  The hierarchy and level to which a member 
		/// belongs describes its relative position in the cube, while the measure and dimensions are used to generate 
		/// the unique value for a given intersection.
		/// </para>
		/// </remarks>
		protected void OnLoadMembersCompleted(AsyncCompletedEventArgs args)
		{
			// Members carry no cube flag, so this only forwards the event.
			if (this.LoadMembersCompleted4 != null)
				this.LoadMembersCompleted4(this, args);
		}

		#endregion // Protected Methods

		#region LoadMembers
		/// <summary>
		/// Asynchronously loads the members for the given tree operator and filter criteria.		
		/// </summary>
		/// <param name="cube">The cube to load the members from.</param>
		/// <param name="filterViewModel">The filter used to decide what members should be returned.</param>
		/// <param name="memberUniqueName">A member unique name that can be used as a starting or reference point, depending on the tree operator.</param>
		/// <param name="treeOpValue">A filter value that should be used with the tree operator, depending on the operator.</param>
		/// <param name="action">The action to execute with the result of the query.</param>
		/// <remarks>This method should be overridden by the data provider that wants to load members asynchronously using a tree operator and filter criteria.</remarks>
		public virtual void LoadMembers( ICube cube, IFilterViewModel filterViewModel, string memberUniqueName, int treeOpValue, Action<IFilterViewModel, PrefilteredMemberInfo> action )
		{
		}
		#endregion // LoadMembers
	}
}
