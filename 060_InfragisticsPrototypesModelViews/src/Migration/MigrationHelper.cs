using Infragistics.Models.Data.Serialization.Migration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
    /// <summary>
    /// Provides a set of helper methods for <see cref="XElement"/> objects.
    /// </summary>
    public static class MigrationHelper
    {
        /// <summary>
        /// Returns the parent, skipping a property element. For an element inside "Page.Content"
        /// under "Page", the "Page" element is returned. When the parent's name has a dot after its
        /// first character, a grandparent must exist.
        /// </summary>
        public static XElement GetOwner( XElement element)
        {
            XElement owner = element.Parent;
            // owner should not be page.content, instead it should be overriden if any

            string localName = owner.Name.LocalName;
            var pos = localName.IndexOf( '.' );
            if ( pos > 0 && owner.Parent.Name.LocalName == localName.Substring( 0, pos ) )
                owner = owner.Parent;

            return owner;
        }

        /// <summary>
        /// Property elements are named owner plus "." plus property, e.g. "Content.Layers". Without
        /// one, children sit directly in the owner, so the owner itself is returned.
        /// </summary>
        public static XElement GetContent( XElement owner, string contentPropertyName )
        {
            XName contentElemName = owner.Name + "." + contentPropertyName;
            XElement content = owner.Element( contentElemName );
            return content ?? owner;
        }
    }


    /// <summary>
    /// Migrates the Page document to version 21 :
    /// <list type="bullet">
    /// <item>Adds new default annotations layer.</item>
    /// <item>Reparents annotations to the new default annotations layer.</item>
    /// </list>
    /// </summary>
    public class Page20To21 : IDataXmlDomMigrator
    {

        #region IDataXmlMigrator members
        public string TypeName
        {
            get { return "http://prototypes.infragistics.com/Page"; }
        }

        public string SourceVersion
        {
            get { return "20"; }
        }

        public string TargetVersion
        {
            get { return "21"; }
        }

        #endregion

        /// <summary>
        /// Each run adds a new AnnotationsLayer with a random Guid id, so two runs on the same
        /// input give different ids.
        /// </summary>
        public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
        {
            XNamespace ns = "http://prototypes.infragistics.com/";

            var moveType = ns + "Add";
            var reparentedAnnLayers = new HashSet<string>();

            //find all root layers
            var content = source.Descendants( ns + "Content" ).First();
            var contentValue = MigrationHelper.GetContent( content, "Layers" );

            // first layer is the default layer
            string defaultLayerId = contentValue.Element( ns + "Layer" ).Attribute( "Id" ).Value;

            //add new annotation layer                
            var annLayer = new XElement( ns + "AnnotationsLayer" );
            annLayer.SetAttributeValue( "Layout", "Stretch" );
            var annId = Guid.NewGuid().ToString();
            annLayer.SetAttributeValue( "Id", annId );
            annLayer.SetAttributeValue( "Panel.Layout", "Stretch" );
            contentValue.Add( annLayer );

   
            // Collects ids used as Before in any Move or Add. Annotations placed relative to
            // another element are left in their layer.
            var moveBefore = new HashSet<string>();

            //Identify elements assigned before those attributes
            var parents = source.Descendants(ns + "Move").Union( source.Descendants(ns + "Add") ).ToArray();

            foreach(var item in parents )
            {
                var before = item.Attribute( "Before" );

                if ( before != null && !string.IsNullOrEmpty(before.Value) )
                    moveBefore.Add( before.Value );
            }

            var annotations = source.Descendants( ns + "Note" ).Union( source.Descendants( ns + "Callout" ) ).Union( source.Descendants( ns + "Arrow" ) );

            // Find Annotation 'Target'
            foreach ( var annotation in annotations )
            {
                // Id is read without a null check, so every Note, Callout and Arrow must carry
                // one.
                if (moveBefore.Contains(annotation.Attribute("Id").Value))
                    continue; //this item is assigned 'Before' another element

                // An annotation moves only when its owner is an Add whose Target is the first
                // layer. The Add is then retargeted to the new layer's id.
                var owner = MigrationHelper.GetOwner( annotation );

                if ( owner.Name != moveType )
                    continue; //never assigned not much we can do.

                var target = owner.Attribute( "Target" );
                if ( target == null || target.Value != defaultLayerId )
                    continue; //not assigned to default, not worth the trouble

                owner.SetAttributeValue( "Target", annId );

                reparentedAnnLayers.Add( annotation.Attribute("Id").Value );
            }


            //Reset At property for all Move commands that target a reparented element
            parents = source.Descendants( ns + "Move" ).ToArray();
            foreach ( var item in parents )
            {
                var target = item.Attribute( "Target" );

                if ( target == null )
                    continue;

                if ( !reparentedAnnLayers.Contains( target.Value ) )
                    continue;

                // Setting a null value removes the At attribute entirely.
                item.SetAttributeValue( "At", null );

            }

            return source;
        }
    }
}
