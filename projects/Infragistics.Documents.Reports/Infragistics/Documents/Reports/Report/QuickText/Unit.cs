/*
 * Defines the base for text units, each carrying a width and an extra width that callers set, with
 * the concrete kind told apart through the abstract Type. EOL marks a line end and, like Space,
 * carries no data of its own.
 */
using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.QuickText
{
    internal abstract class Unit
    {
        #region Public Interface

        protected float _width;
        protected float _extraWidth;

        #endregion

        public float ExtraWidth
        {
            get
            {
                return _extraWidth;
            }
            set
            {
                _extraWidth = value;
            }
        }

        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        #region Internal Interface

        /// <summary>
        /// Callers can branch on this value instead of testing the runtime class.
        /// </summary>
        public abstract UnitType Type { get; }

        #endregion
    }

    internal class EOL : Unit
    {
        #region Internal Interface

        public override UnitType Type
        {
            get
            {
                return UnitType.EOL;
            }
        }

        #endregion
    }
}
