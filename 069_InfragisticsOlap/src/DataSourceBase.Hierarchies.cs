/*
 * Builds the metadata tree shown to users: measures grouped by measure group and display folder,
 * and dimensions broken down into hierarchies and levels, with every node passing through
 * CanAddMetadataItem before it is attached. Metadata arrives asynchronously; while _cubeChanged is
 * set, the measures-loaded handler starts the dimensions load and that handler starts the
 * measure-groups load. _isMetadaLoaded and _cubesLoaded are cleared on schema load and gate cube
 * selection and one-time seeding of the areas from their initial values. Changes to the rows,
 * columns, filters and measures collections enqueue work items, and pending filter member loads
 * are counted in _notLoadedFilters.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Data;
using Infragistics.Data.Base;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.Hierarchical;
using Infragistics.Olap.Data.Hierarchical.Base;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;

namespace Infragistics.Olap
{
	/// <summary>
	/// Base class for all OLAP datasources.
	/// </summary>
	public abstract partial class DataSourceBase : IOlapViewModel, INotifyPropertyChanged, ISortableOlapDatasource, ISupportInitialize
	{
		#region Private and protected members

		#region Methods

		#region Private

		/// <summary>
		/// Each tuple pairs a tree node with a staging list, and children collect in the staging
		/// lists first. They are copied into the node's Items only at the end, where groups come
		/// first, then measures, each sorted by caption, and empty groups are dropped.
		/// </summary>
		private void CreateMeasuresHierarchyEx(HierarchicalItem measuresRoot)
		{
			IEnumerable<IMeasure> measures = Cube.Measures;
			// When true, measures are placed under a node for their measure group; when false,
			// they go straight under the root.
			bool groupMetadata = true;
			IList<HierarchicalItem> items = new List<HierarchicalItem>();
			Tuple<HierarchicalItem, IList<HierarchicalItem>> root = new Tuple<HierarchicalItem, IList<HierarchicalItem>>(
				measuresRoot,
				items);
			IDictionary<string, Tuple<HierarchicalItem, IList<HierarchicalItem>>> folders =
				new Dictionary<string, Tuple<HierarchicalItem, IList<HierarchicalItem>>>();
			IDictionary<string, Tuple<HierarchicalItem, IList<HierarchicalItem>>> groups =
				new Dictionary<string, Tuple<HierarchicalItem, IList<HierarchicalItem>>>();
			if (this.MeasureGroup != null &&
				this.MeasureGroup != Data.Base.MeasureGroup.AllMeasureGroup &&
				this.MeasureGroups != null)
			{
				// A specific measure group is selected, so only its measures are listed, flat,
				// without group nodes; the filter compares GroupName with the group's UniqueName.
				groupMetadata = false;
				measures = measures.Where(m => m.GroupName == this.MeasureGroup.UniqueName);
			}
			else
			{
				// Group nodes are created for every cube measure group up front, keyed by Name,
				// and the All sentinel is skipped; a group that ends up with no children is
				// removed by the emptiness check at the end.
				foreach (IMeasureGroup mg in Cube.MeasureGroups)
				{
					if (mg != Data.Base.MeasureGroup.AllMeasureGroup &&
						!groups.ContainsKey(mg.Name))
					{
						HierarchicalItem grp = new HierarchicalItem
						{
							ItemType = ItemTypes.Group,
							Caption = mg.Caption
						};
						Tuple<HierarchicalItem, IList<HierarchicalItem>> groupData =
							new Tuple<HierarchicalItem, IList<HierarchicalItem>>(grp, new List<HierarchicalItem>());
						groups.Add(mg.Name, groupData);
						root.Item2.Add(grp);
					}
				}
			}
			{
				foreach (Data.Base.Measure measure in measures.OrderBy(m => m.Caption))
				{
					Tuple<HierarchicalItem, IList<HierarchicalItem>> hiData = null;
					// A measure with no group name goes directly under the root.
					if (groupMetadata && !string.IsNullOrEmpty(measure.GroupName))
					{
						// The group was not created up front: its caption comes from the
						// MeasureGroups entry with that name, else the raw group name.
						if (!groups.TryGetValue(measure.GroupName, out hiData))
						{
							string groupCaption = measure.GroupName;
							IMeasureGroup measureGroup =
								this.MeasureGroups.
								Where(mg => mg.Name == measure.GroupName).
								FirstOrDefault();
							if (measureGroup != null)
							{
								groupCaption = measureGroup.Caption;
							}
							HierarchicalItem hi1 = new HierarchicalItem
							{
								ItemType = ItemTypes.Group,
								Caption = groupCaption
							};
							hiData = new Tuple<HierarchicalItem, IList<HierarchicalItem>>(hi1, new List<HierarchicalItem>());
							groups.Add(measure.GroupName, hiData);
							root.Item2.Add(hi1);
						}
					}
					else
					{
						hiData = root;
					}
					if (!string.IsNullOrEmpty(measure.MeasureDisplayFolder))
					{
						// The folder key starts with the group name, so the same folder path in
						// two groups gives two separate nodes. For group "Sales" and folder "A\B",
						// the keys are "Sales\A\" and then "Sales\A\B\"; with a null group they
						// are "A\" and "A\B\".
						string folderUniqueName = measure.GroupName == null ? string.Empty : measure.GroupName + "\\";
						string[] folderChain = measure.MeasureDisplayFolder.Split('\\');
						for (int k = 0; k < folderChain.Length; k++)
						{
							string folderName = folderChain[k];
							folderUniqueName += folderName + "\\";
							Tuple<HierarchicalItem, IList<HierarchicalItem>> folderData;
							if (!folders.TryGetValue(folderUniqueName, out folderData))
							{
								// A folder segment whose text matches a measure group name takes
								// that group's caption.
								string folderCaption = folderName;
								IMeasureGroup measureGroup =
									this.MeasureGroups.
									Where(mg => mg.Name == folderName).
									FirstOrDefault();
								if (measureGroup != null)
								{
									folderCaption = measureGroup.Caption;
								}
								HierarchicalItem hi2 = new HierarchicalItem
								{
									ItemType = ItemTypes.Group,
									Caption = folderCaption
								};
								folderData = new Tuple<HierarchicalItem, IList<HierarchicalItem>>(hi2, new List<HierarchicalItem>());
								folders.Add(folderUniqueName, folderData);
								// A folder rejected here is still registered, so later measures on
								// the same path reuse it, but it is never attached to its parent,
								// so its contents stay out of the tree.
								if (this.CanAddMetadataItem(hi2))
								{
									hiData.Item2.Add(hi2 as HierarchicalItem);
								}
							}
							// Descends one level, so the next segment, or finally the measure, is
							// staged under this folder.
							hiData = folderData;
						}
					}
					HierarchicalItem measureHI = new HierarchicalItem
					{
						ItemType = ItemTypes.Measure,
						Caption = measure.Caption,
						DataObject = measure
					};
					// The measure is staged only if allowed, and its DataObject keeps the measure
					// for later use.
					if (this.CanAddMetadataItem(measureHI))
					{
						hiData.Item2.Add(measureHI);
					}
				}
				// The emptiness check reads child.Items, so a subfolder must be filled before its
				// parent is processed. Walking the folders from last created to first puts deeper
				// folders, which are created after their parents, ahead of them.
				foreach (Tuple<HierarchicalItem, IList<HierarchicalItem>> data in
					folders.Values.Reverse())
				{
					HierarchicalItem folder = data.Item1;
					// Union also drops any element that appears in both halves.
					IEnumerable<HierarchicalItem> children =
						data.Item2.Where(hi => hi.ItemType == ItemTypes.Group).OrderBy(hi => hi.Caption).Union(
						data.Item2.Where(hi => hi.ItemType != ItemTypes.Group).OrderBy(hi => hi.Caption));
					foreach (HierarchicalItem child in children)
					{
						// Measures always pass this check; groups and folders pass only if they
						// received children.
						if ((child.ItemType != ItemTypes.Group) ||
							(child.Items != null && child.Items.Count > 0))
						{
							if (this.CanAddMetadataItem(child))
							{
								folder.Items.Add(child);
							}
						}
					}
				}
				// Groups are filled after all folders, so folder nodes under a group already hold
				// their children when checked.
				foreach (Tuple<HierarchicalItem, IList<HierarchicalItem>> data in
					groups.Values)
				{
					HierarchicalItem group = data.Item1;
					IEnumerable<HierarchicalItem> children =
						data.Item2.Where(hi => hi.ItemType == ItemTypes.Group).OrderBy(hi => hi.Caption).Union(
						data.Item2.Where(hi => hi.ItemType != ItemTypes.Group).OrderBy(hi => hi.Caption));
					foreach (HierarchicalItem child in children)
					{
						if ((child.ItemType != ItemTypes.Group) ||
							(child.Items != null && child.Items.Count > 0))
						{
							if (this.CanAddMetadataItem(child))
							{
								group.Items.Add(child);
							}
						}
					}
				}
				// The root's own staging list is handled last, after every group and folder below
				// it has been filled.
				IEnumerable<HierarchicalItem> rootChildren =
					items.Where(hi => hi.ItemType == ItemTypes.Group).OrderBy(hi => hi.Caption).Union(
					items.Where(hi => hi.ItemType != ItemTypes.Group).OrderBy(hi => hi.Caption));
				foreach (HierarchicalItem child in rootChildren)
				{
					if ((child.ItemType != ItemTypes.Group) ||
						(child.Items != null && child.Items.Count > 0))
					{
						if (this.CanAddMetadataItem(child))
						{
							measuresRoot.Items.Add(child);
						}
					}
				}
			}
		}

		/// <summary>
		/// First link in the load chain: once measures arrive, dimensions are requested if the cube
		/// is changing and they are not yet loaded. Unsubscribing before subscribing keeps exactly
		/// one handler attached across repeated loads.
		/// </summary>
		private void DataProviderLoadMeasuresCompleted(object sender, AsyncCompletedEventArgs e)
		{
			this.OnMeasuresLoaded(e);
			if (this._cubeChanged)
			{
				if (!((Data.Base.Cube)this.Cube).DimensionsLoaded)
				{
					this.DataProvider.LoadDimensionsCompleted -=
						this.DataProviderLoadDimensionsCompleted;
					this.DataProvider.LoadDimensionsCompleted +=
						this.DataProviderLoadDimensionsCompleted;
					this.DataProvider.LoadDimensionsAsync(this.Cube);
				}
			}
		}

		/// <summary>
		/// A dimension is listed when no specific measure group is selected, or when the cube maps
		/// the selected group to that dimension. A listed dimension is added even if none of its
		/// hierarchies pass the filter.
		/// </summary>
		private void CreateDimensionsHierarchy(HierarchicalItem parentItem)
		{
			foreach (IDimension dim in this.Cube.Dimensions)
			{
				if (this.MeasureGroup == null ||
					this.MeasureGroup == Data.Base.MeasureGroup.AllMeasureGroup ||
					(this.Cube.MeasureGroupDimensions.Keys.Contains(this.MeasureGroup) &&
					this.Cube.MeasureGroupDimensions[this.MeasureGroup].Contains(dim)))
				{
					HierarchicalItem dimHI = new HierarchicalItem
					{
						Caption = dim.Caption,
						DataObject = dim,
						ItemType = ItemTypes.Dimension
					};
					if (this.CanAddMetadataItem(dimHI))
					{
						parentItem.Items.Add(dimHI);
						// Hierarchies that share a GroupName are nested under a group node, with
						// groups ordered by name. Ungrouped hierarchies follow directly under the
						// dimension in source order.
						var groupedHierarchies = dim.Hierarchies.
							Where(h => !string.IsNullOrEmpty(h.GroupName)).
							GroupBy(h => h.GroupName);
                        foreach (var groupedHierarchy in groupedHierarchies.OrderBy(g => g.Key))
                        {
                            HierarchicalItem groupHI = new HierarchicalItem
                            {
                                Caption = groupedHierarchy.Key,
                                ItemType = ItemTypes.Group
                            };
							if (this.CanAddMetadataItem(groupHI))
							{
								dimHI.Items.Add(groupHI);
                                foreach (IHierarchy hierarchy in groupedHierarchy)
                                    CreateHierarchyHierarchy(groupHI, hierarchy);
							}
						}
						IEnumerable<IHierarchy> hierarchiesNotInGroup = dim.Hierarchies.
							Where(h => string.IsNullOrEmpty(h.GroupName));
						foreach (IHierarchy hierarchy in hierarchiesNotInGroup)
						{
							CreateHierarchyHierarchy(dimHI, hierarchy);
						}
					}
				}
			}
		}

		private void CreateHierarchyHierarchy(HierarchicalItem parentItem, IHierarchy hierarchy)
		{
			HierarchicalItem hierarchyHI = new HierarchicalItem
			{
				Caption = hierarchy.Caption,
				DataObject = hierarchy
			};
			// HierarchyOrigin is combined as flags; both flags set means parent-child, and any
			// other value falls back to system-enabled.
			switch (hierarchy.HierarchyOrigin)
			{
				case HierarchyOrigin.UserDefined:
					hierarchyHI.ItemType = ItemTypes.UserDefinedHierarchy;
					break;
				case HierarchyOrigin.SystemEnabled:
					hierarchyHI.ItemType = ItemTypes.SystemEnabledHierarchy;
					break;
				case HierarchyOrigin.UserDefined | HierarchyOrigin.SystemEnabled:
					hierarchyHI.ItemType = ItemTypes.ParentChildHierarchy;
					break;
				default:
					hierarchyHI.ItemType = ItemTypes.SystemEnabledHierarchy;
					break;
			}
			{
				// A rejected hierarchy returns early, so none of its levels are built.
				if (!this.CanAddMetadataItem(hierarchyHI))
				{ return; }
				parentItem.Items.Add(hierarchyHI);
				// Levels are listed only when the hierarchy has more than one level besides
				// "(All)"; a single-level hierarchy shows as a leaf.
				if (hierarchy.Levels.Where(l => l.Name != "(All)").Count() > 1)
				{
					foreach (Level level in hierarchy.Levels)
					{
						ItemTypes levelType;
						// Depths 0 and 1 both map to Level1, and any depth of 5 or more maps to
						// Level5. For levels "(All)" at depth 0, Year at 1 and Month at 2, "(All)"
						// is skipped, Year gets Level1 and Month gets Level2.
						switch (level.Depth)
						{
							case 0:
							case 1:
								levelType = ItemTypes.Level1;
								break;
							case 2:
								levelType = ItemTypes.Level2;
								break;
							case 3:
								levelType = ItemTypes.Level3;
								break;
							case 4:
								levelType = ItemTypes.Level4;
								break;
							default:
								levelType = ItemTypes.Level5;
								break;
						}
						{
							if (level.Name != "(All)")
							{
								// The level node's DataObject is the owning hierarchy, not the
								// level.
								HierarchicalItem levelHI = new HierarchicalItem
								{
									Caption = level.Caption,
									DataObject = hierarchy,
									ItemType = levelType
								};
								if (this.CanAddMetadataItem(levelHI))
								{
									hierarchyHI.Items.Add(levelHI);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Second link in the chain: after dimensions, measure groups are requested under the same
		/// conditions, with the same single-subscription pattern.
		/// </summary>
		private void DataProviderLoadDimensionsCompleted(object sender, AsyncCompletedEventArgs e)
		{
			this.OnDimensionsLoaded(e);
			if (this._cubeChanged)
			{
				if (!((Data.Base.Cube)this.Cube).MeasureGroupsLoaded)
				{
					this.DataProvider.LoadMeasureGroupsCompleted -=
						this.DataProviderLoadMeasureGroupsCompleted;
					this.DataProvider.LoadMeasureGroupsCompleted +=
						this.DataProviderLoadMeasureGroupsCompleted;
					this.DataProvider.LoadMeasureGroupsAsync(this.Cube);
				}
			}
		}

		private void DataProviderLoadMembersCompleted(object sender, AsyncCompletedEventArgs e)
		{
			this.OnMembersLoaded(e);
		}

		/// <summary>
		/// Runs once per schema load, since only DataProviderLoadSchemaCompleted clears
		/// _isMetadaLoaded. Filters, columns and rows are filled before measures.
		/// </summary>
		private void LoadInitialAreaItems()
		{
			if (this._isMetadaLoaded)
			{ return; }
			this.UpdateHierarchiesCollection(this.Filters);
			this.UpdateHierarchiesCollection(this.Columns);
			this.UpdateHierarchiesCollection(this.Rows);
			this.UpdateMeasuresCollection(this.Measures);
			this._isMetadaLoaded = true;
		}

		/// <summary>
		/// InitialValue is a comma-separated list. Each entry is trimmed and matched by UniqueName,
		/// then by Name, and entries matching no measure are skipped. For " [Measures].[Qty],
		/// Price", the first matches by unique name and "Price" falls back to a name match.
		/// </summary>
		private void UpdateMeasuresCollection(AreaItemsCollection measuresCollection)
		{
			string measuresValue = measuresCollection.InitialValue;
			if (measuresValue != null)
			{
				string[] measures = measuresValue.Split(',');
				var oldSkipRefreshGrid = this.SkipRefreshGrid;
				// Suppresses grid refreshes while the measures are added one by one; the caller's
				// previous setting is restored after the loop.
				this.SkipRefreshGrid = true;
				foreach (string measureUniqueNameValue in measures)
				{
					IMeasure measure =
						this.Cube.Measures.Where(
							m => m.UniqueName == measureUniqueNameValue.Trim()).
						FirstOrDefault();
					if (measure == null)
					{
						measure = this.Cube.Measures.Where(
							m => m.Name == measureUniqueNameValue.Trim()).
						FirstOrDefault();
					}
					if (measure != null)
					{
						// Set only when at least one entry resolves to a measure.
						this.HasInitializationData = true;
						measuresCollection.Add(
							this.CreateMeasureViewModel(measure));
					}
				}
				this.SkipRefreshGrid = oldSkipRefreshGrid;
			}
		}

		private void ExecuteCommandDoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bw = (BackgroundWorker)sender;
			// The worker is passed along with the event args so BuildDataInternal works against
			// this same background operation.
			this.BuildDataInternal(bw, e);
		}

		#endregion Private

		#region Protected

		private void DataProviderLoadSchemaCompleted(object sender,
			LoadSchemaCompletedEventArgs e)
		{
			// A new schema invalidates the cube list and the initial area seeding, so both are
			// redone.
			this._cubesLoaded = false;
			this._isMetadaLoaded = false;
			this.OnSchemaLoaded(e);
		}

		private void DataProviderLoadCubesCompleted(object sender,
			LoadCubesCompletedEventArgs e)
		{
			// The cube list is rebuilt only on success. OnCubesLoaded below is raised whether or
			// not the load failed or was cancelled.
			if (e.Error == null && !e.Cancelled && e.Result != null)
			{
				this.CubesList.Clear();
				foreach (var cube in e.Result.Cubes)
				{
					this.CubesList.Add(cube);
				}
				this._cubesLoaded = true;
				this.Cubes = new OlapElementCollection<ICube>(this.CubesList);
                // The initial cube is selected by name only before the initial metadata has been
                // applied; otherwise the current cube is cleared.
                if (this._initialCubeValue != null &&
                    !this._isMetadaLoaded)
                    this.Cube = this.Cubes[this._initialCubeValue.Name];
                else this.Cube = null;
			}
			this.OnCubesLoaded(e);
		}

		protected bool IsContextParentInFront(ExecutionContext? executionContext)
		{
			// A null context counts as parent-in-front; Row reads the rows setting, and any other
			// context reads the columns setting.
			return (!executionContext.HasValue ||
				(executionContext.Value == ExecutionContext.Row ? this.ParentInFrontForRows : this.ParentInFrontForColumns));
		}

		protected virtual IList<IAreaItemViewModel> GetContextAreaItems(ExecutionContext executionContext)
		{
			// ToList returns a snapshot, so later changes to the area do not affect the returned
			// list.
			return (executionContext == ExecutionContext.Row) ?
				this.Rows.ToList() :
				this.Columns.ToList();
		}

		#endregion

		#region Callbacks

		private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnColumnsChanged(e);
			// Reset notifications and changes made during pivoting do not trigger a measure-list
			// update or an axis-changed work item.
			if (!this.IsPivoting && e.Action != NotifyCollectionChangedAction.Reset)
			{
				this.UpdateMeasureListViewModel(false);
				Work work = new Work(AxisChangedWorkId);
				work.UserData = "Columns";
				this.EnqueueWork(work);
			}
		}

		private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnRowsChanged(e);
			if (!this.IsPivoting && e.Action != NotifyCollectionChangedAction.Reset)
			{
				this.UpdateMeasureListViewModel(false);
				Work work = new Work(AxisChangedWorkId);
				work.UserData = "Rows";
				this.EnqueueWork(work);
			}
		}

		private void OnFiltersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnFiltersChanged(e);
			// Only Add and Remove are handled here; other actions just raise OnFiltersChanged.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					{
						if (e.NewItems != null)
						{
							// The worker waits on a background thread for the first added filter
							// to finish loading its members. The count goes up before the work is
							// queued and the worker starts, and it goes down on completion. Once
							// it reaches zero, the queued work is allowed to continue.
							IList<IAreaItemViewModel> al = e.NewItems.Cast<IAreaItemViewModel>().ToList();
							System.ComponentModel.BackgroundWorker w = new System.ComponentModel.BackgroundWorker();
							w.DoWork += new System.ComponentModel.DoWorkEventHandler(
								delegate(object s, System.ComponentModel.DoWorkEventArgs args)
								{
                                    var list = (IList<IAreaItemViewModel>)args.Argument;
                                    IFilterViewModel filterModel = (IFilterViewModel)list[0];
                                    if (filterModel.IsLoadingMembers)
                                    {
                                        ((FilterViewModelBase)filterModel).WaitToLoad();
                                    }
								});
							w.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(
								delegate(object s, System.ComponentModel.RunWorkerCompletedEventArgs args)
								{
									this._notLoadedFilters--;
									if (this._notLoadedFilters == 0)
									{
										this.QueryContinueCurrentWork();
									}
								});
							this._notLoadedFilters++;
							Work work = new Work(AxisChangedWorkId);
							work.UserData = "Filters";
							this.EnqueueWork(work);
							w.RunWorkerAsync(al);
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					// Moving an item between areas also raises Remove, and in that case no refresh
					// is queued.
					if (!this.IsSwitchingAreaItemLocation)
					{
						this.EnqueueWork(new Work(RefreshGridWorkId));
					}
					break;
			}
		}

		private void OnMeasuresChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Unlike rows and columns, every measures change is handled, Reset included, and the
			// measure list is updated with true.
			this.OnMeasuresChanged(e);
			this.UpdateMeasureListViewModel(true);
			Work work = new Work(AxisChangedWorkId);
			work.UserData = "Measures";
			this.EnqueueWork(work);
		}

		#endregion

		#endregion

		#endregion
	}
}
