using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.UX;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 18 to 19.
    /// </summary>
    public class Page18To19 : IDataXmlDomMigrator
    {
        /// <summary>
        /// The logger is shared by all instances and used for debug messages about lingering
        /// removes and missing parent scenes.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(Page18To19));

        /// <summary>
        /// Gets the name of the type for which this migrator can migrate xml.
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        /// <summary>
        /// Gets the supported version of the data xml.
        /// </summary>
        /// <value>The source version.</value>
        public string SourceVersion
        {
            get { return "18"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "19"; }
        }

        /// <summary>
        /// Performs the migration of data xml.
        /// </summary>
        /// <param name="source">The xml document with data provided.</param>
        /// <param name="provider">Additional data about the containing document; may be <c>null</c>.</param>
        /// <returns>
        /// Returns the migrated xml document. The method may return the same document that it was provided if no changes were performed as part of the migration.
        /// </returns>
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            // The Context only caches names, so a fresh one per call holds no state between
            // documents.
            var context = new Context();

            // this migration will create a state hierarchy and remove any lingering Remove Property Operations
            this.MigrateRemoveOperationToTargetCommandId(context, source);

            return source;
        }

        /// <summary>
        /// BasedOn takes precedence over ParentScene. A scene with neither becomes a root in the
        /// graph.
        /// </summary>
        private static string GetBasedOn(XElement sceneElement)
        {
            XAttribute attr;
            if ((attr = sceneElement.Attribute("BasedOn")) != null)
            {
                return attr.Value;
            }
            else if ((attr = sceneElement.Attribute("ParentScene")) != null)
            {
                return attr.Value;
            }
            else
            {
                return null;
            }
        }

        private void MigrateRemoveOperationToTargetCommandId(Context context, XDocument source)
        {
            // Creates the state hierarchy graph which we use to look for related Add operations that we can migrate the remove operations to
            var graph = Graph.Create(context, source);

            foreach (var node in graph.Nodes)
            {
                var removeElements = new List<XElement>();
                // Removals are collected and applied after the loop, because Descendants is
                // evaluated lazily and removing nodes during the walk would disturb it.
                foreach (var removeOperation in node.Element.Descendants(context.RemoveOperation))
                {
                    var removeOperationItem = removeOperation.Element(context.RemoveOperationItem);
                    if (removeOperationItem == null)
                    {
                        continue;
                    }

                    // Only the first child of Remove.Item is checked. Removes of other kinds are
                    // skipped and left as they are.
                    var command = removeOperationItem.Elements().FirstOrDefault();
                    if (command == null || Array.IndexOf(context.Commands, command.Name) == -1)
                    {
                        continue;
                    }

                    var propertyAttr = removeOperation.Attribute("Property");
                    var property = propertyAttr != null ? GetEventName(propertyAttr.Value) : null;

                    var targetAttr = removeOperation.Attribute("Target");
                    
                    // get the nearest command added for the same target and event in the ancestor states
                    var addOperation = targetAttr != null && property != null ? GetAddCommand(context, node.Parent, targetAttr.Value, property).FirstOrDefault() : null;
                    if (addOperation != null)
                    {
                        string id;
                        var idAttr = addOperation.Attribute("Id");
                        // An existing Id on the command is reused. Otherwise a new Guid is
                        // written, so every Remove pointing at the command shares one Id.
                        if (idAttr != null)
                            { id = idAttr.Value; }
                        else {
                            id = Guid.NewGuid().ToString();
                            addOperation.SetAttributeValue("Id", id);
                        }
                        // The Remove keeps its element but drops its item and Property. Its Target
                        // then refers to the command's Id.
                        removeElements.Add(removeOperationItem);
                        
                        //  remove the property attribute if it exists from the remove operation
                        if (propertyAttr != null)
                            {propertyAttr.Remove();}

                        removeOperation.SetAttributeValue("Target", id);
                    }
                    else
                    {
                        _Log.Debug("Found lingering remove, removing the operation.");
                        // A Remove with no matching ancestor Add is deleted completely.
                        removeElements.Add(removeOperation); // Backout the lingering Remove operation
                    }
                }

                removeElements.ForEach(e => e.Remove());
            }
        }

        private string GetEventName(string name)
        {
            var lastDot = name.LastIndexOf('.');
            // "Button.Click" gives "Click". A name without a dot, or ending in a dot, is returned
            // unchanged.
            return lastDot != -1 && lastDot != name.Length -1 ? name.Substring(lastDot + 1) : name;

        }


        private IEnumerable<XElement> GetAddCommand(Context context, StateNode state, string target, string eventName)
        {
            // The walk climbs parents until it reaches a root. The graph assigns each node at most
            // one parent.
            while (state != null)
            {
                foreach (var command in this.GetAddCommand(context, state.Element, target, eventName))
                    yield return command;

                state = state.Parent; // continue looking up the heirarchy
            }
        }

        private IEnumerable<XElement> GetAddCommand(Context context, XElement state, string target, string eventName)
        {
            foreach (var add in state.Descendants(context.AddOperation))
            {
                var addTarget = add.Attribute("Target");
                var addProperty = add.Attribute("Property");

                // An Add without both Target and Property cannot match, so it is ignored.
                if (addTarget == null || addProperty == null) continue;

                if (addTarget.Value == target && GetEventName(addProperty.Value) == eventName)
                {
                    var itemProperty = add.Elements(context.AddOperationItem);
                    var item = (itemProperty.Elements()).FirstOrDefault();
                    if (item != null && Array.IndexOf(context.Commands, item.Name) != -1)
                    {
                        yield return item;
                    }
                }
                // Check for any Add operations that are nested and matches the current target/eventName pair.
                // e.g <Add Target='StateLayoutRoot' Property='MouseOver'>
                //     <Add.Item>
                //         <SetPropertyCommand Target='StateLayoutRoot' PropertyName='Refresh'>
                //             <SetPropertyCommand.Value>
                //                 <command:CommandApplyLayout/>
                //             </SetPropertyCommand.Value>
                //         </SetPropertyCommand>
                //     </Add.Item>
                // </Add>
                else
                {
                    // A descendant matches when its parent's local name ends in the event name and
                    // its grandparent's Id equals the target.
                    foreach (var descendant in add.Descendants())
                    {
                        var parent = descendant.Parent;
                        if (parent == null) continue;

                        var property = parent.Name.LocalName;
                        if (GetEventName(property) != eventName) continue;

                        if (parent.Parent == null) continue;

                        var id = parent.Parent.Attribute("Id");
                        if (id == null || id.Value != target) continue;

                        if (Array.IndexOf(context.Commands, descendant.Name) != -1)
                            yield return descendant;
                    }
                }
            }
        }

        

        #region structures

        private class Graph
        {
            private readonly Dictionary<string, StateNode> _nodes;

            private Graph()
            { _nodes = new Dictionary<string, StateNode>(); }

            public IEnumerable<StateNode> Nodes { get { return _nodes.Values; } }

            public static Graph Create(Context context, XDocument document)
            {
                var graph = new Graph();
                // create nodes
                foreach (var scene in document.Descendants(context.Ns +"Scene"))
                {
                    XAttribute idAttr;
                    if ((idAttr = scene.Attribute("Id")) != null)
                    {
                        var id = idAttr.Value;
                        // Dictionary.Add throws on a duplicate scene Id. Scenes without an Id are
                        // not in the graph.
                        graph.Add(id, new StateNode(scene));
                    }
                }

                // Find and create valid edges between nodes.
                foreach (var node in graph.Nodes)
                {
                    // get parent id that target is based on
                    var sceneBasedOn = GetBasedOn(node.Element);
                    if (sceneBasedOn != null)
                    {
                        var parent = graph.Get(sceneBasedOn);
                        // A scene whose base cannot be found stays a root, so its removes only
                        // search their own ancestors, of which there are none.
                        if (parent != null)
                        {
                            // Add an edge
                            graph.AddEdge(parent, node);
                        }
                        else
                        {
                            _Log.Debug("Unable to find parent screen '{0}', adding node as root. Screen will need to be fixed when opened.", sceneBasedOn);
                        }
                    }
                }

                return graph;
            }

            #region graph ops

            private void Add(string id, StateNode node)
            {
                _nodes.Add(id, node);
            }

            private void AddEdge(StateNode fromNode, StateNode toNode)
            {
                fromNode.AddChildState(toNode);
            }

            private StateNode Get(string id)
            {
                StateNode  node;
                return _nodes.TryGetValue(id, out node) ? node : null;
            }

            #endregion
        }

        private class StateNode
        {
            private readonly XElement _element;
            private readonly List<StateNode> _children;

            public StateNode(XElement element)
            {
                this._element = element;
                this._children = new List<StateNode>();
            }

            public XElement Element { get { return _element; } }
            public StateNode Parent { get; private set; }

            public void AddChildState(StateNode node)
            {
                // A later call would overwrite Parent, but the graph builds at most one edge per
                // node.
                node.Parent = this;
                _children.Add(node);
            }
        }

        // This structure holds on to frequently used xml names
        private class Context
        {

            // XAML based namespaces and active element definitions
            private readonly XNamespace _ns;
            private readonly XName[] _commands;
            private readonly XName _addOperation;
            private readonly XName _addOperationItem;
            private readonly XName _removeOperation;
            private readonly XName _removeOperationItem;

            public Context()
            {
                this._ns = "http://prototypes.infragistics.com/";
                // A Remove is migrated only if its item is one of these commands, and an Add only
                // matches if its item is one of them.
                this._commands = new XName[]
                {
                _ns + "CommandApply",
                _ns + "CommandBack",
                _ns + "CommandClose",
                _ns + "CommandGoTo",
                _ns + "CommandNavigate",
                _ns + "CommandNext",
                _ns + "CommandOpenUrl",
                _ns + "CommandRevert",
                _ns + "CommandSwitchTo",
                _ns + "ConditionalCommand"
                };

                _addOperation = _ns + "Add";
                _addOperationItem = _ns + "Add.Item";
                _removeOperation = _ns + "Remove";
                _removeOperationItem = _ns + "Remove.Item";
            }

            // Gets the XML namespace for the prototypes XAML document.
            public XNamespace Ns { get { return _ns; } }

            // A list of commands that can be serialized by the designer using an Add Item block.
            public XName[] Commands { get { return _commands; } }

            // Add Element for a specific property target. e.g <Add Target="sceneTwo" ..
            public XName AddOperation { get { return _addOperation; } }
            public XName AddOperationItem { get { return _addOperationItem; } }

            // Remove Element for a specific property target. e.g <Remove Target="sceneTwo" ..
            public XName RemoveOperation { get { return _removeOperation; } }
            public XName RemoveOperationItem { get { return _removeOperationItem; } }
        }

        #endregion
    }
}
