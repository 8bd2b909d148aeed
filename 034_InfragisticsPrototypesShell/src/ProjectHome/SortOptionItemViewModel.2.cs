/*
 * Pairs a sort option with the label SortOptionsConverter produces for it, so a list can show the
 * options by name.
 */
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
