using Infragistics.Prototypes.Extensions;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Keeps two separate notice lists, one per toolbox tab. AddNotice and RemoveNotice work on the
    /// UI elements tab, and the ScreenPart variants work on the screen parts tab.
    /// </summary>
    public class ViewDesignerToolboxViewModel : ViewModelBase
    {
        private readonly NoticesToolboxViewModel _uiElementsToolboxViewModel;

        private readonly NoticesToolboxViewModel _screenPartsToolboxViewModel;

        public ViewDesignerToolboxViewModel()
        {
            _uiElementsToolboxViewModel = new NoticesToolboxViewModel();
            _screenPartsToolboxViewModel = new NoticesToolboxViewModel();
        }

        public NoticesToolboxViewModel UiElementsToolboxViewModel
        {
            get { return _uiElementsToolboxViewModel; }
        }
        public NoticesToolboxViewModel ScreenPartsToolboxViewModel
        {
            get { return _screenPartsToolboxViewModel; }
        }

        /// <summary>
        /// Adds a notice in the toolbox panel
        /// </summary>
        /// <param name="notice">The notice object to add</param>
        public void AddNotice(ViewModelBase notice)
        {
            _uiElementsToolboxViewModel.AddNotice(notice);
        }

        /// <summary>
        /// Removes a notice from the toolbox panel
        /// </summary>
        /// <param name="notice">The notice object to remove</param>
        public bool RemoveNotice(ViewModelBase notice)
        {
            // This removes only from the UI elements list. A notice added through
            // AddScreenPartNotice went into the other list and has to be removed with
            // RemoveScreenPartNotice.
            return _uiElementsToolboxViewModel.RemoveNotice(notice);
        }

        /// <summary>
        /// Adds a notice in the toolbox panel
        /// </summary>
        /// <param name="notice">The notice object to add</param>
        public void AddScreenPartNotice(ViewModelBase notice)
        {
            _screenPartsToolboxViewModel.AddNotice(notice);
        }

        /// <summary>
        /// Removes a notice from the toolbox panel
        /// </summary>
        /// <param name="notice">The notice object to remove</param>
        public bool RemoveScreenPartNotice(ViewModelBase notice)
        {
            return _screenPartsToolboxViewModel.RemoveNotice(notice);
        }
    }
}
