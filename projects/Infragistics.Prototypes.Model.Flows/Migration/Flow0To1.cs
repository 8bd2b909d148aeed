/*
 * Upgrades a serialized flow XML document from the unversioned form to version 1 by renaming each
 * Step element's ContentScene attribute to ContentState, editing the source document in place and
 * returning it.
 */
using System;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Flows.Migration
{
	public class Flow0To1 : IDataXmlDomMigrator
	{
		#region Properties

		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/flows/Flow"; }
		}

		public string SourceVersion
		{
			get { return string.Empty; }
		}

		public string TargetVersion
		{
			get { return "1"; }
		}

		#endregion

		#region Methods
		
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			XNamespace ns = "http://prototypes.infragistics.com/flows";
			var steps = source.Descendants(ns + "Step");
			foreach (var step in steps)
			{
				XAttribute scene = step.Attribute("ContentScene");
				// Steps without ContentScene are left alone; setting the old attribute to null
				// removes it, so only ContentState remains.
				if (scene != null)
				{
					step.SetAttributeValue("ContentState", scene.Value);
					step.SetAttributeValue("ContentScene", null);
				}
			}
			return source;
		} 

		#endregion
	}
}
