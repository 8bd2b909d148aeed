using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Serialization.Migration;
using Infragistics.UX;

namespace Infragistics.Prototypes.Model.Migration
{
	/// <summary>
	/// Migration from version 1 to 2 of UserRoot.
	/// </summary>
	public class UserRoot1To2 : IDataXmlDomMigrator
	{
		#region IDataXmlDomMigrator
		/// <summary>
		/// The XML namespace / System.Type for UserRoot.
		/// </summary>
		public string TypeName { get { return "http://prototypes.infragistics.com/UserRoot"; } }

		/// <summary>
		/// The starting version for the migration is 1.
		/// </summary>
		public string SourceVersion { get { return "1"; } }

		/// <summary>
		/// The ending version for the migration is 2.
		/// </summary>
		public string TargetVersion { get { return "2"; } }

		/// <summary>
		/// Performs the XML DOM based data migration for UserRoot.
		/// </summary>
		/// <param name="source">XML DOM from version 1 of UserRoot</param>
		/// <param name="provider">The provider to use to load any referenced documents.</param>
		/// <returns>XML DOM from version 2 of UserRoot</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
            XNamespace ns = "http://prototypes.infragistics.com/";
            
			// Counts preferences that were actually migrated. Skipped GUID-prefixed entries do not
			// advance it, so IsOpened lands on the first surviving preference.
			int index = 0;
			// One UTC timestamp is taken and serialized once. Every migrated project and recent
			// item gets the same LastOpened string.
			DateTime lastOpenedTime = DateTime.UtcNow;
			string lastOpened = DataBuiltInTypes.DateTime.Serializer.ObjectToString(DataBuiltInTypes.DateTime, lastOpenedTime);
			
			// Now I need to perform the migration logic to get the data into the right form
			var root = source.Element(ns + "UserRoot");
			// The root must be UserRoot with Profile as a direct child. Otherwise the document is
			// left as is.
			if (root == null)
				return source;

			var profile = root.Element(ns + "Profile");
			if (profile == null)
				return source;

			var prefCollection = profile.Element(ns + "ProjectPreferences");
			if (prefCollection != null)
			{
				// ToArray is needed because preferences are removed inside the loop. Entries
				// without a Project attribute are left untouched and do not advance index.
				foreach (var pref in prefCollection.Descendants(ns + "ProjectPreferences").ToArray())
				{
					var projectAtt = pref.Attribute("Project");
					if (projectAtt != null)
					{
						var full = projectAtt.Value;
						// The old Project attribute is removed before the GUID check, so it is
						// gone whether the preference is kept or dropped.
						projectAtt.Remove(); 
						
						// WHen going over to the new format, we discard any projects that are stored
						// in a temporary area on the file system.
						if (StartsWithGuid(full))
						{
							pref.Remove();
							// Continue on with processing otehrs
							continue;
						}
                        
						// This root is trimmed from the front of each open item below. For
						// example, a root "C:\" turns item "C:\Work\Home.screen" into
						// "Work/Home.screen".
						var pathRoot = Infragistics.UX.IO.Path.GetPathRoot(full);
						var reference = (full).Replace("\\", "/");
						// Add new in the correct place
						var preferenceElement = new XElement(ns + "Project", 
							new XAttribute("Reference", reference), 
							new XAttribute("LastOpened", lastOpened));

						// Need to mark as opened
						if (index == 0)
							preferenceElement.Add(new XAttribute("IsOpened", true));
                        
						pref.Add(preferenceElement); 

						var openItems = pref.Attribute("OpenItems");
						if (openItems != null)
						{
							var collection = new XElement(ns + "RecentlyUsedItems");
							// Items are not trimmed, so a space after a comma defeats both the
							// GUID check and the prefix match. An empty segment still produces a
							// reference with an empty value.
							foreach (var item in openItems.Value.Split(','))
							{
								// We discard any of the temp folder items for the same reason as projects
								if (!StartsWithGuid(item))
								{
									var ru = new XElement(ns + "RecentlyUsedReference");
									ru.Add(new XAttribute("LastOpened", lastOpened));
                                    ru.Add(new XAttribute("Reference", RemovePrefix(pathRoot, item).Replace("\\", "/")));
									collection.Add(ru);
								}
							}

							// When every item is dropped, for example because all sit under a
							// GUID-named folder, no empty RecentlyUsedItems element is written.
							if (collection.HasElements)
								pref.Add(collection);

							// We don't need this anymore
							openItems.Remove();
						}

						index++;
					}

				}
			}

			return source;
		}

		private string RemovePrefix(string root, string path)
		{
			// The match is culture- and case-sensitive, so a root that differs only in case is
			// left in place. An empty root always matches and leaves the path unchanged.
			if (path.StartsWith(root))
				return path.Substring(root.Length);

			return path;
		}

		private bool StartsWithGuid(string str)
		{
			Guid g;
			// Strings shorter than 36 characters return false before Substring can throw. Of the
			// GUID text formats, only the hyphenated one is 36 characters long. For example,
			// "3f2504e0-4f89-11d3-9a0c-0305e82c3301\a.screen" counts.
			return str.Length >= 36 && Guid.TryParse(str.Substring(0, 36), out g);
		}
		#endregion IDataXmlDomMigrator
	}
 }
