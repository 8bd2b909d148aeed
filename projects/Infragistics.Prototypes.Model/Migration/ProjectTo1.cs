using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version  to 1 of Project.
	/// </summary>
	public class ProjectTo1 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for Project.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/Project"; } }

		/// <summary>
		/// The starting version for the migration is .
		/// </summary>
		public string SourceVersion { get { return string.Empty; } }

		/// <summary>
		/// The ending version for the migration is 1.
		/// </summary>
		public string TargetVersion { get { return "1"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for Project.
		/// </summary>
		/// <param name="source">XML DOM from version  of Project</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 1 of Project</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			XNamespace ns = "http://prototypes.infragistics.com/";
			// First find the child collection with no name:
			var startScreensElement = source.Descendants(ns + "Project.StartScreens").FirstOrDefault();
			// A project without a StartScreens collection is returned unchanged.
			if (startScreensElement == null)
				return source;

			// take the children out, keeping their values
			var childValues = new List<string>();
			// ToList snapshots the elements before any are removed. Removing while walking the
			// live Descendants sequence would cut the walk short. All descendants are taken, not
			// only direct children, so a nested element adds its own Value and is also part of its
			// parent's.
			foreach (var child in startScreensElement.Descendants().ToList())
			{
				childValues.Add(child.Value);
				child.Remove();
			}

			// load the children back up with the appropraite name (must use the same namespap so that they go together)
			foreach (var value in childValues)
			{
				// We don't know the true type of the value. I want to modify the model
				// but don't want to write XML with invalid information. So just discard these items.
				if (value.EndsWith("screen"))
				{
					// Every kept value becomes a DocRef element in the project namespace. Values
					// not ending in "screen" are dropped. For example, "Home.screen" is kept,
					// while "Home.png" and "Header.screenpart" are lost.
					var newElement = new XElement(XName.Get(typeof(Model.DocRef).Name, ns.NamespaceName));
					newElement.Value = value;
					startScreensElement.Add(newElement);
				}
			}

			return source;
		}
		#endregion IDataXmlDomMigrator
	}
 }
