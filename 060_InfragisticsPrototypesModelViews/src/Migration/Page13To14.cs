/*
 * Registered as the Page migrator from version 13 to 14, it runs two passes over the scenes'
 * KeyFrames, and their order matters. First, each Set whose Property is an event name is replaced
 * by Add operations carrying its commands, or by a Remove of AnyValue when it holds no command.
 * Second, each Set, Add or Remove whose Property has no dot gets that property qualified with the
 * element name of its target, and operations whose target cannot be found are dropped. Running the
 * passes in this order means the Add and Remove elements made by the first pass are also qualified
 * by the second.
 */
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates the Page document to version 14 :
    /// <list type="bullet">
    /// <item>All Set handlers are replaced with an add handler</item>
    /// </list>
    /// </summary>
    public class Page13To14 : IDataXmlDomMigrator
    {
        #region IDataMigrator members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        public string SourceVersion
        {
            get { return "13"; }
        }

        public string TargetVersion
        {
            get { return "14"; }
        }

        #endregion //IDataMigrator members

        public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
        {
            // Must run before the format pass so the new Add and Remove elements are included in
            // its rewrite.
            MigrateSetHandlerToAddHandler( source );

            MigrateOperationPropertyFormat(source);

            return source;
        }

        #region MigrateOperationPropertyFormat
        void MigrateOperationPropertyFormat(XDocument source)
        {
            XNamespace ns = "http://prototypes.infragistics.com/";
            // Maps each element Id to its qualified element name, taken from the whole document so
            // targets anywhere on the page resolve.
            Dictionary<string, string> idNameMap = new Dictionary<string, string>();

            XAttribute idAtt;
            foreach (XElement elem in source.Descendants())
            {
                idAtt = elem.Attribute("Id");
                if (idAtt != null && !string.IsNullOrEmpty(idAtt.Value))
                {
                    //Get the namespace alias to use
                    var localName = elem.GetPrefixOfNamespace(elem.Name.Namespace);
                    // Example: an element named Button with Id b1 maps b1 to Button, or to
                    // ig:Button when its namespace has the prefix ig; when an Id repeats, the last
                    // element seen wins.
                    idNameMap[idAtt.Value] = string.IsNullOrEmpty(localName) ? elem.Name.LocalName : localName + ":" + elem.Name.LocalName;
                }
            }
            
            XElement page = source.Element(ns + "Page");
            // Scenes are looked up under either the Page.Scenes property element or a plain Scenes
            // element, and only the Scene elements directly inside are visited.
            foreach (XElement scene in (page.Element(ns + "Page.Scenes") ?? page.Element(ns + "Scenes")).Elements(ns + "Scene"))
            {
                foreach (XElement keyFrame in scene.Elements(ns + "KeyFrame"))
                {
                    // Materialized before the loop because operations may be removed while
                    // iterating.
                    var handlerOps = keyFrame.Elements(ns + "Set")
                        .Union(keyFrame.Elements(ns + "Add"))
                        .Union(keyFrame.Elements(ns + "Remove"))
                        .ToArray();
                    foreach (var item in handlerOps)
                    {
                        var target = item.Attribute("Target");
                        var att = item.Attribute("Property");
                        if (att == null  || string.IsNullOrEmpty(att.Value))
                            continue;//shouldn't happen
                        //Ignore because it already contains a path
                        if (att.Value.Contains("."))
                            continue;
                        // Only the segment after the last dot of the target path is the element
                        // Id; for Target s1.b1, lastPeriod is 3 and targetId is b1.
                        var lastPeriod = target.Value.LastIndexOf('.') + 1;
                        var targetId = target.Value.Substring(lastPeriod);
                        string name;
                        // Example: Property Click on target b1 of a Button becomes Button.Click,
                        // while Children on a Content element becomes Container.Children.
                        if (idNameMap.TryGetValue(targetId, out name))
                        {
                            if (name == "Content" && att.Value == "Children")
                                item.SetAttributeValue("Property", "Container." + att.Value);
                            else
                                item.SetAttributeValue("Property", name + "." + att.Value);
                        }
                        else
                            item.Remove();
                    }
                }
            }

        }
        #endregion

        #region MigrateSetHandlerToAddHandler method

        void MigrateSetHandlerToAddHandler( XDocument source )
        {
            XNamespace ns = "http://prototypes.infragistics.com/";

            // Only a Set whose Property is exactly one of these names is turned into Add
            // operations; other Set operations are left as they are.
            HashSet<string> eventProperties = new HashSet<string>();

            // click properties
            eventProperties.Add( "Click" );

            // double-click properties
            eventProperties.Add( "DoubleClick" );

            // mouse-over properties
            eventProperties.Add( "MouseOver" );

            // mouse-out properties
            eventProperties.Add( "MouseOut" );

            // SceneApplied properties
            eventProperties.Add( "SceneApplied" );

            eventProperties.Add( "SceneApplied" );

            // checkbox properties
            eventProperties.Add( "Checked" );

            // checkbox properties
            eventProperties.Add( "Unchecked" );

            // Any drag drop target properties
            eventProperties.Add( "DropOverItem" );
            eventProperties.Add( "DropOverControl" );

            eventProperties.Add( "TextChanged" );

            // ListView properties
            eventProperties.Add( "ItemDoubleClick" );
            eventProperties.Add( "TextChanged" );
            eventProperties.Add( "TextEmpty" );

            // keyboard focus
            eventProperties.Add( "GotFocus" );
            eventProperties.Add( "LostFocus" );

            // other events
            eventProperties.Add( "KeyDown" );


            // TreeView properties
            eventProperties.Add( "ItemExpanded" );
            eventProperties.Add( "ItemCollapsed" );


            // Same scene lookup as the format pass: Page.Scenes or Scenes under the root Page
            // element.
            XElement page = source.Element(ns + "Page");
            foreach (XElement scene in (page.Element(ns + "Page.Scenes") ?? page.Element(ns + "Scenes")).Elements(ns + "Scene"))
            {
                foreach (XElement keyFrame in scene.Elements(ns + "KeyFrame"))
                {
                    // ToArray lets each matching Set be removed from the KeyFrame during the loop.
                    foreach (XElement op in keyFrame.Elements(ns + "Set").ToArray())
                    {
                        
                        var target = op.Attribute("Target");
                        var att = op.Attribute("Property");

                        if (att != null && eventProperties.Contains(att.Value))
                        {
                            // The Set is detached first, but its child elements stay attached to
                            // it, so its value can still be read below.
                            op.Remove();

                            // The command sits inside a Set.Value or Value property element when
                            // there is one; without a wrapper, the Set's first child is taken as
                            // the command.
                            var el = op.Element(ns + "Set.Value") ?? op.Element(ns + "Value");
                            if (el == null) //Run Command can have absolute differing path
                                el = op.Elements().FirstOrDefault();
                            else
                                el = el.Elements().FirstOrDefault();

                            // A CommandList is unwrapped; each of its commands gets an Add of its own.
                            var commands = new[] { el };
                            if (el != null && el.Name == ns + "CommandList")//For some reason -- WebService generates a command list
                                el = (commands = el.Elements().ToArray()).FirstOrDefault();

                            //command exists -- working with old version or new
                            if (el != null)
                            {
                                // Each command is detached from its old parent before being added,
                                // so LINQ to XML moves that node into Add.Item instead of cloning
                                // it.
                                foreach (var command in commands.Reverse())
                                {
                                    command.Remove();//Removed CommandNextScene from Set property

                                    XElement add = new XElement(ns + "Add");
                                    add.SetAttributeValue("Property", att.Value);
                                    add.SetAttributeValue("Target", target.Value);
                                    add.AddFirst(new XElement(ns + "Add.Item", command));
                                    // AddFirst puts the Add at the start of the keyframe, last command
                                    // first, so one list's Adds keep its order. When several Sets
                                    // are replaced, the last one processed ends up first.
                                    keyFrame.AddFirst(add);
                                }
                            }
                            else
                            {
                                //Command didn't exist -- cleanup -- generates remove command -- for this property
                                XElement rem = new XElement(ns + "Remove");
                                // The Remove keeps the event property and target of the replaced
                                // Set and uses an AnyValue item, so it matches whatever handler
                                // value is present.
                                rem.SetAttributeValue("Property", att.Value);
                                rem.SetAttributeValue("Target", target.Value);
                                rem.AddFirst(new XElement(ns + "Remove.Item", new XElement(ns + "AnyValue")));
                                keyFrame.AddFirst(rem);
                            }
                        }
                    }
                }
            }
        }

        #endregion //MigrateSetHandlerToAddHandler method
    }
}
