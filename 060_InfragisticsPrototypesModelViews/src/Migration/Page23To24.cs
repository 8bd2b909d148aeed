/*
 * Migrates Page documents from version 23 to 24 by adding a content viewbox. The XDocument is
 * changed in place and the same instance is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Serialization.Migration;
using System.Xml.Linq;

namespace Infragistics.Prototypes.Model.Views.Migration
{
	public class Page23To24 : IDataXmlDomMigrator
	{
		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/Page"; }
		}

		public string SourceVersion
		{
			get { return "23"; }
		}

		public string TargetVersion
		{
			get { return "24"; }
		}

		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			return AddContentViewbox(source);
		}

		private static XDocument AddContentViewbox(XDocument source)
		{
			XNamespace prototypeNamespace = XNamespace.Get("http://prototypes.infragistics.com/");
			
			// Only the presence of any Viewbox is checked, and a match skips the whole step, so
			// running the migration again adds no second viewbox.
			XElement viewbox = source
				.Descendants(prototypeNamespace + "Viewbox")
				.FirstOrDefault();

			// check if the viewbox already exists. If it doesn't, move the device viewport size to a new viewbox
			if (viewbox == null)
			{
				string size = null;
				XElement deviceInfo = source.Descendants(prototypeNamespace + "DeviceInfo").FirstOrDefault();
				if (deviceInfo != null)
				{
					// The value is kept for the new viewbox's Size and the attribute is removed
					// from DeviceInfo, even when no Content element is found later.
					XAttribute viewport = deviceInfo.Attribute("Viewport");

					if (viewport != null)
					{
						size = viewport.Value;
						viewport.Remove();
					}
				}

				XElement content = source.Descendants(prototypeNamespace + "Content").FirstOrDefault();
				if (content != null)
				{
					viewbox = new XElement(prototypeNamespace + "Viewbox");
					// Each new viewbox gets a fresh GUID as its Id.
					viewbox.SetAttributeValue("Id", Guid.NewGuid().ToString());

					// A missing or empty viewport leaves Size unset.
					if (!string.IsNullOrEmpty(size))
						viewbox.SetAttributeValue("Size", size);

					// The viewbox is wrapped in a Content.Viewbox element, which is appended as
					// the last child of the first Content element.
					XElement contentViewbox = new XElement(prototypeNamespace + "Content.Viewbox");
					contentViewbox.Add(viewbox);

					content.Add(contentViewbox);
				}
			}
			return source;
		}
	}
}
