/*
 * ColorMatrix exposes only the five diagonal entries, Matrix00, Matrix11, Matrix22, Matrix33 and
 * Matrix44, as properties. An instance is passed to ImageAttributes.SetColorMatrix.
 */
namespace System.Drawing.Imaging
{
    internal class ColorMatrix
    {
        public int Matrix00
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public int Matrix11
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public int Matrix22
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Matrix33 is the only entry typed float; the other four are int, so only this one can
        /// hold a fraction such as 0.5.
        /// </summary>
        public float Matrix33
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public int Matrix44
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }
    }
}
