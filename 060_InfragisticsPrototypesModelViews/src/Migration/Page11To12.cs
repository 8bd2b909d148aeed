/*
 * Registered as the Page migrator from version 11 to 12, it walks each Scene's direct KeyFrame
 * children in document order and rewrites each KeyFrame's Duration as the milliseconds it adds to
 * the scene's running end time. Operation durations given as the words fast, medium or slow are
 * first replaced with 200, 400 or 600. After the durations are set, a first KeyFrame with no
 * children is removed when the scene has more than one KeyFrame. The document is changed in place
 * and returned.
 */
using Infragistics.Models.Data.Serialization.Migration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Migrates the Page document to version 12 :
    /// <list type="bullet">
    /// <item>Changes all KeyFrame Duration to be length fo scene in milliseconds</item>
    /// <item>For Scenes with more than one KeyFrame, remove first empty KeyFrame</item>
    /// </list>
    /// </summary>
    public class Page11To12 : IDataXmlDomMigrator
    {
        #region IDataMigrator members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        public string SourceVersion
        {
            get { return "11"; }
        }

        public string TargetVersion
        {
            get { return "12"; }
        }

        #endregion //IDataMigrator members

        public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
        {
            XNamespace ns = "http://prototypes.infragistics.com/";

            var scenes = source.Descendants(ns + "Scene");

            foreach ( var scene in scenes )
            {
                var keyframes = scene.Elements( ns + "KeyFrame" ).ToArray();

                // Both counters are reset per scene: startTimeMilliseconds is where the current
                // KeyFrame begins and durationMilliseconds is the latest end reached so far in the
                // scene.
                int startTimeMilliseconds = 0;
                int durationMilliseconds = 0;

                foreach ( var keyframe in keyframes )
                {
                    foreach ( var operation in keyframe.Elements() )
                    {
                        int operationBeginMilliseconds = 0;
                        int operationDurationMilliseconds = 0;

                        var duration = operation.Attribute( "Duration" );
                        if ( duration != null )
                        {
                            string value = duration.Value;
                            if ( value == "fast" )
                                duration.Value = "200";
                            else if ( value == "medium" )
                                duration.Value = "400";
                            else if ( value == "slow" )
                                duration.Value = "600";

                            // Any value other than the three words must already be an integer, or
                            // int.Parse throws and the migration fails.
                            operationDurationMilliseconds = int.Parse( duration.Value );
                        }

                        var startTime = operation.Attribute( "StartTimeMilliseconds" );

                        if ( startTime != null )
                            operationBeginMilliseconds = int.Parse( startTime.Value );

                        // Example: a first KeyFrame whose operation starts at 100 with duration
                        // fast ends at 300, so its Duration is 300; a second KeyFrame whose latest
                        // operation ends at 400 gets 400 - 300 = 100.
                        durationMilliseconds = Math.Max( durationMilliseconds, operationBeginMilliseconds + operationDurationMilliseconds );
                    }

                    // A KeyFrame whose operations end no later than the previous end, or that has
                    // no operations, gets Duration 0.
                    int keyFrameDurationMs = durationMilliseconds - startTimeMilliseconds;

                    keyframe.SetAttributeValue( "Duration", keyFrameDurationMs.ToString( CultureInfo.InvariantCulture ) );

                    startTimeMilliseconds = durationMilliseconds;
                }

                // The removal comes after every Duration is computed, so dropping the empty first
                // KeyFrame does not change the values written to the others.
                if ( keyframes.Length > 1 )
                {
                    // remove first empty KeyFrame
                    if ( !keyframes[ 0 ].Elements().Any() )
                        keyframes[ 0 ].Remove();
                }
            }


            return source;
        }
    }
}
