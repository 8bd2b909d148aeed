/*
 * Wraps one SortType choice for a list item; its display label is recomputed on every read through
 * SortOptionsConverter.TypedConvert.
 */
using System.Windows;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class SortOptionItemViewModel : ViewModelBase
    {
        public SortType SortOption { get; set; }

        public string SortOptionName
        {
            get
            {
                return SortOptionsConverter.TypedConvert(this.SortOption);
            }
        }
    }
}
