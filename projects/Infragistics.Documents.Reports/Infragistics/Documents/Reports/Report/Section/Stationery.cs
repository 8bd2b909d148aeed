/*
 * A panel that is measured onto pages behind the regular content, selected per page by its index
 * in the section's stationery list. Repeat defaults to true. When Section.AddPage uses a repeating
 * stationery, it appends that stationery to its working list, so the same panel is reached again
 * at the following page indexes. Process visits the panel and then each child element, and closes
 * with Exit.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Section
    {
	class Stationery : Panel, IStationery
        {
        // INITIALIZERS ---------------------------------------------------------

        #region Stationery

        public Stationery(Report report) : base(report)
            {
            // A repeating stationery is the default, so one added stationery carries on to the
            // following pages.
            this._repeat = true;
            }

        #endregion

        // FIELDS ---------------------------------------------------------------

        private Boolean _repeat;

        // PROPERTIES -----------------------------------------------------------

        #region Repeat

        public Boolean Repeat
            {
            get
                {
                return this._repeat;
                }
            set
                {
                this._repeat = value;
                }
            }

        #endregion

        // PROCESS METHODS ------------------------------------------------------

        #region Process

        public override void Process(Visitor visitor)
            {
            visitor.Process(this);
            foreach (Element element in this._content)
                element.Process(visitor);
            visitor.Exit(this);
            }

        #endregion

        // IDENTIFICATION METHODS -----------------------------------------------

        #region Type

        public override ElementType Type
            {
            get { return ElementType.Stationery; }
            }

        #endregion
        }
	}
