/*
 * Offers to convert the open view to the iOS 7 pack. It listens for pack changes, and when IOS7 is
 * chosen and the converter accepts the current view, it shows a notice in the actions bar. The
 * notice's Convert command runs the conversion as one named edit with reload and then removes the
 * notice. Dismiss, or switching to any other pack, removes it as well. Dispose unsubscribes from
 * the pack manager, and ThemeStrategy answers the converter's theme questions using
 * ControlInitServices.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.IOS.Model.Converter;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.IOS.Design.Converter
{
    public class PackConverter : IDisposable
    {
        readonly IViewDesignerShellServices _viewDesignerShellServices;
        readonly SceneEditorServices _sceneEditorServices;
        readonly PackManager _packManager;
        readonly ConvertToIOS7NoticeViewModel _noticeViewModel;
        readonly ConverterToIOS7 _converter;
        /// <summary>
        /// The notice currently shown, or null when none is; Dismiss depends on null meaning
        /// nothing to remove.
        /// </summary>
        IDesignerNotice _convertNotice;

        public PackConverter(IViewDesignerShellServices viewDesignerShellServices, ControlInitServices themeServices,
            SceneEditorServices sceneEditorServices, PackManager packManager, ResourceRegistry resourceRegistry)
        {
            _viewDesignerShellServices = viewDesignerShellServices;
            _sceneEditorServices = sceneEditorServices;
            _packManager = packManager;
            // Undone in Dispose.
            _packManager.SelectedPackChanged += OnSelectedPackChanged;

            _noticeViewModel = new ConvertToIOS7NoticeViewModel();
            // The notice is shown expanded.
            _noticeViewModel.IsExpanded = true;
            _noticeViewModel.Convert = new DelegateCommand(Convert);
            _noticeViewModel.Dismiss = new DelegateCommand(Dismiss);

            _converter = new ConverterToIOS7(new ThemeStrategy(themeServices));

            // Registers the notice resources with the resource registry.
            resourceRegistry.Register(Module.Instance, "Converter/ConverterNotices.xaml");
        }

        public void Dispose()
        {
            _packManager.SelectedPackChanged -= OnSelectedPackChanged;
        }

        void OnSelectedPackChanged(object sender, EventArgs e)
        {
            if (_packManager.SelectedPack == ControlPack.IOS7)
            {
                if (_converter.CanConvert(_sceneEditorServices.View))
                {
                    // The handle is kept so that Dismiss can remove this notice later.
                    _convertNotice = _viewDesignerShellServices.AddNotice(NotificationArea.ActionsBar, _noticeViewModel);
                }
            }
            else
            {
                // Any pack other than IOS7 removes a pending notice.
                Dismiss();
            }
        }

        void Convert()
        {
            // The converter's Convert runs inside one edit named by the transaction text, after
            // which the screen is reloaded.
            _sceneEditorServices.EditScreenAndReload(SR.TransactionConvertToIOS7, _converter.Convert);
            Dismiss();
        }

        void Dismiss()
        {
            // When no notice is shown this does nothing, and clearing the handle makes repeat
            // calls do nothing too.
            if (_convertNotice != null)
            {
                _viewDesignerShellServices.RemoveNotice(_convertNotice);
                _convertNotice = null;
            }
        }

        /// <summary>
        /// Forwards both theme queries to ControlInitServices.
        /// </summary>
        class ThemeStrategy : IConverterThemeStrategy
        {
            readonly ControlInitServices _themeServices;

            public ThemeStrategy(ControlInitServices themeServices)
            {
                _themeServices = themeServices;
            }

            public bool HasThemeApplied(DataObject obj)
            {
                return _themeServices.HasThemeApplied(obj);
            }
            public bool IsThemedProperty(DataType dataType, DataProperty property)
            {
                return _themeServices.IsThemedProperty(dataType, property);
            }
        }
    }
}
