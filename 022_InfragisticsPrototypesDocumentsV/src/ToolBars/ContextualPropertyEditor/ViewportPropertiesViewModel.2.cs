/*
 * Keeps a device picker, an orientation and canvas-size and viewport-size preset lists in step
 * with the current view's content, viewbox and device info. Choices the user makes flow down
 * through property setters into PageViewportServices calls. Changes made elsewhere flow back up
 * through the property-changed handlers, which re-select the matching preset. The _insideUpdate
 * flag is raised around each service call so that notifications caused by this view model's own
 * writes are ignored rather than echoed back. Choosing a device reloads the canvas sizes and
 * re-reads the orientation; applying an orientation reloads the viewport sizes and re-selects both
 * the viewport and canvas presets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Exposes three per-category device lists and one flat list; at most one category selection is
    /// non-null once it has been set through the setters, and the chosen device is mirrored into
    /// SelectedDevice.
    /// </summary>
    public class ViewportPropertiesViewModel : ViewModelBase, IDisposable
    {
        #region fields

        /// <summary>
        /// Holds every tablet, desktop and phone entry in that order, plus the current device if no
        /// entry wraps it; UpdateSelectedDevice searches this list by Id.
        /// </summary>
        private readonly List<DeviceViewModel> _devices;
        /// <summary>
        /// Each entry wraps a platform device with Parent set to this view model, and the same
        /// objects are shared with _devices.
        /// </summary>
        private readonly List<DeviceViewModel> _tabletDevices, _desktopDevices, _phoneDevices;
        private readonly ICommand _editStartState;
        private ViewDesignerServices _designerServices;
        private DeviceViewModel _selectedDevice,
                                _selectedTabletDevice,
                                _selectedPhoneDevice,
                                _selectedDesktopDevice;
        /// <summary>
        /// Bound to whether device settings may be edited; true only for the root scene, and after
        /// an edit-state change only at that scene's first key frame.
        /// </summary>
        private bool _deviceCanBeUpdated;
        private List<SizePreset> _canvasSizes, _viewportSizes;
        private SizePreset _selectedCanvasSize, _selectedViewportSize;
        private DeviceOrientation _selectedOrientation;
        /// <summary>
        /// Whether the picker popup is open; it starts from DoesPickerStartOpen and is cleared when
        /// ChangeDevice reports that the device actually changed.
        /// </summary>
        private bool _isChoosingViewport;
        /// <summary>
        /// True only while this class is calling PageViewportServices, so the handlers below skip
        /// the notifications raised by those calls.
        /// </summary>
        private bool _insideUpdate;

        #endregion  // fields

        #region ctor

        public ViewportPropertiesViewModel(ViewDesignerServices designerServices)
        {
            _designerServices = designerServices;
            // These subscriptions are made before UpdateSelectedDevice runs, so the service calls
            // it triggers already meet the _insideUpdate guard.
            _designerServices.SceneEditorServices.CurrentView.Content.PropertyChanged += ContentPropertyChanged;
            _designerServices.SceneEditorServices.CurrentView.Content.Viewbox.PropertyChanged += ViewboxPropertyChanged;
            _designerServices.View.Device.PropertyChanged += DevicePropertyChanged;
            _designerServices.SceneEditorServices.EditedStateChanged += EditedStateChanged;

            var tabletDevices = _designerServices.PlatformServices.TabletDevices;
            _tabletDevices = tabletDevices.Select(d => new DeviceViewModel
            {
                Device = d,
                Name = d.Name,
                DisplayName = d.DisplayName,
                Parent = this
            }).ToList();

            var desktopDevices = _designerServices.PlatformServices.DesktopDevices;
            _desktopDevices = desktopDevices.Select(d => new DeviceViewModel
            {
                Device = d,
                Name = d.Name,
                DisplayName = d.DisplayName,
                Parent = this
            }).ToList();

            var phoneDevices = _designerServices.PlatformServices.PhoneDevices;
            _phoneDevices = phoneDevices.Select(d => new DeviceViewModel
            {
                Device = d,
                Name = d.Name,
                DisplayName = d.DisplayName,
                Parent = this
            }).ToList();

            // combine devices so we can work with flat collection
            _devices = new List<DeviceViewModel>();
            // The order matters because UpdateSelectedDevice uses First: a device Id listed in
            // more than one category resolves to the tablet entry first.
            _tabletDevices.ForEach(x => _devices.Add(x));
            _desktopDevices.ForEach(x => _devices.Add(x));
            _phoneDevices.ForEach(x => _devices.Add(x));

            // The current device may be a default or unsaved device missing from every category;
            // without this entry the First lookup by Id would find no match and throw.
            var device = _designerServices.PlatformServices.CurrentDevice;
            // add current device as the last one
            if (_devices.All(d => d.Device != device))
            {
                // This extra entry has no DisplayName or Parent and appears in no category list,
                // so only Devices exposes it.
                _devices.Add(new DeviceViewModel
                {
                    Device = device,
                    Name = device.Name
                });
            }

            // Setting SelectedDevice cascades through ChangeDevice and ChangeOrientation, so
            // CanvasSizes, ViewportSizes and both size selections are filled before the
            // constructor returns.
            UpdateSelectedDevice();
            DeviceCanBeUpdated = _designerServices.SceneEditorServices.CurrentScene.IsRootScene;
            // This runs after UpdateSelectedDevice, so it overrides the false that ChangeDevice
            // may have written.
            IsChoosingViewport = DoesPickerStartOpen;           
            _editStartState = new DelegateCommand(OnEditStartState);
        }

        #endregion // ctor

        #region Command

        public ICommand EditStartState
        {
            get { return _editStartState; }
        }
        #endregion // Command

        #region public props

        public bool DoesPickerStartOpen
        {
            get
            {
                // True only when the recovered-documents notification is hidden, the document is
                // new and is not a duplicate, its file was not created from navigation and the
                // view still uses the default device.
                return !_designerServices.EnvironmentServices.IsDocumentsRecoveredNotificationShowing &&
                    _designerServices.EnvironmentServices.ActiveDocument.IsNew &&
                    _designerServices.View.Device.IsDefault && !_designerServices.EnvironmentServices.ActiveDocument.IsDuplicate && !_designerServices.EnvironmentServices.ActiveDocument.File.WasCreatedFromNavigation;
            }
        }
        public bool DeviceCanBeUpdated
        {
            get { return _deviceCanBeUpdated; }
            set
            {
                SetValue(ref _deviceCanBeUpdated, value, "DeviceCanBeUpdated");
            }
        }

        public bool IsChoosingViewport
        {
            get { return _isChoosingViewport; }
            set
            {
                SetValue(ref _isChoosingViewport, value, "IsChoosingViewport");
            }
        }

        public ViewDesignerServices ViewDesignerServices
        {
            get
            {
                return _designerServices;
            }
        }

        public IEnumerable<DeviceViewModel> DesktopDevices { get { return _desktopDevices; } }
        public IEnumerable<DeviceViewModel> PhoneDevices { get { return _phoneDevices; } }
        public IEnumerable<DeviceViewModel> TabletDevices { get { return _tabletDevices; } }
        public IEnumerable<DeviceViewModel> Devices { get { return _devices; } }
        
        public List<SizePreset> CanvasSizes
        {
            get { return _canvasSizes; }
            set 
            {
                SetValue(ref _canvasSizes, value, "CanvasSizes");
            }
        }

        public List<SizePreset> ViewportSizes
        {
            get { return _viewportSizes; }
            set 
            {
                SetValue(ref _viewportSizes, value, "ViewportSizes");
            }
        }

        /// <summary>
        /// The selection drives the canvas size: Fit sizes the canvas to the selected viewport, a
        /// fixed preset applies its own size, and Custom applies nothing.
        /// </summary>
        public SizePreset SelectedCanvasSize
        {
            get { return _selectedCanvasSize; }
            set
            {
                // A null value is ignored, so a binding that clears its selection keeps the
                // current preset.
                if (value == null)
                    return;

                var previous = _selectedCanvasSize;
                SetValue(ref _selectedCanvasSize, value, "SelectedCanvasSize");
                if(value.Fit)
                {
                    SizeCanvasToViewport();
                }else if (!value.Custom)
                {
                    ChangeCanvasSize(_selectedCanvasSize.Width, _selectedCanvasSize.Height);
                }else if(previous != null && !previous.Custom)
                {
                    value.Width = previous.Width;
                    value.Height = previous.Height;
                }
            }
        }

        public SizePreset SelectedViewportSize
        {
            get { return _selectedViewportSize; }
            set
            {
                // cache previous for custom handling
                // for very first update, the value is null
                var previous = _selectedViewportSize;
                // Unlike the canvas setter, null is stored here; UpdateSelectedViewportSize also
                // writes null when the viewbox has no size.
                SetValue(ref _selectedViewportSize, value, "SelectedViewportSize");
                if (value != null)
                {
                    if (!value.Custom)
                    {
                        ChangeViewportSize(false, _selectedViewportSize.Width, _selectedViewportSize.Height);
                    }
                    else if (previous != null)
                    {
                        value.Width = previous.Width;
                        value.Height = previous.Height;
                    }
                }
            }
        }

        public DeviceViewModel SelectedDevice
        {
            get { return _selectedDevice; }
            set 
            {
                // ChangeDevice runs on every non-null assignment, even when the value has not
                // changed, so each set reloads the canvas sizes and re-applies the orientation.
                SetValue(ref _selectedDevice, value, "SelectedDevice");
                if (_selectedDevice != null)
                    ChangeDevice(_selectedDevice.Device);
            }
        }

        public DeviceViewModel SelectedTabletDevice
        {
            get { return _selectedTabletDevice; }
            set 
            {
                // A non-null value clears the other two categories before updating SelectedDevice;
                // a null value only clears this category, so the nested null sets do not recurse.
                SetValue(ref _selectedTabletDevice, value, "SelectedTabletDevice");
                if (value != null)
                {
                    SelectedPhoneDevice = null;
                    SelectedDesktopDevice = null;
                    SelectedDevice = value;
                }
            }
        }

        public DeviceViewModel SelectedPhoneDevice
        {
            get { return _selectedPhoneDevice; }
            set 
            {
                SetValue(ref _selectedPhoneDevice, value, "SelectedPhoneDevice");
                if (value != null)
                {
                    SelectedTabletDevice = null;
                    SelectedDesktopDevice = null;
                    SelectedDevice = value;
                }
            }
        }

        public DeviceViewModel SelectedDesktopDevice
        {
            get { return _selectedDesktopDevice; }
            set 
            {
                SetValue(ref _selectedDesktopDevice, value, "SelectedDesktopDevice");
                if (value != null)
                {
                    SelectedPhoneDevice = null;
                    SelectedTabletDevice = null;
                    SelectedDevice = value;
                }
            }
        }

        public DeviceOrientation SelectedOrientation
        {
            get { return _selectedOrientation; }
            set 
            {
                // ChangeOrientation runs even when the orientation is unchanged, which is how
                // device changes force the viewport list to reload.
                SetValue(ref _selectedOrientation, value, "SelectedOrientation");               
                ChangeOrientation(_selectedOrientation);
            }
        }
         
        /// <summary>
        /// A new one-element array is built on each read around the current view's content;
        /// EditedStateChanged raises this name so bindings re-read it after the edited scene
        /// changes.
        /// </summary>
        public ICollection<DataObjectTreeNode> CanvasElement
        {
            get
            {
                return new[] { new DataObjectTreeNode(null, SizeContent, null, null) };
            }
        }

        public ICollection<DataObjectTreeNode> ViewboxElement
        {
            get
            {
                return new[] { new DataObjectTreeNode(null, SizeContent.Viewbox, null, null) };
            }
        }

        public ICollection<DataObjectTreeNode> DeviceInfoElement
        {
            get
            {
                return new[] { new DataObjectTreeNode(null, DeviceInfo, null, null) };
            }
        }

        #endregion // public props

        #region private props

        /// <summary>
        /// Read fresh on each access from the current view rather than cached.
        /// </summary>
        private Content SizeContent
        {
            get
            {
                return _designerServices.SceneEditorServices.CurrentView.Content;
            }
        }

        private DeviceInfo DeviceInfo
        {
            get
            {
                return _designerServices.SceneEditorServices.CurrentView.Device;
            }
        }

        #endregion // private props


        #region IDisposable

        public void Dispose()
        {
            // Unbind runs first; afterwards the services are set to null and every entry is
            // detached, so members that read _designerServices or an entry's Device cannot be used
            // after this call.
            Unbind();
            _designerServices = null;
            foreach (var device in _devices)
            {
                device.Parent = null;
                device.Device = null;
            }
            _devices.Clear();
        }

        #endregion  IDisposable

        #region public methods
        /// <summary>
        /// Called after the custom canvas editor closes; it snaps the custom value back onto a
        /// named preset, writing the field directly so the setter does not push a size again.
        /// </summary>
        public void CustomCanvasSizeEditorClosed()
        {

            // SelectedCanvasSize must be non-null here; when it is not Custom, nothing is done.
            if (SelectedCanvasSize.Custom)
            {
                // check if we actually want to set to fit
                if (SelectedViewportSize != null
                    && SelectedCanvasSize.Width == SelectedViewportSize.Width
                    && SelectedCanvasSize.Height == SelectedViewportSize.Height)
                {
                    var fit = CanvasSizes.FirstOrDefault(x => x.Fit);
                    if (fit != null)
                    {
                        SetValue(ref _selectedCanvasSize, fit, "SelectedCanvasSize");
                    }
                }
                else
                {
                    // check if we typed in a custom size wit the same values as existing size
                    var item = CanvasSizes.FirstOrDefault(x => !x.Custom && x.Width == SelectedCanvasSize.Width && x.Height == SelectedCanvasSize.Height);
                    if (item != null)
                    {
                        SetValue(ref _selectedCanvasSize, item, "SelectedCanvasSize");
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same snapping to the viewport list; it requires a non-null
        /// SelectedViewportSize and never selects Fit, since viewport lists contain none.
        /// </summary>
        public void CustomViewportSizeEditorClosed()
        {
            if(SelectedViewportSize.Custom)
            {
                // check if we typed in a custom size wit the same values as existing size
                var item = ViewportSizes.FirstOrDefault(x => !x.Custom && x.Width == SelectedViewportSize.Width && x.Height == SelectedViewportSize.Height);
                if (item != null)
                {
                    SetValue(ref _selectedViewportSize, item, "SelectedViewportSize");
                }
            }
        
        }
        #endregion // public methods

        #region private methods

        private void SizeCanvasToViewport()
        {
            // Without a selected viewport there is no size to copy, so the canvas is left
            // unchanged.
            if (SelectedViewportSize == null) return;
            ChangeCanvasSize(SelectedViewportSize.Width, SelectedViewportSize.Height);
        }

        /// <summary>
        /// Matching is by Id, not by reference, so a fresh Device object for the same Id still
        /// selects the existing entry; First throws if no entry has that Id.
        /// </summary>
        private void UpdateSelectedDevice()
        {
            var device = _designerServices.PlatformServices.CurrentDevice;

            // update selected
            // default / unsaved devices can be unsupported, yet still have a device in se.SelectedState
            SelectedDevice = Devices.First(p => p.Device.Id == device.Id);
        }

        /// <summary>
        /// Re-selects the canvas preset from the content's size without pushing anything back,
        /// trying Fit, then an exact match, then Custom in that order.
        /// </summary>
        private void UpdateSelectedCanvasSize()
        {
            var fit = CanvasSizes.FirstOrDefault(size => size.Fit);
            // While the viewbox fits to content, Fit wins and its stored size is refreshed from
            // the content, so its Width and Height show the current canvas.
            if (SizeContent.Viewbox.FitsToContent && fit != null)
            {
                fit.Width = SizeContent.Width;
                fit.Height = SizeContent.Height;
                SetValue(ref _selectedCanvasSize, fit, "SelectedCanvasSize");
                return;
            }

            // For example, a 320x480 content selects the 320x480 preset; presets are sorted by
            // width, so the first entry of equal size is taken.
            var item = CanvasSizes.FirstOrDefault(size =>
                size.Width == SizeContent.Width && size.Height == SizeContent.Height);
            if (item != null)
            {
                SetValue(ref _selectedCanvasSize, item, "SelectedCanvasSize");
            }else
            {
                // Single requires exactly one Custom entry, which LoadCanvasSizes always appends;
                // for example, a 500x300 content with no match sets Custom to 500x300.
                var custom = CanvasSizes.Single(ds => ds.Custom);
                custom.Width = SizeContent.Width;
                custom.Height = SizeContent.Height;
                SetValue(ref _selectedCanvasSize, custom, "SelectedCanvasSize");
            }
        }

        /// <summary>
        /// Re-selects the viewport preset from the viewbox: no size gives null, an exact size match
        /// gives that preset, otherwise Custom or the first preset is used.
        /// </summary>
        private void UpdateSelectedViewportSize(Viewbox viewbox)
        {
            // this only works for non 'fit to content state'
           if(!viewbox.Size.HasValue)
            {
                SetValue(ref _selectedViewportSize, null, "SelectedViewportSize");
            }else
            {
                var item = ViewportSizes.FirstOrDefault(size =>
                size.Width == viewbox.Size.Value.Width && size.Height == viewbox.Size.Value.Height);

                if (item != null)
                {
                    SetValue(ref _selectedViewportSize, item, "SelectedViewportSize");

                }else if(SelectedDevice.Device.SupportsCustomViewport)
                {
                    // update custom / unknown size support
                    var custom = ViewportSizes.Single(ds => ds.Custom);
                    var actualSize = viewbox.ActualSize;
                    custom.Width = actualSize.Width;
                    custom.Height = actualSize.Height;
                    SetValue(ref _selectedViewportSize, custom, "SelectedViewportSize");
                }else
                {
                    // A device without custom viewports falls back to its first listed viewport,
                    // or to null when the list is empty.
                    SetValue(ref _selectedViewportSize, ViewportSizes.Count > 0 ? ViewportSizes.First() : null, "SelectedViewportSize");
                }
            }

            // When fitting to content, the canvas follows the viewport, so its selection is
            // refreshed too.
            if(viewbox.FitsToContent)
            {
                // update the canvas when the viewport is updated 
                UpdateSelectedCanvasSize();
            }
        }
       
        private void UpdateSelectedOrientation()
        {
            // The setter always calls ChangeOrientation, so this also reloads the viewport list
            // even when the orientation is the same.
            SelectedOrientation = _designerServices.PlatformServices.CurrentOrientation;
        }

        private void LoadCanvasSizes(DeviceViewModel selected)
        {
            // Presets are sorted ascending by width; OrderBy keeps the original order for equal
            // widths.
            var result = GetAvailableCanvasSizes(selected.Device)
                .Select(v => new SizePreset(selected.Device) { Width = v.Width, Height = v.Height })
                .OrderBy(s => s.Width).ToList();

            // Don't allow fit to content when None is selected (Null or Width == 0 || Height == 0)
            // (when clearing a selection the Grid turns into a UserControl)
            if (selected.Device.Id != "none" && Features.SupportsChromes())
                result.Insert(0, new SizePreset { Fit = true });

            // add custom option
            result.Add(new SizePreset(selected.Device) { Custom = true, DisplaySizeIfCustom = true });

            // Replacing the list does not re-select a canvas preset; ChangeDevice relies on the
            // later ChangeOrientation call to do that.
            CanvasSizes = result;
        }

        private void LoadViewportSizes(DeviceViewModel selected)
        {
            // The platform's order is kept with no sorting, so the fallback in
            // UpdateSelectedViewportSize picks the first viewport the platform lists.
            var result = GetAvailableViewports(selected.Device).Select(v => new SizePreset(selected.Device) { Width = v.Width, Height = v.Height}).ToList();
            // add custom option
            if (selected.Device.SupportsCustomViewport)
                result.Add(new SizePreset(selected.Device) { Custom = true, DisplaySizeIfCustom = true });
            ViewportSizes = result;
        }

        private IEnumerable<Dimensions> GetAvailableCanvasSizes(Device device)
        {
            return device.CanvasSizes;
        }

        private IEnumerable<Dimensions> GetAvailableViewports(Device device)
        {
            // An Unknown orientation falls back to the device default only when the device
            // supports orientation; otherwise it is passed through unchanged.
            var orientation = (SelectedOrientation == DeviceOrientation.Unknown && device.SupportsOrientation)
                ? device.DefaultOrientation
                : SelectedOrientation;
            return _designerServices.PlatformServices.GetAvailableViewports(device, orientation);
        }

        /// <summary>
        /// Only the service call is guarded; the list reload and the orientation update that follow
        /// run unguarded, and this cascades into ChangeOrientation.
        /// </summary>
        private void ChangeDevice(Device device)
        {
            _insideUpdate = true;

            // If the device changed, update the device
            if(_designerServices.PageViewportServices.ChangeDevice(device))
            {
            // Device changed via the drop downs, hide the popup
            IsChoosingViewport = false;
            }

            _insideUpdate = false;

            // SelectedDevice is used instead of the parameter because this method is called only
            // from that setter, after the field has been stored.
            LoadCanvasSizes(SelectedDevice);
            UpdateSelectedOrientation();
        }

        /// <summary>
        /// The steps run in order: apply the orientation, rebuild the viewports for it, then
        /// re-select the viewport and canvas presets from the updated viewbox and content.
        /// </summary>
        private void ChangeOrientation(DeviceOrientation selected)
        {
            _insideUpdate = true;
            _designerServices.PageViewportServices.ChangeOrientation(selected);
            _insideUpdate = false;
            LoadViewportSizes(SelectedDevice);
            UpdateSelectedViewportSize(SizeContent.Viewbox);
            UpdateSelectedCanvasSize();
        }

        private void ChangeCanvasSize(int width, int height)
        {
            _insideUpdate = true;
            // The guard keeps ContentPropertyChanged from re-selecting a preset while this size is
            // being written.
            _designerServices.PageViewportServices.ChangeCanvasSize(width, height,true);
            _insideUpdate = false;
        }

        private void ChangeViewportSize(bool empty, int width, int height)
        {
            _insideUpdate = true;
            // The empty argument is always false from this class, so a concrete width and height
            // are always applied.
            _designerServices.PageViewportServices.ChangeViewportSize(empty, width, height, true);
            _insideUpdate = false;
        }

        #endregion // private methods

        #region event handlers

        /// <summary>
        /// Only changes to the viewbox Size re-select the viewport; other viewbox properties are
        /// ignored.
        /// </summary>
        private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if(_insideUpdate) return;
            // set the selected viewport size
            if (e.Property == Viewbox.SizeProperty)
            {
                UpdateSelectedViewportSize((Viewbox)sender);
            }
        }

        private void ContentPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Skips notifications caused by ChangeCanvasSize and the other guarded calls, which
            // already chose their preset.
            if(_insideUpdate) return;
            // update canvas
            if (e.Property == Content.WidthProperty || e.Property == Content.HeightProperty)
            {
                UpdateSelectedCanvasSize();
            }
        }

        private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (_insideUpdate) return;
            // An Id change re-selects the device, which calls ChangeDevice again; an orientation
            // change goes through the SelectedOrientation setter and pushes the same orientation
            // back under the guard.
            if (e.Property == DeviceInfo.IdProperty)
            {
                UpdateSelectedDevice();
            }else if(e.Property == DeviceInfo.OrientationProperty)
            {
                UpdateSelectedOrientation();
            }
        }

        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            RaisePropertyChanged("CanvasElement");
            // Device settings can be edited only on the root scene at its first key frame;
            // KeyFrames must be non-empty for this index to work.
            DeviceCanBeUpdated = e.TargetScene.IsRootScene && e.NewKeyFrame == e.TargetScene.KeyFrames[0];

        }
        


        private void OnEditStartState()
        {
            // Switches the editor back to the default scene's first key frame, which raises
            // EditedStateChanged and so re-enables DeviceCanBeUpdated.
            _designerServices.SceneEditorServices.EditScene(_designerServices.View.DefaultScene,
                _designerServices.View.DefaultScene.KeyFrames[0]);

        }



        #endregion // event handlers
    }
    /// <summary>
    /// Wraps a platform device for the picker; the computed properties read Device on each access,
    /// so they throw once Dispose has set it to null.
    /// </summary>
    public class DeviceViewModel : ViewModelBase
    {
        #region Public Properties
        public Device Device
        {
            get;
            set;
        }
        
        public bool SupportsOrientation
        {
            get { return Device.SupportsOrientation; }
        }
        
        public bool SupportsMultipleViewports
        {
            get
            {
                // The entry offers a viewport choice when custom sizes are allowed or more than
                // one viewport is listed.
                return Device.SupportsCustomViewport || Device.Viewports.Count > 1;
            }
        }

        public bool HasChrome
        {
            get
            {
                // Uses the same "none" Id that LoadCanvasSizes checks to leave out the Fit preset.
                return "none" != Device.Id;
            }
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Set to the owning view model for category entries, left null for the extra
        /// current-device entry, and cleared on Dispose.
        /// </summary>
        public object Parent
        {
            get;
            set;
        }

        #endregion
    }

    #region SizePreset

    /// <summary>
    /// A single entry in the canvas or viewport lists, which is either a fixed size, the Fit entry
    /// (Fit set) or the user-editable entry (Custom set).
    /// </summary>
    public class SizePreset : ViewModelBase
    {
        private readonly Device _device;
        private int _width;
        private int _heigth;
        private bool _custom;
        private bool _fit;
        private bool _displaySizeIfCustom;

        /// <summary>
        /// Looks up the device description keyed by this preset's width and height; it returns an
        /// empty string for Custom, for a preset with no device, or when no description matches.
        /// </summary>
        public string DeviceName
        {
            get
            {
                Device.Description description;
                if (Custom || _device == null ||
                    !_device.Descriptions.TryGetValue(
                        new Device.OrientationAgnosticDimension(Width, Height), out description))
                {
                    return string.Empty;
                }
                return description.Name;
            }
        }

        /// <summary>
        /// Uses the same lookup as DeviceName but returns null rather than an empty string when
        /// there is no match.
        /// </summary>
        public string OS
        {
            get
            {
                Device.Description description;
                if (Custom || _device == null ||
                    !_device.Descriptions.TryGetValue(
                        new Device.OrientationAgnosticDimension(Width, Height), out description))
                {
                    return null;
                }
                return description.OS;
            }
        }

        public bool ShowCustomSizesLink
        {
            get
            {
                // Shown only on the Custom entry of a device that has at least one description.
                return Custom && _device != null && _device.Descriptions.Count > 0;
            }
        }

        public int Width
        {
            get { return _width; }
            set 
            {
                SetValue(ref _width, value, "Width");
            }
        }

        public int Height
        {
            get { return _heigth; }
            set 
            {
                SetValue(ref _heigth, value,"Height");
            }
        }

        public bool Custom
        {
            get { return _custom; }
            set 
            {
                SetValue(ref _custom, value, "Custom");
            }
        }

        public bool Fit
        {
            get { return _fit; }
            set 
            {
                SetValue(ref _fit, value, "Fit");
            }
        }

        public bool DisplaySizeIfCustom
        {
            get { return _displaySizeIfCustom; }
            set 
            {
                SetValue(ref _displaySizeIfCustom, value, "DisplaySizeIfCustom");
            }
        }
        
        /// <summary>
        /// Fit entries are created without a device, so their description lookups always return the
        /// empty result.
        /// </summary>
        public SizePreset(Device device = null)
        {
            _device = device;
        }
    }

    #endregion
}
