using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Views.Migration
{
	/// <summary>
	/// A migration that adds a Viewbox element to page.
	/// </summary>
	public class Page23To24 : IDataXmlDomMigrator
	{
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
			get { return "23"; }
		}

		///<summary>
		/// The version for which the migration is applicable.
		///</summary>
		///<returns>
		/// The version for which the migration is applicable.
		///</returns>
		public string TargetVersion
		{
			get { return "24"; }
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
			return AddContentViewbox(source);
		}

		private static XDocument AddContentViewbox(XDocument source)
		{
			XNamespace potypel = "http://prototypes.infragistics.com/";
			// The migration only acts when the document has no Viewbox yet, so running it again
			// adds nothing.
			var viewbox = source.Descendants(potypel + "Viewbox").FirstOrDefault();
			if (viewbox == null)
			{
				// if viewbox element is not found then create one
				string size = null;
				var deviceInfo = source.Descendants(potypel + "DeviceInfo").FirstOrDefault();
				if (deviceInfo != null)
				{
					// The Viewport attribute moves from DeviceInfo to the new Viewbox as Size; it
					// is removed even if no Content exists to receive it.
					var viewport = deviceInfo.Attribute("Viewport");
					if (viewport != null)
					{
						size = viewport.Value;
						viewport.Remove();
					}
				}

				var content = source.Descendants(potypel + "Content").FirstOrDefault();
				// Without a Content element, no Viewbox is added.
				if (content != null)
				{
					viewbox = new XElement(potypel + "Viewbox");
					viewbox.SetAttributeValue("Id", System.Guid.NewGuid().ToString());
					if (!string.IsNullOrEmpty(size))
						viewbox.SetAttributeValue("Size", size);

					var element = new XElement(potypel + "Content.Viewbox");
					element.Add(viewbox);
					content.Add(element);
				}
			}

			return source;
		}
	}
}
