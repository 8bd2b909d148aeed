/*
 * Plain data holder that pairs a ControlCategory key with a display name and an integer index,
 * with no logic of its own.
 */
using System;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ControlCategoryMetadata
    {
        public string DisplayName
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        public ControlCategory Key
        {
            get;
            set;
        }
    }
}
