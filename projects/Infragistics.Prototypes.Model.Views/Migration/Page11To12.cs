using System;
using System.Globalization;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using Xml = System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates data xml from version 11 to 12.
    /// </summary>
    public class Page11To12 : IDataXmlDomMigrator
    {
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
            get { return "11"; }
        }

        /// <summary>
        /// Gets the target version of the data xml after migration.
        /// </summary>
        /// <value>The target version.</value>
        public string TargetVersion
        {
            get { return "12"; }
        }

        /// <summary>
        /// Performs the migration of data xml.
        /// </summary>
        /// <param name="source">The xml document with data provided.</param>
        /// <param name="provider">Additional data about the containing document; may be <c>null</c>.</param>
        /// <returns>
        /// Returns the migrated xml document. The method may return the same document that it was provided if no changes were performed as part of the migration.
        /// </returns>
        public Xml.XDocument Migrate(Xml.XDocument source, IDataDocumentProvider provider)
        {
            // This migration should change any durations that use the enum to use the integer
            // numbers that represent those enums.
            // We will also need to adjust key frame durations such that each keyframe is successive; this
            // means a keyframe's duration should be dependent upon its original duration plus the position
            // in the timeline (the maximum amount of time any child effect or animation can take).

            // we need to fix durations and overlap on a per-scene basis
            Xml.XNamespace ns = "http://prototypes.infragistics.com/";
            // The running totals are reset for each scene, so timelines of different scenes never
            // add up.
            foreach(var scene in source.Descendants(ns + "Scene")) {
                // use an array since we're going to remove some
                var keyframes = scene.Elements(ns + "KeyFrame").ToArray();
                // max is the latest effect end seen so far in this scene. lastMax is that value as
                // it stood after the previous keyframe.
                int max = 0;
                int lastMax = 0;

                foreach(var keyframe in keyframes) {
                    // enumerate all the keyframe's effects and change the durations,
                    // determining the value to use for the keyframe's duration along the way
                    foreach(var effect in keyframe.Elements()) {
                        int effectDuration = 0;
                        int effectStart = 0;
                        var durationAttribute = effect.Attribute("Duration");

                        if(durationAttribute != null) {
                            // normalize the enum string values to their integers
                            string value = durationAttribute.Value;

                            // The enum names map to fixed milliseconds: fast 200, medium 400, slow
                            // 600. Any other value is left as written and must already be an
                            // integer.
                            if (value == "fast") {
                                durationAttribute.Value = "200";
                            } else if(value == "medium") {
                                durationAttribute.Value = "400";
                            } else if(value == "slow") {
                                durationAttribute.Value = "600";
                            }
                            // Int32.Parse throws on any text that is not an integer, so an
                            // unexpected duration string stops the migration.
                            effectDuration = Int32.Parse(durationAttribute.Value);
                        }

                        // calculate effect end and determine the maximum end value for this keyframe
                        var beginAttribute = effect.Attribute("StartTimeMilliseconds");
                        if(beginAttribute != null) {
                            // A missing start time counts as 0, so the effect runs from the
                            // keyframe's beginning.
                            effectStart = Int32.Parse(beginAttribute.Value);
                        }
                        // An effect starting at 100 with a duration of 400 ends at 500. max never
                        // decreases, because it carries over across keyframes.
                        max = Math.Max(max, effectStart + effectDuration);
                    }

                    // set the keyframe's duration to the maximum value of the keyframe's effects
                    // minus the previous keyframe's maximum to ensure successive keyframe progression
                    int keyframeDuration = max - lastMax;
                    // Effects ending at 400 in the first keyframe and at 1000 in the second give
                    // durations 400 and 600. A keyframe whose effects end no later than the
                    // previous maximum gets a duration of 0. The value is written with the
                    // invariant culture so the digits parse back the same everywhere.
                    keyframe.SetAttributeValue("Duration", keyframeDuration.ToString(CultureInfo.InvariantCulture));
                    lastMax = max;
                }

                // if we have more than one keyframe (initial state and one or more states), check if the initial state is empty.
                // If it is we will simply remove it.
                if (keyframes.Length > 1 && !keyframes[0].Elements().Any()) {
                    // The removal happens after the durations are set, so the remaining keyframes
                    // keep the values computed with this keyframe in the sequence. An empty
                    // keyframe contributes 0.
                    keyframes[0].Remove();
                }
            }

            return source;
        }
    }
}
