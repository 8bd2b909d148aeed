/*
 * Builds fragments by adding sections to the current fragment, where the flag closes it, within
 * maximum width and height and the current available space. Keeps fragments by position and as a
 * sequence, walks them with MoveNext, raises FragmentAddedHanlder for additions, and holds the
 * page header and footer sections apart.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Gathers the processed sections into fragments (page-high runs of sections) and keeps them.
    /// </summary>
    internal interface IFragmentsManager : IEngineService
    {
        int TotalFragments { get; }

        Section PageHeader { get; set; }

        Section PageFooter { get; set; }

        Fragment GetFragment(int position);

        IEnumerable<Fragment> AllFragments { get; }

        void SaveFragment(Fragment fragment);

        event EventHandler<FragmentAvailableEventArgs> FragmentAddedHanlder;

        double MaximumFragmentWidth { get; }

        double MaximumFragmentHeight { get; }

        Fragment CurrentFragment { get; }

        double CurrentFragmentHeight { get; }

        Rectangle CurrentFragmentAvailableSpace { get; }

        /// <summary>
        /// closeFragment ends the current fragment after this section, so the next section starts a
        /// new one.
        /// </summary>
        void AddToCurrentFragment(Section section, bool closeFragment);

        void Finish();

        void Reset();

        bool MoveNext();

        void Finished();
    }
}
