using System.IO;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
	/// <summary>
	/// Null implementation for document <see cref="IBinaryRepositoryServices"/>.
	/// </summary>
	public class NullBinaryRepositoryServices : IBinaryRepositoryServices
	{
		/// <summary>
		/// Retreives document binary.
		/// </summary>
		/// <param name="reference">Document reference.</param>
		/// <param name="callback">Callback to notify.</param>
		public void LoadBinary(DocRef reference, AsyncCallback<byte[]> callback)
		{
			// Every load fails, so callers always take their missing-document path; the callback
			// is invoked synchronously before this method returns.
			callback.Error(ServiceError.DocumentDoesNotExist);
		}

		/// <summary>
		/// Asynchronosly stores document binary.
		/// </summary>
		/// <param name="reference">Document reference.</param>
		/// <param name="data">Document binary data.</param>
		/// <param name="callback">Callback to notify.</param>
		public void SaveBinary(DocRef reference, byte[] data, AsyncCallback callback)
		{
			// Saving is refused rather than silently dropped, so callers never believe data was
			// persisted.
			callback.Error(ServiceError.NotSupported);
		}
		
		/// <summary>
		/// Asynchronosly stores document binary.
		/// </summary>
		/// <param name="reference">Document reference.</param>
		/// <param name="stream">Stream with document binary data.</param>
		/// <param name="length">Length of the stream.</param>
		/// <param name="callback">Callback to notify.</param>
		public void SaveBinary(Model.DocRef reference, Stream stream, int length, AsyncCallback callback)
		{
			// The stream is neither read nor disposed here, unlike the in-memory store; the caller
			// keeps ownership.
			callback.Error(ServiceError.NotSupported);
		}
	}
}
