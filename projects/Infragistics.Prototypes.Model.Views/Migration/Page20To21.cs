using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Views.Migration
{
	
	/// <summary>
	/// Provides helper functions that make it easy to format migrations for page between versions 20 and 21.
	/// </summary>
	public static class MigrationHelper
	{
		/// <summary>
		/// Gets the owner of the specified element
		/// </summary>
		/// <param name="element">element to look the owner of </param>
		/// <returns>The owner of the specified XML element.</returns>
		public static XElement GetOwner(XElement element)
		{
			var result = element.Parent;
			string triggerName = result.Name.LocalName;
			int pos = triggerName.IndexOf('.');
			// A name like "Owner.Prop" is a property element; when its parent is named Owner, the
			// owner is returned instead.
			if (pos > 0 && result.Parent.Name.LocalName == triggerName.Substring(0, pos))
				result = result.Parent; // If this is a content property then use the owner as the parent.
			return result;
		}

		/// <summary>
		/// Gets the content property of the content holder if it exists.
		/// </summary>
		/// <param name="owner">Owner of the content.</param>
		/// <param name="contentPropertyName">Name of the content property.</param>
		/// <returns>A content element of the owner.</returns>
		public static XElement GetContent(XElement owner, string contentPropertyName)
		{
			// The XName's string includes its namespace, so the lookup matches only when the name
			// is formatted the same way; otherwise the owner itself is used.
			string name = string.Format("{0}.{1}", owner.Name, contentPropertyName);
			XElement target = owner.Element(name);
			if (target == null)
				target = owner;
			return target;
		}
	}

	/// <summary>
	/// Defines a migration for pages between versions 20 and 21.
	/// </summary>
	public class Page20To21 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator Members

		///<summary>
		/// XML serialization name of the type for which the migration is applicable.
		///</summary>
		///<returns>
		/// XML serialization name of the type for which the migration is applicable.
		///</returns>
		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/Page"; }
		}

		///<summary>
		/// The version for which the migration is applicable.
		///</summary>
		///<returns>
		/// The version for which the migration is applicable.
		///</returns>
		public string SourceVersion
		{
			get { return "20"; }
		}

		///<summary>
		/// The version for which the migration is applicable.
		///</summary>
		///<returns>
		/// The version for which the migration is applicable.
		///</returns>
		public string TargetVersion
		{
			get { return "21"; }
		}

		///<summary>
		/// Performs a migration.
		///</summary>
		///<param name="source">The XML element to be migrated.</param>
		///<param name="provider">The provider to use for any related documents.</param>
		///<returns>
		/// The migrated element.
		///</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			XNamespace potypel = "http://prototypes.infragistics.com/";
			XName name = potypel + "Add";
			var annotationsLayerIds = new HashSet<string>();
			// This throws if the page has no Content, or no Layer under the layers element,
			// because First and Value are called unguarded.
			var target = MigrationHelper.GetContent(source.Descendants(potypel + "Content").First(), "Layers");
			// First add in a new layer for annotations (we'll just use the existing layer for the content)
			// Find out the ID of the content layer, this ID is also used on the descriptors when there 
			// is no current Target argument.
			string contentLayerId = target.Element(potypel + "Layer").Attribute("Id").Value;

			// Now add in a new empty layer for the annotations.
			var element = new XElement(potypel + "AnnotationsLayer");
			element.SetAttributeValue("Layout", "Stretch");
			string annotationsId = Guid.NewGuid().ToString();
			element.SetAttributeValue("Id", annotationsId);
			element.SetAttributeValue("Panel.Layout", "Stretch");
			// The annotations layer is added after the existing layers.
			target.Add(element); // Add to the bottom

			var parentsWithRevertFrameHeldForThisOperation = new HashSet<string>();
			// pre move/add the Before parent has already been processed
			XElement[] elements = source.Descendants(potypel + "Move").Union(source.Descendants(potypel + "Add")).ToArray();
			foreach (var element1 in elements)
			{
				// Elements named as a Before anchor by a Move or Add keep their layer and are
				// skipped below.
				var before = element1.Attribute("Before");
				if (before != null && !string.IsNullOrEmpty(before.Value))
					parentsWithRevertFrameHeldForThisOperation.Add(before.Value);
			}

			// Change all of the descriptors which appear at design time to have a new annotation layer.
			elements = source.Descendants(potypel + "Note").Union(source.Descendants(potypel + "Callout")).Union(source.Descendants(potypel + "Arrow")).ToArray();
			foreach (var element2 in elements)
			{
				if (!parentsWithRevertFrameHeldForThisOperation.Contains(element2.Attribute("Id").Value))
				{
					XElement addInstance = MigrationHelper.GetOwner(element2);
					// Only annotations added straight into the content layer are retargeted to the
					// annotations layer.
					if (addInstance.Name == name)
					{
						var targetAttribute = addInstance.Attribute("Target");
						if (targetAttribute != null && targetAttribute.Value == contentLayerId)
						{
							addInstance.SetAttributeValue("Target", annotationsId);
							// This records the reparented annotation's id, so the Move pass clears
							// At on the moves of that annotation.
							annotationsLayerIds.Add(element2.Attribute("Id").Value);
						}
					}
				}
			}

			// Now all the move operations that target a reparented annotation need to remove the {At} attribute.
			elements = source.Descendants(potypel + "Move").ToArray();
			foreach (var element3 in elements)
			{
				var targetAttribute = element3.Attribute("Target");
				if (targetAttribute != null && annotationsLayerIds.Contains(targetAttribute.Value))
				{
					// Setting a null value removes the At attribute.
					element3.SetAttributeValue("At", null);
				}
			}

			return source;
		}
	}

	/// <summary>
	/// Gets exception thrown to indicate that the document has the incorrect format.
	/// </summary>
	public class CorruptScreenDocumentException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CorruptScreenDocumentException"/> class.
		/// </summary>
		/// <param name="message">A string that describes the problem.</param>
		public CorruptScreenDocumentException(string message)
			: base(message)
		{
		}
	}
	#endregion
}
