/*
 * Gives the engine one report's definition, assembly and page layout, all read through the shared
 * Configuration. The definition and assembly getters fall back to ReportStorage when Configuration
 * asks for a session restore and the value is still null, then store the result back so later
 * reads skip storage. SaveInStorage writes both values under fixed keys with the nested
 * serializers, and the restore path reads them back with the same keys. Layout properties turn
 * PageSettings, which may be overridden locally, into pixel sizes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Reports.Instance;
using Infragistics.Reports;
using System.Linq;
using SLM = System;

#endregion // Using Directives

namespace Infragistics.Reports.Engine
{
	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IReportModelManager))]
	internal class ReportModelManager : ServiceModelFacade<IReportModelManager>, IReportModelManager
	{
		#region Nested Classes

		/// <summary>
		/// Writes the report as XML text in one length-prefixed UTF-8 string, so Deserialize reads
		/// exactly one string from the same stream position.
		/// </summary>
		private class ReportSerializer: ISerializer<Report>
		{
			#region ISerializer<Report> Members

			public void Serialize(Stream serializationStream, Report value)
			{
				// The writer is left undisposed because disposing a BinaryWriter closes the stream
				// it wraps, and that stream belongs to the caller.
				BinaryWriter wr = new BinaryWriter(serializationStream, Encoding.UTF8);
				string strReport = DataXmlWriter.SaveToString(value, null);
				wr.Write(strReport);
			}

			public Report Deserialize(Stream serializationStream)
			{
				BinaryReader reader = new BinaryReader(serializationStream, Encoding.UTF8);
				string strReport = reader.ReadString();
				return DataXmlReader.LoadFromString<Report>(strReport, null);
			}

			#endregion
		}

		/// <summary>
		/// Stores only the assembly's full name, not its code; Deserialize reloads it by name, so
		/// the assembly must still be loadable when restoring.
		/// </summary>
		private class AssemblySerializer : ISerializer<Assembly>
		{
			#region ISerializer<Assembly> Members

			public void Serialize(Stream serializationStream, Assembly value)
			{
				BinaryWriter wr = new BinaryWriter(serializationStream, Encoding.UTF8);
				// A null assembly is written as an empty string, which Deserialize turns back into
				// null.
				string strAssemblyName = (value != null)?value.FullName: string.Empty;
				wr.Write(strAssemblyName);
			}

			public Assembly Deserialize(Stream serializationStream)
			{
				BinaryReader reader = new BinaryReader(serializationStream, Encoding.UTF8);
				string strAssemblyName = reader.ReadString();
				if(string.IsNullOrEmpty(strAssemblyName) == false)
					return Assembly.Load(strAssemblyName);
				return null;
			}

			#endregion
		}

		#endregion // Nested Classes

		#region Private Variables		

		/// <summary>
		/// SaveInStorage writes under these module and entry keys and the restore methods read
		/// under them, so both sides must use the same values.
		/// </summary>
		private const string ModuleName								= "REPORT";
		private const string ReportDefinitionEntry					= "DEFINITION";
		private const string ReportAssemblyEntry					= "ASSEMBLY";
		/// <summary>
		/// One shared instance of each serializer is enough because neither holds state.
		/// </summary>
		private static readonly ReportSerializer SharedReportSerializer = new ReportSerializer();
		private static readonly AssemblySerializer SharedAssemblySerializer = new AssemblySerializer();

		//Should  be nullable, because setting this property is optional
		private PageSettings _pageSettings;		

		#endregion //Private Variables


		#region Constructor

		[ImportingConstructor]
		internal ReportModelManager(IServiceModelManager serviceModel)
			: base(serviceModel)
		{
			// Reading ReportDefinition here may already trigger a restore from storage, which
			// relies on the base constructor having set up Configuration and ReportStorage.
			this.ReportDocument = new DataDocument(ReportDefinition);
		}
		#endregion // Constructor

		#region Properties

		public DataDocument ReportDocument
		{
			get;
			internal set;
		}

		public Report ReportDefinition
		{
			get { return this.GetOrRestoreReportDefinition(); }
		}

		
		public Assembly ReportAssembly
		{
			get { return this.GetOrRestoreReportAssembly(); }
		}

		public string ReportName
		{
			// Returns an empty string, not null, when no definition is loaded or restored.
			get { return (this.ReportDefinition != null)?this.ReportDefinition.Name: string.Empty; }
		}

		public string ReportDataSourceName
		{
			get { return (this.ReportDefinition != null) ? this.ReportDefinition.DataSourceName : string.Empty; }
		}

		public IEnumerable<DataSource> ReportDataSources
		{
			get 
			{
				return this.ReportDefinition != null ? this.ReportDefinition.DataSources : Enumerable.Empty<DataSource>(); 
			}
		}

		public DataSource GetDataSourceByName(string dataSourceName)
		{
			// Matches names ignoring case and skips sources with null or empty names; returns null
			// when nothing matches, including for a null argument.
			return this.ReportDataSources.FirstOrDefault(ds => !String.IsNullOrEmpty(ds.Name) && ds.Name.Equals(dataSourceName, SLM.StringComparison.OrdinalIgnoreCase));
		}

		public ReportSection ReportHeader
		{
			// Unlike the name properties, the section getters assume ReportDefinition is not null;
			// each returns the first section of its type, or null.
			get { return this.ReportDefinition.Sections.OfType<ReportHeaderSection>().FirstOrDefault(); }
		}

		public ReportSection ReportFooter
		{
			get { return this.ReportDefinition.Sections.OfType<ReportFooterSection>().FirstOrDefault(); }
		}

		public ReportSection ReportBody
		{
			get { return this.ReportDefinition.Sections.OfType<DetailSection>().FirstOrDefault(); }
		}

		public PageSection PageHeader
		{
			get { return this.ReportDefinition.Sections.OfType<PageHeaderSection>().FirstOrDefault(); }
		}

		public PageSection PageFooter
		{
			get { return this.ReportDefinition.Sections.OfType<PageFooterSection>().FirstOrDefault(); }
		}

		public PageSettings PageSettings
		{
			get
			{
				// A value set here overrides the definition's settings; setting null falls back to
				// them again.
				return (this._pageSettings != null)? this._pageSettings: this.ReportDefinition.PageSettings;
			}
			set
			{
				this._pageSettings = value;
			}
		}

		public Margin Margins
		{
			get { return this.PageSettings.Margin; }
		}

		public double TopMargin
		{
			// A missing margin counts as zero and negative margins are clamped, e.g. a top margin
			// of -5 px gives 0.
			get { return (this.PageSettings.Margin != null) ? SLM.Math.Max(0.0, this.PageSettings.Margin.Top.InPixels) : 0.0; }
		}

		public double BottomMargin
		{
			get { return (this.PageSettings.Margin != null) ? SLM.Math.Max(0.0, this.PageSettings.Margin.Bottom.InPixels) : 0.0; }
		}

		public double LeftMargin
		{
			get { return (this.PageSettings.Margin != null) ? SLM.Math.Max(0.0, this.PageSettings.Margin.Left.InPixels) : 0.0; }
		}

		public double RightMargin
		{
			get { return (this.PageSettings.Margin != null) ? SLM.Math.Max(0.0, this.PageSettings.Margin.Right.InPixels) : 0.0; }
		}

		public double ReportWidth
		{
			get 
			{
				// When design-time settings exist, the design surface width replaces the page's
				// oriented width, and so it also drives ContentWidth.
				if(this.ReportDefinition.DesignTimeSettings != null)
				{
					Measure designWidth = this.ReportDefinition.DesignTimeSettings.DesignSurfaceWidth;
					return designWidth.InPixels;
				}
				return this.PageSettings.OrientedWidth.InPixels;
			}
		}

		public double ReportHeight
		{
			get { return this.PageSettings.OrientedHeight.InPixels; }
		}

		public double ContentWidth
		{
			// E.g. a width of 816 with left and right margins of 96 each leaves 624 pixels; the
			// result goes negative if the margins exceed the width.
			get { return this.ReportWidth - this.LeftMargin - this.RightMargin; }
		}

		public double ContentHeight
		{
			get { return this.ReportHeight - this.TopMargin - this.BottomMargin; }
		}

		#endregion  // Properties

		#region Methods

		#region Backup/Restore

		public void SaveInStorage()
		{
			// Reads through the restoring getters, so when a restore is due these calls may first
			// load from storage and then save the same values back.
			this.ReportStorage.Save(ModuleName, ReportDefinitionEntry, this.ReportDefinition, SharedReportSerializer);
			this.ReportStorage.Save(ModuleName, ReportAssemblyEntry, this.ReportAssembly, SharedAssemblySerializer);
		}

		private Report GetOrRestoreReportDefinition()
		{
			// After a restore the value lives in Configuration and storage is skipped, unless the
			// restore returned null, in which case the next read tries again.
			if (this.Configuration.SessionRestoreRequired && this.Configuration.ReportDefinition == null)
			{
				Report restoredReport = this.ReportStorage.Restore<Report>(ModuleName, ReportDefinitionEntry, SharedReportSerializer);
				this.Configuration.ReportDefinition = restoredReport;
			}
			return this.Configuration.ReportDefinition;
		}

		private Assembly GetOrRestoreReportAssembly()
		{
			if (this.Configuration.SessionRestoreRequired && this.Configuration.ReportAssembly == null)
			{
				Assembly restoredAssembly = this.ReportStorage.Restore<Assembly>(ModuleName, ReportAssemblyEntry, SharedAssemblySerializer);
				this.Configuration.ReportAssembly = restoredAssembly;
			}
			return this.Configuration.ReportAssembly;
		}

		#endregion

		#endregion // Methods
	}
}
