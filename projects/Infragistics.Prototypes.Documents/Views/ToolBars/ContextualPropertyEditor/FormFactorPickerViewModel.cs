/*
 * Keeps the selected form-factor preset in step with the page viewport width, and moves the
 * viewport when the user picks a preset. After binding, each ViewportChanged event asks
 * ResponsiveServices for the preset that fits the current width. That preset is then assigned
 * under the _isUpdating flag, so the assignment does not jump back to a breakpoint. Selecting a
 * preset any other way calls GoToBreakpoint. The preset list is copied once, in the constructor.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Services.Analytics;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public class FormFactorPickerViewModel : ViewModelBase
    {
        private readonly ViewDesignerServices _services;
        private readonly PlatformInfo _platformInfo;
        /// <summary>
        /// A fixed snapshot of the presets. Because it is exposed as an ICollection over an array,
        /// any attempt to add or remove items throws.
        /// </summary>
        private readonly FormFactorPreset[] _presets;
        private FormFactorPreset _selectedPreset;
        /// <summary>
        /// True only while UpdateSelectedPreset is assigning SelectedPreset. It tells a
        /// viewport-driven change apart from a user choice.
        /// </summary>
        private bool _isUpdating;

        public FormFactorPickerViewModel(ViewDesignerServices services, PlatformInfo platformInfo)
        {
            _services = services;
            _platformInfo = platformInfo;
            // Make a snapshot so the list doesn't change,
            // otherwise new preset breakpoints that are similar in width to eachother
            // will cause their associated formfactors to blink when moving through their
            // breakpoints.
            _presets = _services.ResponsiveServices.FormFactorPresets.ToArray();
        }

        /// <summary>
        /// The setter keeps IsSelected true on at most this one preset by clearing the old one
        /// first. Assigning the same instance does nothing at all.
        /// </summary>
        public FormFactorPreset SelectedPreset
        {
            get
            {
                return _selectedPreset;
            }
            set
            {
                if (value != _selectedPreset)
                {
                    if (_selectedPreset != null)
                    {
                        _selectedPreset.IsSelected = false;
                    }
                    _selectedPreset = value;
                    if (_selectedPreset != null)
                    {
                        _selectedPreset.IsSelected = true;
                    }
                    this.RaisePropertyChanged("SelectedPreset");
                    // Skipping this during a viewport update prevents a loop: viewport change,
                    // then preset change, then GoToBreakpoint, then another viewport change.
                    if (!_isUpdating)
                    {
                        UpdateCurrentViewport();
                    }
                }
            }
        }

        public ICollection<FormFactorPreset> FormFactorPresets
        {
            get
            {
                return _presets;
            }
        }

        private PageViewportServices PageViewportServices
        {
            get
            {
                return _services.PageViewportServices;
            }
        }

        private ResponsiveServices FormFactorServices
        {
            get
            {
                return _services.ResponsiveServices;
            }
        }

        /// <summary>
        /// The preset is matched once before subscribing, so the selection is correct even before
        /// any viewport event arrives.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();
            UpdateSelectedPreset();
            PageViewportServices.ViewportChanged += this.OnPageViewportChanged;
        }

        /// <summary>
        /// Unsubscribes the same handler that OnBind added, so an unbound model no longer reacts to
        /// viewport changes.
        /// </summary>
        protected override void OnUnbind()
        {
            base.OnUnbind();
            PageViewportServices.ViewportChanged -= this.OnPageViewportChanged;
        }

        /// <summary>
        /// Clearing the selection to null does not move the viewport.
        /// </summary>
        private void UpdateCurrentViewport()
        {
            FormFactorPreset preset = this.SelectedPreset;
            if (preset == null)
            {
                return;
            }

            FormFactorServices.GoToBreakpoint(preset, true);
        }

        private void UpdateSelectedPreset()
        {
            // Example: a viewport width change triggers GetPresetToFit(width). The result is
            // assigned with _isUpdating set to true, so only IsSelected and PropertyChanged are
            // updated.
            Dimensions size = PageViewportServices.ViewPortSize;
            _isUpdating = true;
            try
            {
                this.SelectedPreset = FormFactorServices.GetPresetToFit(size.Width);
            }
            finally
            {
                _isUpdating = false;
            }
        }

        private void OnPageViewportChanged(object sender, EventArgs e)
        {
            UpdateSelectedPreset();
        }
    }
}
