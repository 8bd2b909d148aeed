/*
 * Drives the viewport and device toolbar. It turns the platform's tablet, desktop and phone
 * devices into selectable view models and keeps the selected device, orientation, viewport-size
 * preset and canvas-size preset in step with PageViewportServices in both directions. A user
 * choice runs a fixed chain: the matching Change* call pushes it to the services, the preset lists
 * are rebuilt for the device and orientation, and then the viewport and canvas selections are
 * re-matched to the actual sizes. Changes made elsewhere arrive through ViewportChanged and replay
 * the same chain. The shared _insideUpdate flag turns nested pushes into no-ops so a sync never
 * echoes back. The form-factor picker exists only while responsive mode is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Subscribes to four service events when constructed, so Dispose must be called to detach
    /// those handlers and to release every device view model.
    /// </summary>
    public class ViewportPropertiesViewModel : ViewModelBase, IDisposable
    {
        private readonly PlatformInfo _platformInfo;
        /// <summary>
        /// Holds all tablet, then desktop, then phone view models, plus one fallback entry if the
        /// current device is in none of them; UpdateSelectedDevice searches this list by Id.
        /// </summary>
        private readonly List<DeviceViewModel> _devices;
        private readonly List<DeviceViewModel> _tabletDevices;
        private readonly List<DeviceViewModel> _desktopDevices;
        private readonly List<DeviceViewModel> _phoneDevices;
        private readonly ICommand _editStartState;
        private readonly ICommand _clearAllGuidesCommand;
        private ViewDesignerServices _designerServices;
        private DeviceViewModel _selectedDevice;
        private bool _deviceCanBeUpdated;
        private List<SizePreset> _canvasSizes;
        private List<SizePreset> _viewportSizes;
        private SizePreset _selectedCanvasSize;
        private SizePreset _selectedViewportSize;
        private DeviceOrientation _selectedOrientation;
        private bool _isChoosingViewport;
        private bool _isCanvasPickerEnabled;
        /// <summary>
        /// Re-entrancy guard shared by OnViewportChanged and the four Change* methods; while it is
        /// true, those methods skip their service calls, so selections set during a sync are not
        /// pushed back to the services that caused it.
        /// </summary>
        private bool _insideUpdate;
        private bool _responsiveEnabled;
        private FormFactorPickerViewModel _formFactorPicker;

        public ViewportPropertiesViewModel(ViewDesignerServices designerServices, PlatformInfo platformInfo)
        {
            _designerServices = designerServices;
            _platformInfo = platformInfo;

            // Each per-kind list wraps the platform devices in view models whose Parent is this
            // instance; Dispose clears that link.
            _tabletDevices = platformInfo.TabletDevices.Select(d => new DeviceViewModel
            {
                Device = d,
                Name = d.Name,
                DisplayName = d.DisplayName,
                Parent = this
            }).ToList();
            _desktopDevices = platformInfo.DesktopDevices.Select(d => new DeviceViewModel
            {
                Device = d,
                Name = d.Name,
                DisplayName = d.DisplayName,
                Parent = this
            }).ToList();
            // Hidden phone devices are left out of the phone picker and of the combined list.
            _phoneDevices = platformInfo.PhoneDevices
                                        .Where(pd => !pd.IsHidden)
                                        .Select(d => new DeviceViewModel
            {
                Device = d,
                Name = d.Name,
                DisplayName = d.DisplayName,
                Parent = this
            })
                                        .ToList();

            // The combined list reuses the same view model objects as the per-kind lists, so
            // selecting from either refers to one instance.
            _devices = new List<DeviceViewModel>();
            _tabletDevices.ForEach(x => _devices.Add(x));
            _desktopDevices.ForEach(x => _devices.Add(x));
            _phoneDevices.ForEach(x => _devices.Add(x));

            // The current device may be hidden or missing from every list; adding a bare entry for
            // it ensures UpdateSelectedDevice finds a match on the next line, which it needs
            // because it uses First.
            var device = _designerServices.PageViewportServices.CurrentDevice;
            if(_devices.All(d => d.Device != device))
                _devices.Add(new DeviceViewModel { Device = device, Name = device.Name });

            // Setting SelectedDevice here runs the full chain, including ChangeDevice with the
            // current device and the loading of both preset lists, so the lists are filled before
            // anything reads them.
            UpdateSelectedDevice();
            UpdateFormFactorPicker();

            ResponsiveEnabled = _designerServices.ResponsiveServices.IsResponsiveEnabled;
            // The initial value checks only for the root scene; RefreshDeviceCanBeUpdated and
            // EditedStateChanged also require the first key frame.
            DeviceCanBeUpdated = _designerServices.SceneEditorServices.CurrentScene.IsRootScene;
            IsChoosingViewport = DoesPickerStartOpen;

            this._editStartState = new DelegateCommand(OnEditStartState);
            this._clearAllGuidesCommand = new DelegateCommand(OnClearAllGuidesCommand);

            // The notice's Ok action runs the EditStartState command, which moves editing to the
            // default scene's first key frame.
            ViewportEditAtStartNotice =
                new ViewDesignerNoticeViewModel
            { Description = "Viewport / Device can only be changed in the START state.", OkLabel = "OK, Take Me There", Ok = this._editStartState };

            // Called last, after every field and list is set, because the handlers it attaches
            // read the preset lists and the current selection.
            Bind();
        }

        public ViewDesignerNoticeViewModel ViewportEditAtStartNotice { get; set; }

        public FormFactorPickerViewModel FormFactorPicker
        {
            get { return _formFactorPicker; }
            set { SetValue( ref _formFactorPicker, value, "FormFactorPicker" ); }
        }

        public ICommand EditStartState
        {
            get { return _editStartState; }
        }

        public bool IsCanvasPickerEnabled
        {
            get { return _isCanvasPickerEnabled; }
            set { SetValue(ref _isCanvasPickerEnabled, value, "IsCanvasPickerEnabled"); }
        }

        /// <summary>
        /// True only when five things hold: no recovered-documents notification is showing, the
        /// document is new, it is not a duplicate, it was not created from navigation, and the view
        /// still uses its default device. The constructor uses it to decide whether the viewport
        /// picker starts open.
        /// </summary>
        public bool DoesPickerStartOpen 
        {
#pragma warning disable 618
            get { return !_designerServices.EnvironmentServices.IsDocumentsRecoveredNotificationShowing && _designerServices.EnvironmentServices.ActiveDocument.IsNew && _designerServices.View.Device.IsDefault && !_designerServices.EnvironmentServices.ActiveDocument.IsDuplicate && !_designerServices.EnvironmentServices.ActiveDocument.File.WasCreatedFromNavigation; }
#pragma warning restore 618
        }

        public bool DeviceCanBeUpdated
        {
            get { return _deviceCanBeUpdated; }
            set { SetValue(ref _deviceCanBeUpdated, value, "DeviceCanBeUpdated"); }
        }

        public bool IsChoosingViewport
        {
            get { return _isChoosingViewport; }
            set
            {
                SetValue(ref _isChoosingViewport, value, "IsChoosingViewport");
            }
        }

        public bool ResponsiveEnabled
        {
            get { return _responsiveEnabled; }
            set { SetValue(ref _responsiveEnabled, value, "ResponsiveEnabled"); }
        }

        public ViewDesignerServices ViewDesignerServices { get { return _designerServices; } }

        public IEnumerable<DeviceViewModel> DesktopDevices { get { return _desktopDevices; } }

        public IEnumerable<DeviceViewModel> PhoneDevices { get { return _phoneDevices; } }

        public IEnumerable<DeviceViewModel> TabletDevices { get { return _tabletDevices; } }

        public IEnumerable<DeviceViewModel> Devices { get { return _devices; } }

        public List<SizePreset> CanvasSizes
        {
            get { return _canvasSizes; }
            set { SetValue(ref _canvasSizes, value, "CanvasSizes"); }
        }

        public List<SizePreset> ViewportSizes
        {
            get { return _viewportSizes; }
            set { SetValue(ref _viewportSizes, value, "ViewportSizes"); }
        }

        public bool SupportsRulers
        {
            get { return Features.SupportsRulers(); }
        }

        /// <summary>
        /// A Fit preset copies the viewport size to the canvas. A Custom preset only takes over the
        /// previous preset's numbers, because the custom editor applies the size itself. Any other
        /// preset is pushed unchanged. For example, going from a 1024x768 preset to Custom makes
        /// Custom read 1024x768 with no service call.
        /// </summary>
        public SizePreset SelectedCanvasSize
        {
            get { return _selectedCanvasSize; }
            set
            {
                // setting null will cause the combo to flicker as it tries to undo its selection, so just ignore nulls
                if(value == null)
                    return;

                var oldValue = _selectedCanvasSize;
                SetValue(ref _selectedCanvasSize, value, "SelectedCanvasSize");

                if(value.Fit)
                {
                    SizeCanvasToViewport();
                }
                else if(value.Custom)
                {
                    // The values are copied only when coming from a non-custom preset; switching
                    // from Custom to Custom keeps the custom values already there.
                    if(oldValue != null && !oldValue.Custom)
                    {
                        value.Width = oldValue.Width;
                        value.Height = oldValue.Height;
                    }

                    // Editing custom the isentity handles things
                }
                else
                {
                    ChangeCanvasSize(_selectedCanvasSize.Width, _selectedCanvasSize.Height);
                }
            }
        }

        /// <summary>
        /// Unlike the canvas setter, this stores the value before the null check, so null clears
        /// the selection and notifies SelectedDeviceName, but it triggers no service call.
        /// </summary>
        public SizePreset SelectedViewportSize
        {
            get { return _selectedViewportSize; }
            set
            {
                var oldValue = _selectedViewportSize;
                SetValue(ref _selectedViewportSize, value, "SelectedViewportSize", "SelectedDeviceName");

                // setting null will cause the combo to flicker as it tries to undo its selection, so just ignore nulls
                if(value == null)
                    return;

                if(!value.Custom)
                {
                    // A preset size is pushed with its first argument false; a Custom choice takes
                    // the previous selection's numbers, even when that selection was also custom.
                    ChangeViewportSize(false, _selectedViewportSize.Width, _selectedViewportSize.Height);
                }
                else
                {
                    // Editing custom the isentity handles things
                    if(oldValue != null)
                    {
                        value.Width = oldValue.Width;
                        value.Height = oldValue.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the device name carried by the selected viewport preset and falls back to
        /// SelectedDevice.Name when there is no preset or its name is null or empty.
        /// </summary>
        public string SelectedDeviceName
        {
            get
            {
                string name = null;

                if(SelectedViewportSize != null)
                {
                    name = SelectedViewportSize.DeviceName;
                }

                if(String.IsNullOrEmpty(name))
                {
                    name = SelectedDevice.Name;
                }

                return name;
            }
        }

        /// <summary>
        /// The steps run only when the value actually changes, and their order matters: the device
        /// is pushed first, then both preset lists are rebuilt from SelectedDevice, then
        /// orientation is synced (which can rebuild the lists again), and only then are the
        /// viewport and canvas selections matched.
        /// </summary>
        public DeviceViewModel SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                if(SetValue(ref _selectedDevice, value, "SelectedDevice"))
                {
                    if(_selectedDevice != null)
                    {
                        ChangeDevice(_selectedDevice.Device);
                    }

                    LoadCanvasSizes();
                    LoadViewportSizes();
                    UpdateSelectedOrientation();
                    UpdateSelectedViewportSize(SizeContent.Viewbox);
                    UpdateSelectedCanvasSize();

                    // The kind-specific properties and the device name are computed from
                    // _selectedDevice, so they are notified here rather than in their own setters.
                    RaisePropertyChanged("SelectedTabletDevice", "SelectedPhoneDevice", "SelectedDesktopDevice", "SelectedDeviceName");
                }
            }
        }

        /// <summary>
        /// Exposes the selection only when it is a tablet, so each per-kind picker shows a
        /// selection only for its own kind. Null writes are ignored, so a picker that clears itself
        /// after another kind is chosen cannot wipe the selection.
        /// </summary>
        public DeviceViewModel SelectedTabletDevice
        {
            get
            {
                if(_selectedDevice == null || _selectedDevice.Device.Kind != DeviceKind.Tablet)
                    return null;

                return _selectedDevice;
            }
            set
            {
                if(value != null)
                {
                    SelectedDevice = value;
                }
            }
        }

        public DeviceViewModel SelectedPhoneDevice
        {
            get
            {
                if(_selectedDevice == null || _selectedDevice.Device.Kind != DeviceKind.Phone)
                    return null;

                return _selectedDevice;
            }
            set
            {
                if(value != null)
                {
                    SelectedDevice = value;
                }
            }
        }

        public DeviceViewModel SelectedDesktopDevice
        {
            get
            {
                if(_selectedDevice == null || _selectedDevice.Device.Kind != DeviceKind.Desktop)
                    return null;

                return _selectedDevice;
            }
            set
            {
                if(value != null)
                {
                    SelectedDevice = value;
                }
            }
        }

        /// <summary>
        /// The lists are rebuilt before ChangeOrientation because GetAvailableViewports reads
        /// SelectedOrientation. The selections are re-matched afterwards because ChangeOrientation
        /// skips its own re-match when a sync is already in progress.
        /// </summary>
        public DeviceOrientation SelectedOrientation
        {
            get { return _selectedOrientation; }
            set
            {
                if(SetValue(ref _selectedOrientation, value, "SelectedOrientation"))
                {
                    LoadCanvasSizes();
                    LoadViewportSizes();

                    ChangeOrientation(_selectedOrientation);
                    UpdateSelectedViewportSize(SizeContent.Viewbox);
                    UpdateSelectedCanvasSize();
                }
            }
        }

        /// <summary>
        /// Each get builds a new one-node array around the live content object; raising
        /// PropertyChanged for it gives bound editors the current view's object after an edit-state
        /// change or an undo.
        /// </summary>
        public ICollection<DataObjectTreeNode> CanvasElement
        {
            get
            {
                // a single enty means treat this entity like a stand alone entity (as opposed to part of a nested entity)
                return new [] { new DataObjectTreeNode(null, SizeContent, null, null) };
            }
        }

        public ICollection<DataObjectTreeNode> LayoutGridElement
        {
            get
            {
                return new [] { new DataObjectTreeNode(null, SizeContent.LayoutGrid, null, null) };
            }
        }

        /// <summary>
        /// Wraps the current view itself rather than its content, so editors bound here act on
        /// view-level properties.
        /// </summary>
        public ICollection<DataObjectTreeNode> ViewElement
        {
            get
            {
                return new [] { new DataObjectTreeNode(null, _designerServices.SceneEditorServices.CurrentView, null, null) };
            }
        }

        public ICollection<DataObjectTreeNode> ViewboxElement
        {
            get
            {
                return new [] { new DataObjectTreeNode(null, SizeContent.Viewbox, null, null) };
            }
        }

        public ICollection<DataObjectTreeNode> DeviceInfoElement
        {
            get
            {
                return new [] { new DataObjectTreeNode(null, DeviceInfo, null, null) };
            }
        }

        /// <summary>
        /// Read from the current view on every access rather than cached, so it follows scene and
        /// view switches.
        /// </summary>
        private Content SizeContent
        {
            get { return _designerServices.SceneEditorServices.CurrentView.Content; }
        }

        private DeviceInfo DeviceInfo
        {
            get { return _designerServices.SceneEditorServices.CurrentView.Device; }
        }

        /// <summary>
        /// Unbind must run while _designerServices is still set, because OnUnbind uses it to remove
        /// the handlers. Clearing each device's Parent and Device also affects the per-kind lists,
        /// since they hold the same objects.
        /// </summary>
        public void Dispose()
        {
            Unbind();

            _designerServices = null;

            foreach(var d in _devices)
            {
                d.Parent = null;
                d.Device = null;
            }
            _devices.Clear();
        }

        /// <summary>
        /// After the custom canvas editor closes, the selection snaps back to a named preset when
        /// one matches. If the custom size equals the viewport (for example 375x667 on both), Fit
        /// is chosen; otherwise an equal non-custom preset is chosen. The field is set directly, so
        /// no size is pushed again. When the size equals the viewport but there is no Fit option,
        /// Custom stays selected.
        /// </summary>
        public void CustomCanvasSizeEditorClosed()
        {
            if(SelectedCanvasSize.Custom)
            {
                if(SelectedViewportSize != null && SelectedCanvasSize.Width == SelectedViewportSize.Width && SelectedCanvasSize.Height == SelectedViewportSize.Height)
                {
                    var csp = CanvasSizes.FirstOrDefault(x => x.Fit);
                    if(csp != null)
                    {
                        SetValue(ref _selectedCanvasSize, csp, "SelectedCanvasSize");
                        return;
                    }
                }
                else
                {
                    var csp = CanvasSizes.FirstOrDefault(x => !x.Custom && x.Width == SelectedCanvasSize.Width && x.Height == SelectedCanvasSize.Height);
                    if(csp != null)
                    {
                        SetValue(ref _selectedCanvasSize, csp, "SelectedCanvasSize");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Snaps a custom viewport back to an equal non-custom preset, setting the field directly
        /// so the size already applied is not pushed again.
        /// </summary>
        public void CustomViewportSizeEditorClosed()
        {
            if(SelectedViewportSize.Custom)
            {
                var vsp = ViewportSizes.FirstOrDefault(x => !x.Custom && x.Width == SelectedViewportSize.Width && x.Height == SelectedViewportSize.Height);
                if(vsp != null)
                {
                    SetValue(ref _selectedViewportSize, vsp, "SelectedViewportSize", "SelectedDeviceName");
                    return;
                }
            }
        }

        /// <summary>
        /// The device may change only in the START state, meaning the root scene at its first key
        /// frame.
        /// </summary>
        public void RefreshDeviceCanBeUpdated()
        {
            var scene = _designerServices.SceneEditorServices.CurrentScene;
            var keyFrame = _designerServices.SceneEditorServices.CurrentKeyFrame;
            DeviceCanBeUpdated = scene.IsRootScene && keyFrame == scene.KeyFrames[0];
        }

        /// <summary>
        /// Attaches the four service handlers and binds an existing form-factor picker; a picker
        /// created later is bound by UpdateFormFactorPicker instead.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();

            _designerServices.SceneEditorServices.EditedStateChanged += EditedStateChanged;
            _designerServices.PageViewportServices.ViewportChanged += OnViewportChanged;
            _designerServices.UndoRedoServices.Ended += OnTransactionEnded;
            _designerServices.ResponsiveServices.IsResponsiveEnabledChanged += OnIsFormFactorEnabledChanged;

            if(FormFactorPicker != null)
                FormFactorPicker.Bind();
        }

        /// <summary>
        /// The picker is unbound and dropped, so after a later rebind it is recreated only when
        /// UpdateFormFactorPicker next runs.
        /// </summary>
        protected override void OnUnbind()
        {
            if(FormFactorPicker != null)
            {
                FormFactorPicker.Unbind();
                FormFactorPicker = null;
            }

            _designerServices.SceneEditorServices.EditedStateChanged -= EditedStateChanged;
            _designerServices.PageViewportServices.ViewportChanged -= OnViewportChanged;
            _designerServices.UndoRedoServices.Ended -= OnTransactionEnded; ;
            _designerServices.ResponsiveServices.IsResponsiveEnabledChanged -= OnIsFormFactorEnabledChanged;

            base.OnUnbind();
        }

        /// <summary>
        /// Undo or redo can change device, canvas and viewbox values behind the editors, so their
        /// wrapper properties are re-raised; other transaction endings are ignored.
        /// </summary>
        private void OnTransactionEnded(object sender, Infragistics.Models.Data.Transactions.UndoableTransactionEndedEventArgs e)
        {
            if(e.IsUndo || e.IsRedo)
            {
                RaisePropertyChanged("DeviceInfoElement", "CanvasElement", "ViewboxElement");
            }
        }

        /// <summary>
        /// When the change comes from outside, the whole selection chain is resynced, and the flag
        /// makes the setters' Change* calls no-ops. When this view model caused the change, the
        /// flag is already set and the resync is skipped. The canvas picker state is refreshed in
        /// both cases.
        /// </summary>
        private void OnViewportChanged(object sender, EventArgs e)
        {
            if (!_insideUpdate)
            {
                _insideUpdate = true;

                try
                {
                    UpdateSelectedDevice();
                    UpdateSelectedOrientation();
                    UpdateSelectedViewportSize(SizeContent.Viewbox);
                    UpdateSelectedCanvasSize();
                }
                finally
                {
                    _insideUpdate = false;
                }
            }

            UpdateCanvasPickerEnabled();
        }

        private void OnIsFormFactorEnabledChanged(object sender, EventArgs e)
        {
            UpdateFormFactorPicker();
            UpdateCanvasPickerEnabled();
            ResponsiveEnabled = _designerServices.ResponsiveServices.IsResponsiveEnabled;
        }

        /// <summary>
        /// The canvas picker is disabled whenever any of the two fit flags or the two auto-size
        /// flags is set.
        /// </summary>
        private void UpdateCanvasPickerEnabled()
        {
            var services = _designerServices.PageViewportServices;
            bool stifle = services.FitCanvasToViewportHeight || services.FitCanvasToViewportWidth || services.AutoHeightCanvas || services.AutoWidthCanvas;
            IsCanvasPickerEnabled = !stifle;
        }

        /// <summary>
        /// Creates the picker when responsive mode turns on and binds it only if this instance is
        /// already bound; one created before Bind is bound later by OnBind. When responsive mode
        /// turns off, the picker is unbound and released.
        /// </summary>
        private void UpdateFormFactorPicker()
        {
            if(_designerServices.ResponsiveServices.IsResponsiveEnabled)
            {
                if(FormFactorPicker == null)
                {
                    FormFactorPicker = new FormFactorPickerViewModel(_designerServices, _platformInfo);
                    if(IsBound)
                        FormFactorPicker.Bind();
                }
            }
            else if(FormFactorPicker != null)
            {
                FormFactorPicker.Unbind();
                FormFactorPicker = null;
            }
        }

        /// <summary>
        /// Size Canvas Viewport is the command which sets the design canvas size to the viewport size.
        /// </summary>
        private void SizeCanvasToViewport()
        {
            // With no viewport preset selected, as when the viewbox has no size, there is no size
            // to copy, so nothing happens.
            if (SelectedViewportSize == null)
                return;

            ChangeCanvasSize(SelectedViewportSize.Width, SelectedViewportSize.Height);
        }

        private void UpdateSelectedDevice()
        {
            var currentDevice = _designerServices.PageViewportServices.CurrentDevice;

            // Matches on Id rather than reference. First throws when nothing matches, which the
            // fallback entry added in the constructor prevents for the device that was current
            // then.
            SelectedDevice = Devices.First(p => p.Device.Id == currentDevice.Id);
        }

        /// <summary>
        /// Updates the canvas selection to reflect the current canvas size. The index will depend on
        /// whether the canvas is being fit to the viewport, is a preset, or a custom size.
        /// </summary>
        private void UpdateSelectedCanvasSize()
        {
            // Picks the canvas selection in three stages: Fit when the viewbox fits to content,
            // then an exact preset match, then the custom entry. Each stage sets the field
            // directly, so no size is pushed back.
            var canvasSizePreset = CanvasSizes.FirstOrDefault(size => size.Fit);

            var vsize = SizeContent.VisualCanvasSize;

            // Select option to fit to viewport - it is already provided in the combobox so take it out of the list
            // rather than trying to match it to one of the viewport sizes.
            if (SizeContent.Viewbox.FitsToContent && canvasSizePreset != null)
            {
                // The Fit entry's numbers are refreshed to show the visual canvas size next to the
                // option.
                canvasSizePreset.Width = vsize.Width;
                canvasSizePreset.Height = vsize.Height;

                SetValue(ref _selectedCanvasSize, canvasSizePreset, "SelectedCanvasSize");

                return;
            }

            // Is this size among the list of preset canvas sizes?
            var preset = CanvasSizes.FirstOrDefault(size => size.Width == vsize.Width && size.Height == vsize.Height);
            if (preset != null)
            {
                SetValue(ref _selectedCanvasSize, preset, "SelectedCanvasSize");
                return;
            }

            // The user hand-edited the canvas to a odd custom size - update the custom value in the combobox and
            // select it.
            var customSizePreset = CanvasSizes.Single(ds => ds.Custom);
            // Single needs exactly one custom entry, and LoadCanvasSizes always appends one. For
            // example, a visual size of 1000x700 with only 768x1024 and 1024x768 presets sets
            // Custom to 1000x700.
            customSizePreset.Width = vsize.Width;
            customSizePreset.Height = vsize.Height;

            SetValue(ref _selectedCanvasSize, customSizePreset, "SelectedCanvasSize");
        }

        /// <summary>
        /// Updates the viewport selection to reflect the current viewport size. The index will depend on
        /// whether the viewport is at the size of a preset or a custom size.
        /// </summary>
        private void UpdateSelectedViewportSize(Viewbox viewbox)
        {
            // A viewbox with no size has no preset to show, so the selection is cleared.
            if (!viewbox.Size.HasValue)
            {
                SetValue(ref _selectedViewportSize, null, "SelectedViewportSize", "SelectedDeviceName");
                return;
            }

            // Matching needs both dimensions to be equal to the viewbox's requested Size.
            var preset = ViewportSizes.FirstOrDefault(size => size.Width == viewbox.Size.Value.Width && size.Height == viewbox.Size.Value.Height);
            if (preset != null)
            {
                SetValue(ref _selectedViewportSize, preset, "SelectedViewportSize", "SelectedDeviceName");
            }
            else if (SelectedDevice.Device.SupportsCustomViewport)
            {
                // The custom entry shows the viewbox's ActualSize rather than its requested Size.
                // Single relies on LoadViewportSizes having added a custom entry, which it does
                // only for devices that support custom viewports, the same condition this branch
                // checks.
                var customSizePreset = ViewportSizes.Single(ds => ds.Custom);
                var avsize = viewbox.ActualSize;
                customSizePreset.Width = avsize.Width;
                customSizePreset.Height = avsize.Height;
                SetValue(ref _selectedViewportSize, customSizePreset, "SelectedViewportSize", "SelectedDeviceName");
            }
            else
            {
                // A device without custom viewports falls back to its first preset, or to null
                // when it has none.
                SetValue(ref _selectedViewportSize, ViewportSizes.Count > 0 ? ViewportSizes.First() : null, "SelectedViewportSize", "SelectedDeviceName");
            }

            // When the viewbox fits to content, the canvas size follows it, so the canvas
            // selection is refreshed as well.
            if(viewbox.FitsToContent)
            {
                UpdateSelectedCanvasSize();
            }
        }

        private void UpdateSelectedOrientation()
        {
            // Goes through the setter, so the lists are rebuilt and the sizes are re-matched only
            // when the orientation actually differs.
            SelectedOrientation = _designerServices.PageViewportServices.CurrentOrientation;
        }

        private void LoadCanvasSizes()
        {
            var device = SelectedDevice.Device;

            // The device's canvas sizes are sorted by ascending width, with the Fit entry put at
            // the top afterwards and Custom at the end. For example, 1024x768 and 768x1024 become
            // Fit, 768x1024, 1024x768, Custom.
            var sizes = GetAvailableCanvasSizes(device).Select(v => new SizePreset(device) { Width = v.Width, Height = v.Height }).OrderBy(s => s.Width).ToList();

            // If the selected device is not "None" and chrome is enabled then add the fit-to-viewport option at the top
            if(device.Id != "none" && Features.SupportsChromes())
                sizes.Insert(0, new SizePreset(null){ Fit = true });

            // Add the one 'custom' option
            sizes.Add(new SizePreset(device) { Custom = true, DisplaySizeIfCustom = true }); // always show the size

            CanvasSizes = sizes;
        }

        private void LoadViewportSizes()
        {
            var device = SelectedDevice.Device;

            // Viewport presets keep the order the platform returns, and Custom is appended only
            // for devices that allow custom viewports.
            var sizes = GetAvailableViewports(device).Select(v => new SizePreset(device) { Width = v.Width, Height = v.Height }).ToList();
            if (device.SupportsCustomViewport)
            {
                var size = new SizePreset(device) {Custom = true, DisplaySizeIfCustom = true}; // always show the size
                sizes.Add(size);
            }

            ViewportSizes = sizes;
        }

        private IEnumerable<Dimensions> GetAvailableCanvasSizes(Device device)
        {
            return device.CanvasSizes;
        }

        private IEnumerable<Dimensions> GetAvailableViewports(Device device)
        {
            // An Unknown orientation on a device that supports orientation falls back to the
            // device default; any known orientation is used unchanged. For example, Unknown gives
            // DefaultOrientation and Landscape stays Landscape.
            var o = SelectedOrientation == DeviceOrientation.Unknown && device.SupportsOrientation ? device.DefaultOrientation : SelectedOrientation;
            return _platformInfo.GetAvailableViewports(device, o);
        }

        private void ChangeDevice(Device device)
        {
            if (!_insideUpdate)
            {
                _insideUpdate = true;

                try
                {
                    // The device is pushed with default dimensions and an Unknown orientation, and
                    // the picker closes only when the service reports success; focus returns to
                    // the design surface in finally, but only when this call was not skipped.
                    if(_designerServices.PageViewportServices.ChangeDevice(device, default(Dimensions), DeviceOrientation.Unknown))
                        IsChoosingViewport = false;
                }
                finally
                {
                    _insideUpdate = false;

                    ViewDesignerServices.FocusDesignSurface();
                }
            }
        }

        private void ChangeOrientation(DeviceOrientation orientation)
        {
            if (!_insideUpdate)
            {
                _insideUpdate = true;

                try
                {
                    // The selections are re-matched while the flag is still set, so any setter
                    // they trigger cannot push a change back.
                    _designerServices.PageViewportServices.ChangeOrientation(orientation, default(Dimensions));

                    UpdateSelectedViewportSize(SizeContent.Viewbox);
                    UpdateSelectedCanvasSize();

                }
                finally
                {
                    _insideUpdate = false;

                    ViewDesignerServices.FocusDesignSurface();
                }
            }
        }

        private void ChangeCanvasSize(int width, int height)
        {
            if (!_insideUpdate)
            {
                _insideUpdate = true;

                try
                {
                    // Skipped during a sync; the flag is reset in finally so an exception cannot
                    // leave later pushes blocked.
                    _designerServices.PageViewportServices.ChangeCanvasSize(width, height, true);
                }
                finally
                {
                    _insideUpdate = false;
                }
            }
        }

        private void ChangeViewportSize(bool empty, int width, int height)
        {
            if (!_insideUpdate)
            {
                _insideUpdate = true;

                try
                {
                    // Pushes only the size with a fixed set of flags; like the other Change*
                    // methods, it is skipped when _insideUpdate is already set.
                    _designerServices.PageViewportServices.ChangeViewportSize(empty, width, height, true, false, false);
                }
                finally
                {
                    _insideUpdate = false;
                }
            }
        }

        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            RaisePropertyChanged("CanvasElement");
            // Applies the same START-state rule as RefreshDeviceCanBeUpdated, taken from the
            // event's target scene and new key frame rather than the current ones.
            DeviceCanBeUpdated = e.TargetScene.IsRootScene && e.NewKeyFrame == e.TargetScene.KeyFrames[0];
        }


        private void OnEditStartState()
        {
            // Opens the default scene at its first key frame, the START state in which the notice
            // allows device and viewport changes.
            _designerServices.SceneEditorServices.EditScene(_designerServices.View.DefaultScene, _designerServices.View.DefaultScene.KeyFrames[0]);
        }

        private void OnClearAllGuidesCommand()
        {
            // Runs the clearing inside a transaction named "Clear all guides", so the whole guide
            // list is cleared as one transaction step.
            _designerServices.ExecuteInsideTransaction("Clear all guides",
              () =>
              {
                  this._designerServices.SceneEditorServices.CurrentView.Content.GuidesInfo.Guides.Clear();
              });
        }
    }
}
