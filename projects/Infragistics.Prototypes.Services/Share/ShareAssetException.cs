/*
 * Exception for a share that failed on one file. It is reported as a Share operation with the
 * AssetMaxRequestLengthExceeded error and keeps the file name for callers.
 */
namespace Infragistics.Prototypes.Services.Share
{
    public class ShareAssetException : ShareOperationException<ShareError>
    {
        private readonly string _fileName;

        public ShareAssetException(string fileName)
            : base(string.Format("Share of file '{0}' failed.", fileName), ShareOperation.Share, ShareError.AssetMaxRequestLengthExceeded, (string)null)
        {
            _fileName = fileName;
        }

        public string FileName
        {
            get { return _fileName; }
        }
    }
}
