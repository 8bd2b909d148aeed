/*
 * Keeps three lists of control data types (essentials, iOS and iOS7) and the currently selected
 * pack, and builds the toolbox list from them. The Add methods fill the lists, keeping only types
 * whose design metadata marks them for the toolbox; each call appends to what is already there.
 * SelectedPack chooses which list SelectedPackControls returns and raises SelectedPackChanged when
 * it changes. GetToolboxControls reads both the lists and SelectedPack, so its output depends on
 * which Add calls and which pack selection came before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views
{
    public class PackManager 
    {
        #region Variables

        private readonly List<DataType> _essentialsControls;
        private readonly List<DataType> _iosControls;
        private readonly List<DataType> _ios7Controls;

        #endregion //Variables


        #region Constructor

        public PackManager()
        {
            _essentialsControls = new List<DataType>();
            _iosControls = new List<DataType>();
            _ios7Controls = new List<DataType>();
        }

        #endregion //Constructor


        #region Properties


        /// <summary>
        /// True once at least one toolbox-visible type has been added through AddiOSControls; the
        /// iOS7 list plays no part here.
        /// </summary>
        public bool IOSEnabled
        {
            get { return IOSControls.Any(); }
        }

        public IEnumerable<DataType> EssentialsControls
        {
            get { return _essentialsControls; }
        }

        public IEnumerable<DataType> IOSControls
        {
            get { return _iosControls; }
        }

        public IEnumerable<DataType> IOS7Controls
        {
            get { return _ios7Controls; }
        }

        private ControlPack _selectedPack;
        public ControlPack SelectedPack
        {
            get { return _selectedPack; }
            set
            {
                if (_selectedPack != value)
                {
                    _selectedPack = value;
                    NotifySelectedPackChanged();
                }
            }
        }

        public IEnumerable<DataType> SelectedPackControls
        {
            get
            {
                // Any pack value other than IOS7 or IOS falls back to the essentials list.
                switch (this.SelectedPack)
                {
                    case ControlPack.IOS7:
                        return IOS7Controls;
                    case ControlPack.IOS:
                        return IOSControls;
                    default:
                        return EssentialsControls;
                }
            }
        }

        /// <summary>
        /// Provides a list of controls supported by this Prototyper app which can be contstructed by the user.
        /// </summary>
        /// <param name="isFreeVersion">True if only the free controls should be returned.</param>
        /// <param name="currentDeviceIsIOS">True if the current device uses the iOS packs.</param>
        /// <param name="isResponsiveLayout">True if only controls supporting responsive layout should be returned.</param>
        /// <returns>Enumerable of the controls, each paired with whether it is enabled.</returns>
        public IEnumerable<Tuple<DataType,bool>> GetToolboxControls(bool isFreeVersion, bool currentDeviceIsIOS, bool isResponsiveLayout = false)
        {
            // Always include the essentials
            foreach (var controlType in _essentialsControls)
            {
                // A type with no ControlDesignMetadata counts as not supporting responsive layout,
                // so it is skipped when isResponsiveLayout is true.
                var cdm = controlType.GetMetadata<ControlDesignMetadata>(true);
                if (isResponsiveLayout && (cdm == null || !cdm.SupportsResponsive))
                {
                    continue;
                }

                // On a non-iOS device every essential control is enabled. On an iOS device it is
                // enabled only if it also appears in the selected pack's list; for example, with
                // IOS7 selected, an essential type missing from the iOS7 list is yielded as
                // disabled.
                yield return new Tuple<DataType,bool>(controlType,!currentDeviceIsIOS || SelectedPackControls.Contains(controlType));
            }

            // When using the paid version 
            // Also included all the iOS and iOS7 Controls
            if (!isFreeVersion && !isResponsiveLayout)
            {
                // Unlike SelectedPackControls, every pack other than IOS, the essentials pack
                // included, takes the iOS7 list here.
                IEnumerable<DataType> controls = SelectedPack == ControlPack.IOS ? _iosControls : _ios7Controls;
                foreach (var controlType in controls)
                {
                    // Types already yielded in the essentials loop are skipped, so no type is
                    // listed twice.
                    if (_essentialsControls.Contains(controlType))
                    {
                        continue;
                    }
                    // Pack-specific controls are enabled only when the current device is iOS.
                    yield return new Tuple<DataType,bool>(controlType, currentDeviceIsIOS);                   
                }
            }
        }

        #endregion //Properties

        #region Public Methods

        public void AddCommonControls(IEnumerable<DataType> controls)
        {
            _essentialsControls.AddRange(controls.Where(DisplaysInToolbox));
        }

        public void AddiOSControls(IEnumerable<DataType> controls)
        {
            _iosControls.AddRange(controls.Where(DisplaysInToolbox));
        }

        public void AddiOS7Controls(IEnumerable<DataType> controls)
        {
            _ios7Controls.AddRange(controls.Where(DisplaysInToolbox));
        }

        /// <summary>
        /// A type with no DesignMetadata is treated as not shown in the toolbox and is dropped by
        /// the Add methods.
        /// </summary>
        private bool DisplaysInToolbox(DataType controlType)
        {
            DesignMetadata metaData = controlType.GetMetadata<DesignMetadata>(true);
            return metaData != null && metaData.DisplayInToolbox;
        }

        #endregion //Public Methods

        #region Events

        public event EventHandler SelectedPackChanged;

        private void NotifySelectedPackChanged()
        {
            // The event fires only after a real change, because the SelectedPack setter skips
            // equal values.
            if (this.SelectedPackChanged != null)
                this.SelectedPackChanged(this, EventArgs.Empty);
        }

        #endregion //Events
    }
}
