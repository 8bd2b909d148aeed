/*
 * Upgrades page XML from version 6 to 7 by stripping auto-size settings from Title, Label and
 * Image elements, both as attributes on those elements and as Set operations in scene keyframes
 * that target them. A first pass maps each non-empty Id to its element's name, so that a Set's
 * Target can later be traced back to the kind of element it changes. The map must be complete
 * before the keyframes are scanned. The attribute stripping does not depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page6To7 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "6"; } }
        public string TargetVersion { get { return "7"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            // when 'HasVerticalAutoSize' or 'HasHorizontalAutoSize' is turned for title's, Label's, or
            // Image's then remove all the operations that alter any of the 4 properties that
            // mentioned above.


            // get all the concrete objects of type(Image,Title,Label) from migrating page

            XNamespace pageNS = "http://prototypes.infragistics.com/";


            // Each key is an Id value and each value is the element's local name, prefixed as
            // "prefix:Name" when the element's namespace has a declared prefix. An Image in an
            // unprefixed namespace maps to "Image". Dictionary.Add throws on a repeated Id.
            var dicOfIdXDocumentMap = new Dictionary<string, string>();
            foreach (var element in source.Descendants())
            {
                var attributeName = element.Attribute("Id");
                if (null != attributeName && !string.IsNullOrEmpty(attributeName.Value))
                {
                    string namespacePrefix = element.GetPrefixOfNamespace(element.Name.Namespace);
                    dicOfIdXDocumentMap.Add(attributeName.Value, string.IsNullOrEmpty(namespacePrefix) ? element.Name.LocalName : namespacePrefix + ":" + element.Name.LocalName);
                }
            }

            // Titles lose four attributes, Labels two and Images one. Each removal is guarded
            // because Attribute returns null when the attribute is absent.
            var conrectObjects = source.Descendants(pageNS + "Title");

            foreach(var conrectObject in conrectObjects)
            {
                if (null != conrectObject.Attribute("HasHorizontalAutoSize"))
                    conrectObject.Attribute("HasHorizontalAutoSize").Remove();
                if (null != conrectObject.Attribute("HasVerticalAutoSize"))
                    conrectObject.Attribute("HasVerticalAutoSize").Remove();
                if (null != conrectObject.Attribute("VerticalAutoSize"))
                    conrectObject.Attribute("VerticalAutoSize").Remove();
                if (null != conrectObject.Attribute("HorizontalAutoSize"))
                    conrectObject.Attribute("HorizontalAutoSize").Remove();
            }


             conrectObjects = source.Descendants(pageNS + "Label");


            foreach (var conrectObject in conrectObjects)
            {
                if (null != conrectObject.Attribute("VerticalAutoSize"))
                    conrectObject.Attribute("VerticalAutoSize").Remove();
                if (null != conrectObject.Attribute("HorizontalAutoSize"))
                    conrectObject.Attribute("HorizontalAutoSize").Remove();

            }



             conrectObjects = source.Descendants(pageNS + "Image");


            foreach (var conrectObject in conrectObjects)
            {
                if (null != conrectObject.Attribute("AutoSize"))
                    conrectObject.Attribute("AutoSize").Remove();
               

            }

            // The root must be a Page element with a Page.Scenes or Scenes child. At each level,
            // only direct Scene, KeyFrame and Set children are visited.
            var documentObj = source.Element(pageNS + "Page");

            var scenes = documentObj.Element(pageNS + "Page.Scenes") ?? documentObj.Element(pageNS + "Scenes");

            foreach (var scene in scenes.Elements(pageNS + "Scene"))
            {

                foreach (var keyIrame in scene.Elements(pageNS + "KeyFrame"))
                {

                    // ToArray lets Set elements be removed while the loop runs over the copy.
                    foreach (var setObject in keyIrame.Elements(pageNS + "Set").ToArray())
                    {

                        var targetObject = setObject.Attribute("Target");
                        var propertyObject = setObject.Attribute("Property");

                        if (null != propertyObject && !string.IsNullOrEmpty(propertyObject.Value))
                        {

                            // The id is the text after the last dot of Target, so "Scene1.Label5"
                            // gives "Label5". With no dot, LastIndexOf yields -1, the index
                            // becomes 0 and the whole Target is used. A Set with a Property is
                            // expected to also carry a Target.
                            int index = targetObject.Value.LastIndexOf('.') + 1;
                            string id = targetObject.Value.Substring(index);

                            string objectType;

                            // A Set whose id is not in the map stays in place. The map holds
                            // prefixed names when a prefix is declared, so the bare-name checks
                            // below match only elements written without a prefix.
                            if (dicOfIdXDocumentMap.TryGetValue(id, out objectType))
                            {

                                // Each rule removes the Set only when both the element kind and
                                // the property match the attributes stripped above for that kind,
                                // then moves on to the next Set.
                                if (objectType == "Image" && propertyObject.Value == "AutoSize")
                                {
                                    setObject.Remove();
                                    continue;
                                }

                                if (objectType == "Label" &&
                                    (propertyObject.Value == "VerticalAutoSize"
                                    || propertyObject.Value == "HorizontalAutoSize"))
                                {
                                    setObject.Remove();
                                    continue;
                                }


                                if (objectType == "Title" && (
                                    propertyObject.Value == "HasVerticalAutoSize" ||
                                    propertyObject.Value == "HasHorizontalAutoSize" ||
                                    propertyObject.Value == "VerticalAutoSize" ||
                                    propertyObject.Value == "HorizontalAutoSize"))
                                {
                                    setObject.Remove();
                                    continue;
                                }
                            }


                        }







                    }



                }

            }




            return source;
        }

        #endregion
    }
}
