using System;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Models.Data.Serialization.Migration;

namespace Infragistics.Prototypes.Model.Flows.Migration
{
	/// <summary>
	/// Implements the migration of a <see cref="Flow"/> 
	/// document from version 0 to version 1.
	/// </summary>
	public class Flow0To1 :
		IDataXmlDomMigrator
	{
		/// <summary>
		/// Gets the name of the type to migrate.
		/// </summary>
		public string TypeName
		{
			get { return "http://prototypes.infragistics.com/flows/Flow"; }
		}
		/// <summary>
		/// Gets the source version.
		/// </summary>
		public string SourceVersion
		{
			// An empty source version is the version-0 form this migrator starts the chain from.
			get { return string.Empty; }
		}
		/// <summary>
		/// Gets the target version.
		/// </summary>
		public string TargetVersion
		{
			get { return "1"; }
		}
		/// <summary>
		/// Performs a migration on the specified XML documents.
		/// </summary>
		/// <param name="source">The XML document to migrate.</param>
		/// <param name="provider">Provides access to related XML documents.</param>
		/// <returns>The migration result as a new XML document.</returns>
		public XDocument Migrate(XDocument source, IDataDocumentProvider provider)
		{
			// Data migration for Flow:
			//	> Version 1: Rename the Step.ContentScene property to Step.ContentState

			XNamespace ns = "http://prototypes.infragistics.com/flows";
			// Descendants finds Step elements at any depth, but only in the flows namespace. The
			// attributes themselves are unqualified.
			var flowSteps = from step in source.Descendants(ns + "Step")
			                select step;

			foreach ( var flowStep in flowSteps )
			{
				var contentSceneAttribue = flowStep.Attribute( "ContentScene" );
				if ( contentSceneAttribue != null )
				{
					// The value is copied before the removal. Passing null to SetAttributeValue
					// removes the attribute. The source document is changed in place and returned.
					flowStep.SetAttributeValue( "ContentState", contentSceneAttribue.Value );
					flowStep.SetAttributeValue( "ContentScene", null );
				}
			}

			return source;
		}
	}
}
