using Infragistics.Models.Data.Serialization.Migration;
using System;
using System.Linq;
using System.Xml.Linq;
using Infragistics.UX.IO;
using Path = Infragistics.UX.IO.Path;

namespace Infragistics.Prototypes.Model.Views.Migration
{
	/// <summary>
	/// Migrates the Page document to version 13 :
	/// <list type="bullet">
	/// <item>For all images, if path to asset does ont start with Assets folder move the asset to the Assets folder</item>
	/// </list>
	/// </summary>
	public class Page12To13 : IDataXmlDomMigrator
	{
		#region IDataMigrator members
		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/Page"; }
		}

		public string SourceVersion
		{
			get { return "12"; }
		}

		public string TargetVersion
		{
			get { return "13"; }
		}

		#endregion //IDataMigrator members

		public XDocument Migrate( XDocument source, IDataDocumentProvider provider )
		{
			XNamespace ns = "http://prototypes.infragistics.com/";
			
			var images = source.Descendants(ns + "Image").ToArray();

			foreach ( var image in images )
			{
				var sourcePath = image.Attribute( "SourcePath" );
				// Paths not already starting with the assets folder and "/" are combined under
				// Project.AssetsFolderName. Only the attribute changes here.
				if ( sourcePath != null && !sourcePath.Value.StartsWith(Project.AssetsFolderName + '/' ))
					sourcePath.Value = Path.Combine( Project.AssetsFolderName, sourcePath.Value );
			}

			return source;
		}
	}
}
