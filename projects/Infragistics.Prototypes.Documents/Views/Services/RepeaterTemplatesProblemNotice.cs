/*
 * Holds a list of repeater state items that starts empty with the notice; the property always
 * returns that same list for callers to fill and read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class RepeaterTemplatesProblemNotice
    {
        private readonly List<RepeaterStateItem> _repeaterStateItems;
        public RepeaterTemplatesProblemNotice()
        {
            _repeaterStateItems = new List<RepeaterStateItem>();
        }
        public List<RepeaterStateItem> RepeaterStateItems
        {
            get { return _repeaterStateItems; }
        }
    }
}
