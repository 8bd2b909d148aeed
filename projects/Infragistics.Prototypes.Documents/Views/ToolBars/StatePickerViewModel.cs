/*
 * Holds a screen part name and a states-flow view model for picking a state, and passes its own
 * bind and unbind on to that flow model whenever one is set.
 */
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class StatePickerViewModel : ViewModelBase
    {
        private string _screenPartName;
        private StatesFlowBoundViewModel _stateFlowViewModel;

        protected override void OnBind()
        {
            base.OnBind();
            // The flow model may be null, so binding is skipped then; one assigned later is not
            // bound by this method.
            if (StateFlowViewModel != null)
            {
                StateFlowViewModel.Bind();
            }
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();
            // The base unbinds first here, the reverse of the order in OnBind.
            if (StateFlowViewModel != null)
            {
                StateFlowViewModel.Unbind();
            }
        }

        public DelegateCommand AddNewScreenPartState { get; set; }

        public string ScreenPartName {
            get { return _screenPartName; }
            set { SetValue(ref _screenPartName, value, "ScreenPartName"); }
        }

        public StatesFlowBoundViewModel StateFlowViewModel
        {
            get { return _stateFlowViewModel; }
            // The name string passed to SetValue must match the property name.
            set { SetValue(ref _stateFlowViewModel, value, "StateFlowViewModel"); }
        }

    }

}
