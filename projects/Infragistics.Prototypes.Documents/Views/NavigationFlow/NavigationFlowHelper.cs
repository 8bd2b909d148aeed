/*
 * Turns views into navigation-flow screens and groups them for layout. LoadScreen fills a
 * ScreenViewModel already held in the dictionary with its scaled size and a Connector per distinct
 * navigation target. LoadScreenFile then adds the screen and its connectors to the flow's items.
 * GetLayoutGroups uses GetSequence to collect connected screens, lets JoinGroups merge overlapping
 * groups, and sorts the groups largest first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
	public static class NavigationFlowHelper
	{
		public static List<List<INavigationFlowItem>> GetLayoutGroups(Collection<INavigationFlowItem> items)
		{
			var groups = new List<List<INavigationFlowItem>>();

			// Adds a node and, only when it is new to the group, its connectors. The casts throw
			// if a node or edge is not an INavigationFlowItem.
			Action<List<INavigationFlowItem>, INode> action = (g, n) =>
				{
					if (!g.Contains((INavigationFlowItem)n))
					{
						g.Add((INavigationFlowItem)n);

						foreach (IEdge connector in n.Connectors)
						{
							if (!g.Contains((INavigationFlowItem)connector))
							{
								g.Add((INavigationFlowItem)connector);
							}
						}
					}
				};


			foreach (ScreenViewModel node in items.OfType<ScreenViewModel>())
			{
				var group1 = GetSequence(node);

				bool added = false;
				foreach (var group in groups)
				{
					// The sequence is merged into every existing group it touches, so it can land
					// in several; JoinGroups fuses those afterwards.
					if (group.OfType<INode>().Intersect(group1).Any())
					{
						added = true;
						group1.ForEach(n => action(group, n));
					}
				}

				if (!added)
				{
					var group = new List<INavigationFlowItem>();
					group1.ForEach(n => action(group, n));
					groups.Add(group);
				}
			}

			groups = JoinGroups(groups);

			return groups.OrderByDescending(g => g.Count).ToList();
		}

		internal static void LoadScreen(File file, View view, Dictionary<File, ScreenViewModel> tempDictionary, double viewRatio)
		{
			var doc = new DataDocument(view);
			var graph = new SceneGraph(doc);

			var transitions = graph.GetTransitions().Where(t => t.IsNavigation);

			// The indexer throws if the file has no entry, so every screen must be registered
			// before any is loaded.
			var screenVM = tempDictionary[file];

			screenVM.ViewId = view.Id;
			screenVM.Scene = view.DefaultScene.Id;
			// Size is scaled by viewRatio and the height gets 22 more: a 1000 by 800 view at 0.2
			// becomes 200 by 182.
			screenVM.Width = (int)(view.Content.Width * viewRatio);
			screenVM.Height = (int)(view.Content.Height * viewRatio) + 22;
			screenVM.Label = file.NameWithoutExtension;
			screenVM.RealScreenSize = new System.Windows.Size(view.Content.Width, view.Content.Height);

			foreach (SceneTransition trans in transitions)
			{
				var target = trans.Target as NavigateTarget;
				if (target != null)
				{
					var screen = target.Screen;
					// A connector needs a destination owned by a dictionary file, no existing
					// connector to it and a screen other than this one. So repeated transitions
					// give one arrow and self-links give none.
					if (tempDictionary.Any(p => p.Key.Content == screen) && screenVM.Connectors.All(c => c.TargetScreen.Screen.Content != screen) && screen != screenVM.Screen.Content)
					{
						var destScreen = tempDictionary.First(p => p.Key.Content == screen).Value;
						var connector = new Connector
						                	{
						                		SourceScreen = screenVM,
						                		TargetScreen = destScreen,
						                		ArrowSource = ArrowSource.Bottom,
						                		ArrowType = ArrowType.Straight
						                	};
						screenVM.Connectors.Add(connector);
					}
				}
			}
		}

		/// <summary>
		/// Puts a screen that <see cref="LoadScreen"/> has filled, and its connectors, into the flow's items.
		/// </summary>
		internal static void LoadScreenFile(File file, ScreenViewModel screenVM, Dictionary<File, ScreenViewModel> screens, NavigationFlowViewModel flow)
		{
			if (!flow.Items.Contains(screenVM))
				flow.Items.Add(screenVM);
			foreach (var connector in screenVM.Connectors.Where(c => !flow.Items.Contains(c)))
				flow.Items.Add(connector);
		}

		internal static List<INode> GetSequence(INode node, List<INode> notIncludedTargets = null)
		{
			var sequence = new List<INode>();
			GetSequence(node, ref sequence, notIncludedTargets);
			return sequence;
		}

		/// <summary>
		/// Depth-first pre-order. The Contains check stops at nodes already gathered, so cycles
		/// end. Targets in notIncludedTargets are not followed, though the start node is always
		/// added.
		/// </summary>
		internal static void GetSequence(INode node, ref List<INode> sequence, List<INode> notIncludedTargets = null)
		{
			if (!sequence.Contains(node))
			{
				sequence.Add(node);

				foreach (var item in node.Connectors)
				{
					if ((notIncludedTargets != null && !notIncludedTargets.Contains(item.Target)) || notIncludedTargets == null)
					{
						GetSequence(item.Target, ref sequence, notIncludedTargets);
					}
				}
			}
		}

		/// <summary>
		/// Keeps the output groups pairwise disjoint. Each input group absorbs every output group
		/// it overlaps; those are removed and the merged group is appended. For {a,b}, {c}, {b,c}
		/// the result is one group {b,c,a}. Input lists are changed in place.
		/// </summary>
		private static List<List<INavigationFlowItem>> JoinGroups(IEnumerable<List<INavigationFlowItem>> groups)
		{
			var joinedGroups = new List<List<INavigationFlowItem>>();

			foreach (var g in groups)
			{
				bool intersectFound = false;
				var intersectedgroups = new List<List<INavigationFlowItem>>();

				foreach (var joined in joinedGroups)
				{
					if (g.Intersect(joined).Any())
					{
						intersectFound = true;
						intersectedgroups.Add(joined);
					}
				}

				if (intersectFound)
				{
					intersectedgroups.ForEach(cw => cw.ForEach(item =>
					                                           	{
					                                           		if (!g.Contains(item))
					                                           		{
					                                           			g.Add(item);
					                                           		}

					                                           		// Runs once per item; removals after the first do
					                                           		// nothing.
					                                           		joinedGroups.Remove(cw);
					                                           	}));
				}

				joinedGroups.Add(g);
			}

			return joinedGroups;
		}
	}
}
