/*
 * Exception for share-service failures that carries a ShareServiceResult code through the
 * UserException<ShareServiceResult> base class, with or without an inner exception.
 */
using System;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.Share
{
    public class ShareServiceException : UserException<ShareServiceResult>
    {
        public ShareServiceException(string message, ShareServiceResult error) : base(message, error)
        {
        }

        public ShareServiceException(string message, Exception innerException, ShareServiceResult error)
            : base(message, innerException, error)
        {
        }
    }
}
