using System.Collections.Generic;
using System.IO;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
	/// <summary>
	/// In-memory implementation for document <see cref="IBinaryRepositoryServices"/>.
	/// </summary>
	public class MemoryBinaryRepositoryServices : IBinaryRepositoryServices
	{
		/// <summary>
		/// Holds the caller's arrays as given, so later changes to a saved array show up in later
		/// loads. Lookups depend on DocRef equality and hashing.
		/// </summary>
		private readonly Dictionary<DocRef, byte[]> _files = new Dictionary<DocRef, byte[]>();
		
		/// <summary>
		/// Retreives document binary.
		/// </summary>
		/// <param name="reference">Document reference.</param>
		/// <param name="callback">Callback to notify.</param>
		public void LoadBinary(DocRef reference, AsyncCallback<byte[]> callback)
		{
			byte[] data;
			if(_files.TryGetValue(reference, out data))
			{
				callback.Ok(data);
				return;
			}

			// A missing document reports a plain IOException, not
			// ServiceError.DocumentDoesNotExist as the null store does.
			callback.Error(new System.IO.IOException());
		}

		/// <summary>
		/// Asynchronosly stores document binary.
		/// </summary>
		/// <param name="reference">Document reference.</param>
		/// <param name="data">Document binary data.</param>
		/// <param name="callback">Callback to notify.</param>
		public void SaveBinary(DocRef reference, byte[] data, AsyncCallback callback)
		{
			// Indexer assignment overwrites an existing entry, so saving the same reference twice
			// keeps only the last data.
			_files[reference] = data;
			callback.Ok();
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
			// Disposing the reader also closes the caller's stream.
			using (var reader = new BinaryReader(stream))
			{
				// ReadBytes returns fewer than length bytes if the stream ends early; a negative
				// length throws.
				var data = reader.ReadBytes(length);
				this.SaveBinary(reference, data, callback);
			}
		}
	}
}
