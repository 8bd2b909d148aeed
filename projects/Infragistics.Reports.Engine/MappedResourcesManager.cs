/*
 * Turns resource bytes or local files into URLs under the current session, and turns such URLs
 * back into bytes. MappedUrlFromResource stores the bytes in report storage under a fresh counter
 * id and puts that id into the URL. ResourceFromMappedUrl parses the id back out of the URL and
 * restores the bytes. MappedUrlFromFile reads a rooted file once and caches its URL by path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Infragistics.Reports.Engine
{
	[Export(typeof(IEngineService))]
	[ExportMetadata("ServiceType", typeof(IMappedResourcesManager))]
	internal class MappedResourcesManager : ServiceModelFacade<IMappedResourcesManager>, IMappedResourcesManager
	{
		private const string ModuleName = "RESOURCES";
		private const string EntryKey = "ITEM";
		private const string HandlerMapping = "igrResource";
		private int _resourcesCount;
		private readonly IDictionary<string, string> _fileToId = new Dictionary<string, string>();

		[ImportingConstructor]
		public MappedResourcesManager(IServiceModelManager serviceModel) : base(serviceModel) { }

		public string MappedUrlFromResource(byte[] resourceBytes, string format, bool asAttachment)
		{
			// Interlocked keeps ids unique across threads; the first id handed out is 1.
			var id = Interlocked.Increment(ref _resourcesCount);
			ReportStorage.Save(ModuleName, EntryKey, id, resourceBytes);
			// Example: root "r/", session "s", format "pdf", id 3 and attachment true give
			// "r/s/pdf.3.True.igrResource"; ResourceFromMappedUrl relies on the id being the
			// second dot-separated part of the last segment.
			return string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}.{3}.{4}.{5}", ServerUri.OriginalString.TrimEnd('/'), SessionId, format, id, asAttachment, HandlerMapping);
		}

		public string MappedUrlFromFile(string resourceFilePath, string format, bool asAttachment)
		{
			if (!Path.IsPathRooted(resourceFilePath))
			{
				// A relative path is returned unchanged and nothing is stored.
				return resourceFilePath;
			}
			if (!File.Exists(resourceFilePath))
			{
				return string.Empty;
			}
			lock (_fileToId)
			{
				// The cache key is the path alone, so later calls for the same path return the URL
				// built by the first call, whatever format or attachment flag they pass.
				if(!_fileToId.ContainsKey(resourceFilePath))
					_fileToId[resourceFilePath] = MappedUrlFromResource(File.ReadAllBytes(resourceFilePath), format, asAttachment);
				return _fileToId[resourceFilePath];
			}
		}

		public byte[] ResourceFromMappedUrl(string mappedUrl)
		{
			Infragistics.Reports.DataContract.NotNull(mappedUrl, "mappedUrl");
			// For "r/s/pdf.3.True.igrResource" the last segment splits into pdf, 3, True and
			// igrResource, and index 1 gives id 3.
			var index = int.Parse(mappedUrl.Substring(mappedUrl.LastIndexOf('/') + 1).Split('.')[1], CultureInfo.InvariantCulture);
			return ReportStorage.Restore<byte[]>(ModuleName, EntryKey, index);
		}

		public bool CanUseLocalStorage { get { return ReportStorage is ILocalStorage; } }

		/// <summary>
		/// Saves resource to file that is created by ILocalStorage.
		/// </summary>
		/// <param name="resourceBytes">Data that will be written to the file.</param>
		/// <returns>Path to the created file.</returns>
		public string SaveResourceToFile(byte[] resourceBytes)
		{
			// Check CanUseLocalStorage first, because this cast throws when the storage is not an
			// ILocalStorage.
			return ((ILocalStorage)ReportStorage).ToFile(resourceBytes);
		}

		private Uri ServerUri
		{
			get
			{
				// VirtualRoot is used whenever it is set, and ServerUri only when it is null.
				return Configuration.VirtualRoot ?? Configuration.ServerUri;
			}
		}

		private string SessionId
		{
			get { return Configuration.SessionId; }
		}
	}
}
