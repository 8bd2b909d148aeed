/*
 * Lazily walks a node graph depth-first along non-secondary connectors, yielding each connector,
 * then its target, then that target's descendants.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
	public static class NodeExtensions{
		public static IEnumerable<IRenderedElement> GetChildren(this INode node){
			return NodeExtensions.GetChildren(node, new HashSet<INode>());
		}

		private static IEnumerable<IRenderedElement> GetChildren(INode node, HashSet<INode> seen) {
			// A node already in the set yields nothing, so cycles end; a connector to a seen
			// target still yields that connector and target.
			if (!seen.Add(node)){ yield break; }
			foreach (var connector in node.Connectors) {
				if (connector.IsSecondary){ continue; }
				yield return connector;
				yield return connector.Target;
				foreach (var element in GetChildren(connector.Target, seen)) {
					yield return element;
				}
			}
		}
	}
}
