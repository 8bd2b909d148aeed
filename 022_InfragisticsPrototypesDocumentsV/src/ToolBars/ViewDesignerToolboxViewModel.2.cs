/*
 * Owns two NoticesToolboxViewModel instances, one for UI elements and one for screen parts, both
 * created in the constructor and exposed read-only. AddNotice and RemoveNotice go to the UI
 * elements toolbox. AddScreenPartNotice and RemoveScreenPartNotice go to the screen parts toolbox.
 * Each Remove method returns the inner result unchanged.
 */
using System.Windows;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ViewDesignerToolboxViewModel : ViewModelBase
    {
        #region Private Members


        /// <summary>
        /// Both fields are readonly, so the instances returned by the properties never change,
        /// though each one's Notifications can.
        /// </summary>
        private readonly NoticesToolboxViewModel _uiElementsToolboxViewModel;
        private readonly NoticesToolboxViewModel _screenPartsToolboxViewModel;
        #endregion

        #region Constructor

        public ViewDesignerToolboxViewModel()
        {
            _uiElementsToolboxViewModel = new NoticesToolboxViewModel();
            _screenPartsToolboxViewModel = new NoticesToolboxViewModel();
        }

        #endregion

        #region Properties

        public NoticesToolboxViewModel UiElementsToolboxViewModel
        {
            get { return _uiElementsToolboxViewModel; }
        }

        public NoticesToolboxViewModel ScreenPartsToolboxViewModel
        {
            get { return _screenPartsToolboxViewModel; }
        }

        #endregion


        #region Public Methods

       
        /// <summary>
        /// Unqualified notice calls reach only the UI elements toolbox, so a notice added here is
        /// not found by RemoveScreenPartNotice.
        /// </summary>
        public void AddNotice( DesignerNoticeViewModel notice )
        {
            _uiElementsToolboxViewModel.AddNotice( notice );
        }


        public bool RemoveNotice( DesignerNoticeViewModel notice )
        {
            return _uiElementsToolboxViewModel.RemoveNotice( notice );
        }

        public void AddScreenPartNotice( DesignerNoticeViewModel notice )
        {
            _screenPartsToolboxViewModel.AddNotice( notice );
        }


        public bool RemoveScreenPartNotice( DesignerNoticeViewModel notice )
        {
            return _screenPartsToolboxViewModel.RemoveNotice( notice );
        }


        #endregion

    }
}
