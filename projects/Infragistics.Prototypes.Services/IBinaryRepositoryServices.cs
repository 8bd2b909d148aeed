using System.IO;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// Document binary data services.
	/// </summary>
	public interface IBinaryRepositoryServices
	{
		/// <summary>
		/// Retreives document binary.
		/// </summary>
		/// <param name="reference">Document references.</param>
		/// <param name="callback">Callback to notify.</param>
		void LoadBinary(DocRef reference, AsyncCallback<byte[]> callback);

		/// <summary>
		/// Asynchronosly stores document binary.
		/// </summary>
		/// <param name="reference">Document references.</param>
		/// <param name="data">Document binary data.</param>
		/// <param name="callback">Callback to notify.</param>
		void SaveBinary(DocRef reference, byte[] data, AsyncCallback callback);
		
		/// <summary>
		/// Asynchronosly stores document binary.
		/// </summary>
		/// <param name="reference">Document references.</param>
		/// <param name="stream">Stream with document binary data.</param>
		/// <param name="length">Length of the stream.</param>
		/// <param name="callback">Callback to notify.</param>
		void SaveBinary(DocRef reference, Stream stream, int length, AsyncCallback callback);
	}
}
