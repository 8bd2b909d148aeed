using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Manages the available control packs, and determines which controls are
    /// displayed in the control toolbox.
    /// </summary>
    public class PackManager
    {
        /// <summary>
        /// These lists only grow; nothing here removes or clears entries, so adding the same batch
        /// twice produces duplicates.
        /// </summary>
        private readonly List<DataType> _essentialsControls;
        private readonly List<DataType> _iosControls;
        private readonly List<DataType> _ios7Controls;
        private ControlPack _selectedPack;

        /// <summary>
        /// Creates a new instance of PackManager.
        /// </summary>
        public PackManager()
        {
            _essentialsControls = new List<DataType>();
            _iosControls = new List<DataType>();
            _ios7Controls = new List<DataType>();
        }

        /// <summary>
        /// Indicates whether the iOS control pack is enabled (i.e. if there
        /// are any controls for the pack defined).
        /// </summary>
        public bool IOSEnabled => IOSControls.Any();

        /// <summary>
        /// Gets the enumeration of controls available in the Essentials control pack.
        /// </summary>
        public IEnumerable<DataType> EssentialsControls => _essentialsControls;

        /// <summary>
        /// Gets the enumeration of controls that are available in the iOS control pack.
        /// </summary>
        public IEnumerable<DataType> IOSControls => _iosControls;

        /// <summary>
        /// Gets the enumeration of controls that are available in the iOS 7 control pack.
        /// </summary>
        public IEnumerable<DataType> IOS7Controls => _ios7Controls;

        /// <summary>
        /// Gets or sets the currently selected control pack.
        /// </summary>
        public ControlPack SelectedPack
        {
            get => _selectedPack;
            set
            {
                // The event fires only on a real change, so assigning the current pack again
                // raises nothing.
                if (_selectedPack != value)
                {
                    _selectedPack = value;
                    NotifySelectedPackChanged();
                }
            }
        }

        /// <summary>
        /// Gets an enumeration of the available controls for the currently seelcted control pack.
        /// </summary>
        public IEnumerable<DataType> SelectedPackControls
        {
            get
            {
                // Any pack other than IOS or IOS7 falls back to the Essentials list.
                switch (SelectedPack)
                {
                    case ControlPack.IOS7: return IOS7Controls;
                    case ControlPack.IOS: return IOSControls;
                    default: return EssentialsControls;
                }
            }
        }

        /// <summary>
        /// Gets an enumeration of controls that should appear in the toolbox.
        /// </summary>
        /// <param name="isFreeVersion">Indicates whether the current Indigo
        /// Design installation is the free version.</param>
        /// <param name="currentDeviceIsIOS">Indicates whether the currently displayed
        /// device is an iOS device.</param>
        /// <returns>
        /// An enumeration of Tuples. Each Tuple has two properties:
        /// The DataType identifying the control, and a boolean that indicates
        /// whether the control should be enabled (i.e. it can be dragged to the
        /// canvas to add it to the view.
        /// </returns>
        public IEnumerable<Tuple<DataType, bool>> GetToolboxControls(bool isFreeVersion, bool currentDeviceIsIOS)
        {
            // Show all common controls.
            foreach (var item in _essentialsControls)
            {
                // Check if the item exists in the selected control pack list.
                yield return Tuple.Create(item, !currentDeviceIsIOS || SelectedPackControls.Contains(item));
            }

            // Show iOS-specific controls.
            if (!isFreeVersion)
            {
                // Append only controls that are not part of the essentials pack.
                var platformControls = SelectedPack == ControlPack.IOS ? _iosControls : _ios7Controls;
                // Only the iOS or iOS 7 list is appended here, so when the selected pack is the
                // Essentials pack, the iOS 7 list is the one shown.
                foreach (var item in platformControls)
                {
                    // Controls already listed in the common section are skipped so that no control
                    // appears twice in the toolbox.
                    if (!_essentialsControls.Contains(item))
                    {
                        // Platform-specific controls are enabled only on an iOS device, whatever
                        // pack is selected.
                        yield return Tuple.Create(item, currentDeviceIsIOS);
                    }
                }
            }
        }

        /// <summary>
        /// Adds controls to the collection of common controls.
        /// </summary>
        /// <param name="controls">The collection of controls to add.</param>
        public void AddCommonControls(IEnumerable<DataType> controls)
        {
            // Controls without DesignMetadata, or whose metadata has DisplayInToolbox off, are
            // dropped here, so the lists never hold hidden controls.
            _essentialsControls.AddRange(controls.Where(this.DisplaysInToolbox));
        }

        /// <summary>
        /// Adds controls to the collection of iOS-specific controls.
        /// </summary>
        /// <param name="controls">The collection of controls to add.</param>
        public void AddiOSControls(IEnumerable<DataType> controls)
        {
            // Filtering at add time means IOSEnabled is false when every supplied control is
            // hidden from the toolbox.
            _iosControls.AddRange(controls.Where(this.DisplaysInToolbox));
        }

        /// <summary>
        /// Adds controls to the collection of iOS 7-specific controls.
        /// </summary>
        /// <param name="controls">The collection of controls to add.</param>
        public void AddiOS7Controls(IEnumerable<DataType> controls)
        {
            _ios7Controls.AddRange(controls.Where(this.DisplaysInToolbox));
        }

        private bool DisplaysInToolbox(DataType controlType)
        {
            // The true argument is passed through to GetMetadata; a null result counts as "not
            // displayed".
            var metadata = controlType.GetMetadata<DesignMetadata>(true);

            return metadata != null && metadata.DisplayInToolbox;
        }

        /// <summary>
        /// Called from the SelectedPack setter after the field is updated, so handlers read the new
        /// pack.
        /// </summary>
        private void NotifySelectedPackChanged()
        {
            // The handler is copied by the null-conditional call, so a handler removed on another
            // thread between check and call is not a null dereference.
            SelectedPackChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event that is raised when the SelectedPack changes.
        /// </summary>
        public event EventHandler SelectedPackChanged;
    }
}
