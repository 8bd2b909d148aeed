/*
 * Upgrades page XML from version 21 to 22 by deleting Set operations on Content.Height and
 * Content.Width from a single keyframe: the first KeyFrame under the first Scene, in document
 * order, that lacks a ParentScene attribute. Migrate only delegates to the helper, which edits the
 * document in place and returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    public class Page21To22 : IDataXmlDomMigrator
    {
        #region IDataXmlDomMigrator

        public string TypeName { get { return "http://prototypes.infragistics.com/Page"; } }
        public string SourceVersion { get { return "21"; } }
        public string TargetVersion { get { return "22"; } }
        public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
        {
            return RemoveCabvasResizeOperationsFromFirstKeyframeOfStartState(source);
        }



        #endregion

        XDocument RemoveCabvasResizeOperationsFromFirstKeyframeOfStartState(XDocument source)
        {
            XNamespace pageNS = "http://prototypes.infragistics.com/";
            // get first scene of page, aka the scene that has no parent scene

            var nullScene = source.Descendants(pageNS + "Scene").FirstOrDefault(x => (null == x.Attribute("ParentScene")));
            // When no such scene, keyframe or operations block is found, the document comes back
            // unchanged, and no other scene or keyframe is ever touched.
            if (null == nullScene)
                return source;

            var firstKeyFrame = nullScene.Descendants(pageNS + "KeyFrame").FirstOrDefault();
            if (null == firstKeyFrame)
                return source;

            var keyFramesOperations = firstKeyFrame.Descendants(pageNS + "KeyFrame.Operations").FirstOrDefault();
            if (null == keyFramesOperations)
                return source;

            // ToList takes a snapshot of the matches before any removal, so detaching a Set does
            // not disturb the lazy Descendants walk. Sets with no Property attribute are kept.
            foreach (var set in keyFramesOperations.Descendants(pageNS + "Set").ToList())
            {
                var valuesAttirbute = set.Attribute("Property");
                if (null != valuesAttirbute)
                {
                    if (valuesAttirbute.Value == "Content.Height" || valuesAttirbute.Value == "Content.Width")
                    {
                        set.Remove();
                    }
                }
            }

            return source;
        }
    }
}
