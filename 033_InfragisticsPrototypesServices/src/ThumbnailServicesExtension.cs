using Infragistics.Prototypes.Model;
using System;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// <see cref="IThumbnailServices"/> extension methods.
	/// </summary>
	public static class ThumbnailServicesExtension
    {
		/// <summary>
		/// Asynchronous request to retreive a thumbnail image for the document.
		/// </summary>
		/// <param name="thumbnailServices">Services to extend.</param>
		/// <param name="reference">Document reference.</param>
		/// <param name="options">Thumbnail rendering options.</param>
		/// <returns>Task that yields thumbnail image bytes.</returns>
		public static async System.Threading.Tasks.Task<byte[]> GetThumbnailBytesAsync(this IThumbnailServices thumbnailServices, DocRef reference, ThumbnailRenderOptions options)
		{
			// Adapt hands the lambda a callback and exposes its completion as a Task; awaiting it
			// yields the bytes passed to Ok or rethrows the error passed to Error.
			return await AsyncCallbackExtensions.Adapt<byte[]>(m => thumbnailServices.GetThumbnailBytes(reference, options, m)).Task;
		}
	}
}
