/*
 * Holds one screen-width breakpoint preset: its label, device text, icon data, shortcut action,
 * the typical width and the lower width bound. Only IsSelected goes through the base class's
 * SetValue; all other properties are plain auto-properties.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Services;

    public class FormFactorPreset : ViewModelBase
    {
        #region Props
        public string Name{ get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public string Device { get; set; }
        public ShortcutAction ShortcutAction { get; set; }

        public int UsualWidth { get; set; }
        public int MinWidth { get; set; }
        
        public DelegateCommand Selected { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.SetValue(ref _isSelected, value); }
        }
        #endregion
    }
}
