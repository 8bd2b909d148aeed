/*
 * Holds an EncoderParameter array through Param; its only constructor throws an Exception, so no
 * instance can be built.
 */
namespace System.Drawing.Imaging
{
    internal class EncoderParameters
    {
        private EncoderParameter[] _param;

        public EncoderParameter[] Param {
            get { return _param; }
            set { _param = value; }
        }

        public EncoderParameters(int count)
        {
            throw new Exception("Silverlight incompatible");
        }
    }
}
