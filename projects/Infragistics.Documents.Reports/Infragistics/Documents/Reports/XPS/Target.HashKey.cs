/*
 * A key made of a page and an x, y position with value equality, so that two keys built separately
 * for the same point compare equal in a hashed collection.
 */
using System;


namespace Infragistics.Documents.Reports.XPS
{
    partial class Target
    {
        public class HashKey
        {
            #region Fields

            private XpsPage _page;
            private float _x;
            private float _y;

            #endregion // Fields

            #region Constructor

            public HashKey(XpsPage page, float x, float y)
            {
                if (page == null)
                    throw new ArgumentNullException("page");

                _page = page;
                _x = x;
                _y = y;
            }

            #endregion // Constructor

            #region Properties

            public XpsPage Page
            {
                get { return _page; }
            }

            public float X
            {
                get { return _x; }
            }

            public float Y
            {
                get { return _y; }
            }

            #endregion // Properties

            #region Methods

            #region Public

            /// <summary>
            /// Equal only to another HashKey with the same page under == and exactly equal float
            /// coordinates; no tolerance is applied.
            /// </summary>
            public override bool Equals(object key)
            {
                if (key == null)
                    return false;
                else if (key == this)
                    return true;
                else
                {
                    if (key is HashKey)
                    {
                        HashKey k = (HashKey)key;
                        if (_page == k.Page && _x == k.X && _y == k.Y)
                            return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// XOR of the three hash codes does not depend on order, so swapping the x and y values
            /// gives the same hash, though Equals still tells those keys apart.
            /// </summary>
            public override int GetHashCode()
            {
                return _page.GetHashCode() ^ _x.GetHashCode() ^ _y.GetHashCode();
            }

            #endregion // Public

            #endregion // Methods
        }
    }
}
