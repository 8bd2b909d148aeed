/*
 * Manages responsive breakpoints for the view designer. It defines four width presets (XS, SM, MD,
 * LG) and maps a width, or a chosen preset, onto a device, viewport and orientation through
 * PageViewportServices. It also tracks IsResponsiveEnabled. That value is true only when the
 * current device Id is "Browser", the bootstrap container feature is on, and the scene's root
 * layer holds a BootstrapBox owned by the root keyframe. Model attach and detach events and
 * viewport changes recompute the flag. A change is announced through IsResponsiveEnabledChanged
 * and, inside a non-undo transaction, is copied to the view's AutoHeight.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using Extensions;
    using Model.Flows;
    using Model.Platforms;
    using Model.Primitives;
    using Model.Views;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using Views;
    using Model.Views.Interactions;
    using Infragistics.Prototypes.Model.Views.Platforms;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Services;

    public class ResponsiveServices
    {
        private readonly ViewDesignerServices _services;
        private readonly PlatformInfo _platformInfo;
        /// <summary>
        /// Kept in ascending MinWidth order (0, 768, 992, 1200). GetPreset indexes straight into
        /// this order, while the lookup methods sort explicitly.
        /// </summary>
        private readonly List<FormFactorPreset> _formFactorPresets;
        /// <summary>
        /// Starts false, so the first UpdateIsResponsiveEnabled call from the constructor raises
        /// the change event only if the flag turns true.
        /// </summary>
        private bool _isResponsiveEnabled;

        public ResponsiveServices(ViewDesignerServices services, PlatformInfo platformInfo)
        {
            _services = services;
            _platformInfo = platformInfo;
            _services.ModelServices.ModelAttached += this.OnModelAttached;
            _services.ModelServices.ModelDetached += this.OnModelDetached;
            _services.PageViewportServices.ViewportChanged += this.OnViewportChanged;

            _formFactorPresets = new List<FormFactorPreset>()
            {
                new FormFactorPreset()
                {
                    // MinWidth is the inclusive lower bound used for lookups. UsualWidth is the
                    // width used when falling back to the generic browser device.
                    Name = "XS",
                    Description = " < 768px",
                    Device = "Phone",
                    UsualWidth = 320,
                    MinWidth = 0,
                    Icon = "M14.161,20.429Q14.161,19.95 13.82,19.609 13.479,19.268 13,19.268 12.521,19.268 12.18,19.609 11.839,19.95 11.839,20.429 11.839,20.908 12.18,21.249 12.521,21.59 13,21.59 13.479,21.59 13.82,21.249 14.161,20.908 14.161,20.429z M17.179,18.108L17.179,7.894Q17.179,7.705 17.041,7.568 16.903,7.431 16.715,7.43L9.286,7.43Q9.097,7.43 8.96,7.568 8.823,7.706 8.822,7.894L8.822,18.108Q8.822,18.297 8.96,18.434 9.098,18.571 9.286,18.572L16.715,18.572Q16.904,18.572 17.041,18.434 17.178,18.296 17.179,18.108z M14.393,5.804Q14.393,5.572,14.161,5.572L11.84,5.572Q11.608,5.572 11.608,5.804 11.608,6.036 11.84,6.036L14.161,6.036Q14.393,6.036,14.393,5.804z M18.572,5.572L18.572,20.429Q18.572,21.183 18.021,21.735 17.47,22.287 16.715,22.286L9.286,22.286Q8.532,22.286 7.98,21.735 7.428,21.184 7.429,20.429L7.429,5.572Q7.429,4.818 7.98,4.266 8.531,3.714 9.286,3.715L16.715,3.715Q17.469,3.715 18.021,4.266 18.573,4.817 18.572,5.572z",
                    ShortcutAction = ShortcutAction.ToggleBPXS,
                },
                new FormFactorPreset()
                {
                    Name = "SM",
                    Description = " >= 768px",
                    Device = "Tablet",
                    UsualWidth = 960,
                    MinWidth = 768,
                    Icon = "M23.6354,9.45316 C23.3156,9.45316 23.0386,9.57024 22.8044,9.80441 C22.5702,10.0386 22.4532,10.3156 22.4532,10.6354 C22.4532,10.9553 22.5702,11.2323 22.8044,11.4665 C23.0386,11.7006 23.3156,11.8177 23.6354,11.8177 C23.9553,11.8177 24.2323,11.7006 24.4665,11.4665 C24.7006,11.2323 24.8177,10.9553 24.8177,10.6354 C24.8177,10.3156 24.7006,10.0386 24.4665,9.80441 C24.2323,9.57024 23.9553,9.45316 23.6354,9.45316 z M2.95507,2.36329 C2.79471,2.36329 2.65642,2.42183 2.54019,2.53891 C2.42395,2.656 2.36541,2.79429 2.36456,2.95379 L2.36456,18.3158 C2.36456,18.4762 2.4231,18.6145 2.54019,18.7307 C2.65727,18.8469 2.79556,18.9055 2.95507,18.9063 L20.6816,18.9063 C20.842,18.9063 20.9803,18.8478 21.0965,18.7307 C21.2128,18.6136 21.2713,18.4753 21.2721,18.3158 L21.2721,2.95379 C21.2721,2.79344 21.2136,2.65515 21.0965,2.53891 C20.9794,2.42268 20.8411,2.36414 20.6816,2.36329 z M2.95507,0 L23.0449,0 C23.8577,0 24.5534,0.289313 25.1321,0.86794 C25.7107,1.44657 26,2.14227 26,2.95507 L26,18.3171 C26,19.1299 25.7107,19.8256 25.1321,20.4042 C24.5534,20.9828 23.8577,21.2721 23.0449,21.2721 L2.95507,21.2721 C2.14227,21.2721 1.44657,20.9828 0.867939,20.4042 C0.289313,19.8256 0,19.1299 0,18.3171 L0,2.95507 C0,2.14227 0.289313,1.44657 0.867939,0.86794 C1.44657,0.289313 2.14227,0 2.95507,0 z",
                    ShortcutAction = ShortcutAction.ToggleBPSM,
                },
                new FormFactorPreset()
                {
                    Name = "MD",
                    Description = " >= 992px",
                    Device = "Desktop",
                    UsualWidth = 1024,
                    MinWidth = 992,
                    Icon = "M5.107 18.571q-.958 0-1.64-.682t-.682-1.64l0-10.214q0-.958.682-1.64t1.64-.682l15.786 0q.958 0 1.64.682t.682 1.64l0 10.214q0 .958-.682 1.64t-1.64.682l-15.786 0zm-.464-12.536l0 10.214q0 .189.138.326t.326.138l15.786 0q.189 0 .326-.138t.138-.326l0-10.214q0-.189-.138-.326t-.326-.138l-15.786 0q-.189 0-.326.138t-.138.326zm19.964 13.464l2.321 0l0 1.393q0 .58-.682.987t-1.64.406l-23.214 0q-.958 0-1.640-.406t-.682-.987l0-1.393l25.536 0zm-10.446 1.393q.232 0 .232-.232t-.232-.232l-2.321 0q-.232 0-.232.232t.232.232l2.321 0z".Replace("1.640-", "1.64-"),
                    ShortcutAction = ShortcutAction.ToggleBPMD,
                },
                new FormFactorPreset()
                {
                    Name = "LG",
                    Description = " >= 1200px",
                    Device = "Lrg. Desktop",
                    UsualWidth = 1600,
                    MinWidth = 1200,
                    Icon = "M25.071,13.464L25.071,1.393Q25.071,1.204 24.933,1.067 24.795,0.930000000000001 24.607,0.929000000000001L1.393,0.929000000000001Q1.204,0.929000000000001 1.067,1.067 0.930000000000001,1.205 0.929000000000001,1.393L0.929000000000001,13.464Q0.929000000000001,13.653 1.067,13.79 1.205,13.927 1.393,13.928L24.607,13.928Q24.796,13.928 24.933,13.79 25.07,13.652 25.071,13.464z M26.928,1.393L26.928,17.179Q26.928,18.137 26.246,18.819 25.564,19.501 24.606,19.501L16.713,19.501Q16.713,20.038 16.945,20.625 17.177,21.212 17.409,21.655 17.641,22.098 17.641,22.286 17.641,22.663 17.365,22.939 17.089,23.215 16.712,23.215L9.283,23.215Q8.906,23.215 8.63,22.939 8.354,22.663 8.354,22.286 8.354,22.083 8.586,21.648 8.818,21.213 9.05,20.632 9.282,20.051 9.282,19.5L1.389,19.5Q0.430999999999999,19.5 -0.251000000000001,18.818 -0.933000000000001,18.136 -0.933000000000001,17.178L-0.933000000000001,1.392Q-0.933000000000001,0.433999999999998 -0.251000000000001,-0.248000000000002 0.430999999999999,-0.930000000000002 1.389,-0.930000000000002L24.603,-0.930000000000002Q25.561,-0.930000000000002 26.243,-0.248000000000002 26.925,0.433999999999998 26.925,1.392z",
                    ShortcutAction = ShortcutAction.ToggleBPLG,
                }
            };

            // Sets the initial flag. The event handlers above may run this same method again
            // later.
            UpdateIsResponsiveEnabled();
        }

        #region Members
        
        #region IsResponsiveEnabled

        /// <summary>
        /// Raised only when the computed value actually differs from the stored one.
        /// </summary>
        public event EventHandler<EventArgs> IsResponsiveEnabledChanged;

        public bool IsResponsiveEnabled
        {
            get { return _isResponsiveEnabled; }
        } 
        #endregion

        #region FormFactorPresets

        /// <summary>
        /// Hands out the list itself, so callers share the same preset instances and their
        /// IsSelected state.
        /// </summary>
        public IEnumerable<FormFactorPreset> FormFactorPresets
        {
            get { return _formFactorPresets; }
        }

        #endregion

        
        private PageViewportServices PageViewportServices
        {
            get  { return _services.PageViewportServices; }
        }

        /// <summary>
        /// Determines whether the current active scene has bootstrap box as root element
        /// </summary>
        private bool HasFormFactorSpecificProperties
        {
            get
            {
                // With the feature turned off, responsive editing is never enabled, whatever the
                // scene contains.
                if (!Features.SupportBootstrapContainer())
                    return false;

                // Only direct children of the root layer are examined; deeper BootstrapBox
                // instances do not count.
                var root = _services.SceneView.Content.RootLayer;

                return root != null && 
                    root.Children.Count > 0 && 
                    root.Children.Any(this.IsRootBootstrapContainer);
            }
        }
        
        #endregion

        #region  Public Methods

        /// <summary>
        /// Picks the preset with the largest MinWidth that does not exceed the width. For example,
        /// 1000 gives MD (992) and 767 gives XS (0). A negative width gives null because XS starts
        /// at 0.
        /// </summary>
        public FormFactorPreset GetPresetToFit(double width)
        {
             return this.FormFactorPresets.OrderByDescending(p => p.MinWidth).FirstOrDefault(p => p.MinWidth <= width);
        }

        /// <summary>
        /// Index 0 is XS and 3 is LG. An index of 4 or more returns null.
        /// </summary>
        public FormFactorPreset GetPreset(int index)
        {
            if (index < _formFactorPresets.Count)
                return _formFactorPresets[index];

            return null;
        }

        /// <summary>
        /// With createTX true, the call does nothing while an undo transaction is already open.
        /// createTX is passed down only to the final viewport-size change.
        /// </summary>
        public void GoToBreakpoint(FormFactorPreset preset, bool createTX = true)
        {
            if (createTX && _services.UndoRedoServices.IsTransactionInProgress)
                return;

            // The device search stays within the current device's family.
            var targetDeviceFamily = this.PageViewportServices.CurrentDevice.DeviceFamily;

            // The preset's upper bound is the MinWidth of the next larger preset. For SM the next
            // preset is MD, so the range searched is 768 up to 992.
            FormFactorPreset nextPreset = FormFactorPresets.OrderBy(p => p.MinWidth).FirstOrDefault(p => p.MinWidth > preset.MinWidth);
            // LG has no larger preset, so its range is left open with int.MaxValue.
            int maxWidth = (nextPreset != null ? nextPreset.MinWidth : int.MaxValue); 

            var info = _platformInfo.GetClosestDeviceConfiguration(targetDeviceFamily, preset.MinWidth, maxWidth);

            // A matching platform configuration takes priority over the generic width fallback.
            if (info != null)
            {
                this.UpdateViewport(info.Device, info.Viewport, info.Orientation, createTX);
            }
            else if (targetDeviceFamily != DeviceFamily.Native)
            {
                // Non-native families with no match fall back to the generic "Browser" device. For
                // the Native family with no match, nothing changes.
                var desktop = Devices.Get("Browser");

                // Only the width comes from the preset; the current viewport height is kept. SM,
                // for example, gives 960 by the present height.
                Dimensions vp = new Dimensions(preset.UsualWidth, _services.PageViewportServices.ViewPortSize.Height);

                this.UpdateViewport(desktop, vp, desktop.DefaultOrientation, createTX);
            }
        }

        /// <summary>
        /// Tries the strongest change first and stops at the first step that reports success, so at
        /// most one of the three changes is applied.
        /// </summary>
        private void UpdateViewport(Device device, Dimensions viewport, DeviceOrientation orientation, bool createTX = true)
        {
            //If changing the device succeeded, exit (The orientation is managed there)
            if (this.PageViewportServices.ChangeDevice(device, viewport, orientation))
                return;

            //Otherwise, if changing the orientation succeeded, exit
            if (this.PageViewportServices.ChangeOrientation(orientation, viewport))
                return;
            
            //Otherwise change the viewport size
            this.PageViewportServices.ChangeViewportSize(false, viewport.Width, viewport.Height, createTX);
        } 
        #endregion

        #region  Private Methods

        /// <summary>
        /// A BootstrapBox counts only when its owning keyframe is the root keyframe. When it has no
        /// explicit owner, the editor's current keyframe stands in as the owner.
        /// </summary>
        bool IsRootBootstrapContainer(Control control)
        {
            if (control is BootstrapBox)
            {
                var root = control as BootstrapBox;
                var explicitOwner = _services.SceneEditorServices.GetOwnerKeyFrame(root, false);
                var owner = explicitOwner ?? _services.SceneEditorServices.CurrentKeyFrame;

                if (owner == _services.SceneEditorServices.RootKeyFrame)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reacts only to a BootstrapBox added to a collection owned by the scene's root layer,
        /// which is the only place HasFormFactorSpecificProperties looks.
        /// </summary>
        private void OnModelAttached(object sender, Infragistics.Models.Data.DataObjectAttachedEventArgs e)
        {
            if (e.Parent is Infragistics.Models.Data.IDataCollection &&
                e.Object is BootstrapBox &&
                (e.Parent as Infragistics.Models.Data.IDataCollection).OwnerObject == _services.SceneView.Content.RootLayer)
                UpdateIsResponsiveEnabled();
        }

        /// <summary>
        /// Any detached BootstrapBox triggers a recompute, whatever its parent was.
        /// </summary>
        private void OnModelDetached(object sender, Infragistics.Models.Data.DataObjectDetachedEventArgs e)
        {
            if (e.Object is BootstrapBox)
                UpdateIsResponsiveEnabled();
        }

        /// <summary>
        /// A device switch can move to or away from "Browser", which changes the result.
        /// </summary>
        private void OnViewportChanged(object sender, EventArgs e)
        {
            this.UpdateIsResponsiveEnabled();
        }

        /// <summary>
        /// Recomputes the flag and acts only when it changes, so repeated events with the same
        /// outcome have no effect.
        /// </summary>
        private void UpdateIsResponsiveEnabled()
        {
            //For now only allow editing responsive props in the browser
            var enabled = _services.PageViewportServices.CurrentDevice.Id == "Browser" && this.HasFormFactorSpecificProperties;

            if (enabled != _isResponsiveEnabled)
            {
                // AutoHeight follows the flag only while a transaction is open and not during undo
                // or redo. Otherwise only the flag and the event change.
                if (_services.UndoRedoServices.IsTransactionInProgress && !_services.UndoRedoServices.IsUndoRedo)
                {
                    _services.SceneView.Content.AutoHeight = enabled;
                }

                // Stored before raising the event, so handlers reading IsResponsiveEnabled see the
                // new value.
                _isResponsiveEnabled = enabled;

                if (this.IsResponsiveEnabledChanged != null)
                    this.IsResponsiveEnabledChanged(this, EventArgs.Empty);
            }
        } 
        #endregion
    }
}
