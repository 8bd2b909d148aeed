/*
 * Pairs a resource type and numeric id with the memory stream that holds its data. All three are
 * set at construction and are only readable afterward.
 */
using System.IO;

namespace Infragistics.Documents.Reports.Report
{
    internal class Resource
    {
        private ResourceType _type;
        private int _id;
        /// <summary>
        /// The stream reference is stored as given, so the caller that created it shares the same
        /// stream object with this instance.
        /// </summary>
        private MemoryStream _stream;

        #region Resource(type, id, stream)

        public Resource(ResourceType type, int id, MemoryStream stream)
        {
            _type = type;
            _id = id;
            _stream = stream;
        }

        #endregion //Resource

        #region Id

        public int Id
        {
            get { return _id; }
        }

        #endregion //Id

        #region Stream

        public MemoryStream Stream
        {
            get { return _stream; }
        }

        #endregion //Stream

        #region Type

        public ResourceType Type
        {
            get { return _type; }
        }

        #endregion //Type
    }
}
