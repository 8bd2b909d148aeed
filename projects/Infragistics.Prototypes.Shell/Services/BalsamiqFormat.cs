/*
 * Exposes a BalsamiqReader through IFormat, turning Balsamiq mockup text into a DataCollection of
 * DataObject sized to the view. The text can be given directly or read from a file. Images the
 * reader meets go to a nested service, which copies existing files into the active project's
 * images folder.
 */
using System.IO;
using Infragistics.Prototypes.Formats.Balsamiq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Shell.Services
{
	public class BalsamiqFormat : IFormat
	{
		private readonly BalsamiqReader _reader;

		public BalsamiqFormat(IEnvironmentServices environmentServices, IImageServices imageServices)
		{
			_reader = new BalsamiqReader(new ImportBalsamiqImageService(environmentServices, imageServices), new MockupPositioning());
		}

		public bool Supports(string value)
		{
			return _reader.Supports(value);
		}

		public DataCollection<DataObject> LoadFromString(string value, Dimensions viewSize)
		{
			return _reader.LoadFromString(value, viewSize, null);
		}

		public DataCollection<DataObject> LoadFromFile(string fileName, Dimensions viewSize)
		{
			// Only file loads pass a name on to the reader; string loads pass null.
			return _reader.LoadFromString(File.ReadAllText(fileName), viewSize, fileName);
		}

		private class ImportBalsamiqImageService : IBalsamiqImageService
		{
			private readonly IEnvironmentServices _environmentServices;
			private readonly IImageServices _imageServices;

			public ImportBalsamiqImageService(IEnvironmentServices environmentServices, IImageServices imageServices)
			{
				_environmentServices = environmentServices;
				_imageServices = imageServices;
			}

			public DocRef AddImage(string fullPath)
			{
				// A path with no file behind it is kept as a bare DocRef instead of failing the
				// import.
				if (!File.Exists(fullPath))
				{
					return new DocRef(fullPath);
				}

				return _imageServices.AddNewImageToImagesFolder(new FileInfo(fullPath), _environmentServices.ActiveProject);
			}
		}
	}
}
