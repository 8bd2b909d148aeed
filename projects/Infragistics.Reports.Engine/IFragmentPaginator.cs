/*
 * Takes fragments one at a time through ProcessFragment, with a flag on the last one, and reports
 * pages through two events. Reset and Validate prepare and check a run, and two flags adjust the
 * output.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Cuts the fragments into pages.
    /// </summary>
    internal interface IFragmentPaginator : IEngineService
    {
        event EventHandler<PageAvailableEventArgs> PageCreatedHandler;

        event EventHandler<PageAvailableEventArgs> LastPageCreatedHandler;

        bool DebugMode { get; set; }

        bool ExtendSectionsToFillPage { get; set; }

        void Reset();

        void Validate();

        void ProcessFragment(Fragment fragment, bool lastFragment);
    }
}
