/*
 * Keeps picker overlays (adorners) on the design surface in step with the model, the selection and
 * template editing. The constructor subscribes to events from the designer and model services and
 * then activates policies for pickers already in the current view. A picker model whose ShowPicker
 * is true has the policy matching its type activated, and that policy is deactivated when
 * ShowPicker turns false or the model leaves the visual tree. Adorners are read back from four
 * lazily resolved providers, one per picker kind, to find the one on top and to bring another to
 * the front. While a list template is being edited, the adorners of its items are held in a shared
 * list as hidden and shown again when the edit ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Design.Adorners;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.IOS.Design.Services
{
    /// <summary>
    /// Picker related services.
    /// </summary>
    [Export]
    public class PickerServices
    {
        /// <summary>
        /// The constructor subscribes to events on these services, and the lazy provider properties
        /// and GetPolicyFor resolve their exports through its ContainerServices.
        /// </summary>
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Filled only by TemplateEditorServicesEditStarted and emptied only by
        /// TemplateEditorServicesEditEnded, which calls Show on each entry before clearing the
        /// list.
        /// </summary>
        private readonly List<IPickerAdornerBase> _hiddenPickers = new List<IPickerAdornerBase>();
        /// <summary>
        /// These four cache fields stay null until the matching property is first read.
        /// </summary>
        private DatePickerAdornerProvider _datePickerAdornerProvider;
        private PickerAdornerProvider _pickerAdornerProvider;
        private Adorners.IOS7.DatePickerAdornerProvider _datePickerAdornerProviderIOS7;
        private Adorners.IOS7.PickerAdornerProvider _pickerAdornerProviderIOS7;

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerServices"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <param name="modelServices">The model services.</param>
        public PickerServices(ViewDesignerServices services, IModelServices modelServices)
        {
            _services = services;

            _services.ModelViewServices.ModelAddedToVisualTree += ModelAddedToVisualTree;
            _services.ModelViewServices.ModelRemovedFromVisualTree += ModelRemovedFromVisualTree;
            _services.SceneEditorServices.EditedStateChanged += EditedStateChanged;
            modelServices.ModelPropertyChanged += ModelPropertyChanged;
            _services.ContainerEditServices.RootContainerChanged += RootContainerChanged;
            
            // Activates policies for pickers in the current view that already have ShowPicker set;
            // the same step runs again on every EditedStateChanged.
            InitializeAdorners();

            _services.SelectionServices.SelectionChanged += SelectionChanged;
            
            _services.TemplateEditorServices.EditStarted += TemplateEditorServicesEditStarted;
            _services.TemplateEditorServices.EditEnded += TemplateEditorServicesEditEnded;
        }

        /// <summary>
        /// Gets the date picker adorner provider.
        /// </summary>
        private DatePickerAdornerProvider DatePickerAdornerProvider
        {
            get
            {
                // The null-coalescing assignment resolves the export from the container on first
                // read and caches it, so later reads return the same instance; the three
                // properties below follow the same pattern.
                return _datePickerAdornerProvider
                    ?? (_datePickerAdornerProvider = _services.ContainerServices.GetExportedValue<DatePickerAdornerProvider>());
            }
        }

        /// <summary>
        /// Gets the picker adorner provider.
        /// </summary>
        private PickerAdornerProvider PickerAdornerProvider
        {
            get
            {
                return _pickerAdornerProvider
                    ?? (_pickerAdornerProvider = _services.ContainerServices.GetExportedValue<PickerAdornerProvider>());
            }
        }

        /// <summary>
        /// Gets the date picker adorner provider ios7.
        /// </summary>
        private Adorners.IOS7.DatePickerAdornerProvider DatePickerAdornerProviderIOS7
        {
            get
            {
                return _datePickerAdornerProviderIOS7
                    ?? (_datePickerAdornerProviderIOS7 = _services.ContainerServices.GetExportedValue<Adorners.IOS7.DatePickerAdornerProvider>());
            }
        }

        /// <summary>
        /// Gets the picker adorner provider ios7.
        /// </summary>
        private Adorners.IOS7.PickerAdornerProvider PickerAdornerProviderIOS7
        {
            get
            {
                return _pickerAdornerProviderIOS7
                    ?? (_pickerAdornerProviderIOS7 = _services.ContainerServices.GetExportedValue<Adorners.IOS7.PickerAdornerProvider>());
            }
        }

        /// <summary>
        /// Yields adorners lazily in a fixed order: date, iOS7 date, picker, iOS7 picker. Providers
        /// are read when enumeration happens, so callers that need a stable set take a snapshot
        /// with ToList. An adorner that does not implement IPickerAdornerBase comes through as
        /// null.
        /// </summary>
        private IEnumerable<IPickerAdornerBase> ActivePickerAdorners
        {
            get
            {
                foreach (var activePickerObject in DatePickerAdornerProvider.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }

                foreach (var activePickerObject in DatePickerAdornerProviderIOS7.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }

                foreach (var activePickerObject in PickerAdornerProvider.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }

                foreach (var activePickerObject in PickerAdornerProviderIOS7.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }
            }
        }

        /// <summary>
        /// Shows every adorner hidden when the edit started, then empties the list so the next edit
        /// starts from nothing.
        /// </summary>
        private void TemplateEditorServicesEditEnded(object sender, EventArgs e)
        {
            foreach (IPickerAdornerBase adorner in _hiddenPickers)
            {
                adorner.Show();
            }

            _hiddenPickers.Clear();
        }

        /// <summary>
        /// Acts only when the edited template belongs to a List. Template edits on any other owner
        /// leave all adorners visible.
        /// </summary>
        private void TemplateEditorServicesEditStarted(object sender, EventArgs e)
        {
            var list = _services.TemplateEditorServices.EditedTemplate.TemplateOwner as List;

            if (list == null)
            {
                return;
            }

            foreach (var item in list.Items)
            {
                // Filter gets two lambdas: a predicate that keeps objects implementing
                // IDisplaysPicker with ShowPicker true, and a selector that returns the object
                // itself.
                var pickerEnabled = item.Filter<DataObject>((o, p, v) => o is IDisplaysPicker && ((IDisplaysPicker)o).ShowPicker, (o, p, v) => o).Cast<IDisplaysPicker>();

                foreach (var obj in pickerEnabled)
                {
                    // An object with no active overlay in its provider is skipped.
                    var adorner = GetAdornerFor(obj);
                    if (adorner == null)
                    {
                        continue;
                    }

                    _hiddenPickers.Add(adorner);
                    adorner.Hide();
                }
            }
        }

        /// <summary>
        /// The type tests run in this order and the first match wins. Any other object, including
        /// one that is not a picker, gets the general picker policy. Policies are resolved from the
        /// container on each call rather than cached.
        /// </summary>
        private MultipleExplicitPolicy GetPolicyFor(DataObject obj)
        {
            if (obj is Model.IOS7.DatePicker)
            {
                return _services.ContainerServices.GetExportedValue<Adorners.IOS7.DatePickerAdornerPolicy>();
            }

            if (obj is Model.IOS7.Picker)
            {
                return _services.ContainerServices.GetExportedValue<Adorners.IOS7.PickerAdornerPolicy>();
            }
            
            if (obj is Model.DatePicker)
            {
                return _services.ContainerServices.GetExportedValue<Design.Adorners.DatePickerAdornerPolicy>();
            }

            return _services.ContainerServices.GetExportedValue<Design.Adorners.PickerAdornerPolicy>();
        }

        /// <summary>
        /// Returns the first adorner whose IsOnTop is set, searching iOS7 date, iOS7 picker, date
        /// and then plain picker providers; null when no active adorner is on top.
        /// </summary>
        private IPickerAdornerBase GetAdornerOnTop()
        {
            return GetPickerOnTop(DatePickerAdornerProviderIOS7.ActiveAdorners) 
                   ?? GetPickerOnTop(PickerAdornerProviderIOS7.ActiveAdorners) 
                   ?? GetPickerOnTop(DatePickerAdornerProvider.ActiveAdorners)
                   ?? GetPickerOnTop(PickerAdornerProvider.ActiveAdorners);
        }

        /// <summary>
        /// Uses the same type order as GetPolicyFor, so the provider searched matches the policy
        /// that was activated. A null argument fails every test and yields the general picker
        /// provider.
        /// </summary>
        private IReusableAdornerProvider GetProviderFor(IDisplaysPicker obj)
        {
            if (obj is Model.IOS7.DatePicker)
            {
                return DatePickerAdornerProviderIOS7;
            }

            if (obj is Model.IOS7.Picker)
            {
                return PickerAdornerProviderIOS7;
            }

            if (obj is Model.DatePicker)
            {
                return DatePickerAdornerProvider;
            }

            return PickerAdornerProvider;
        }

        private IPickerAdornerBase GetAdornerFor(IDisplaysPicker obj)
        {
            var provider = GetProviderFor(obj);

            // Returns null when the provider has no active adorner for this model or the adorner
            // found does not implement IPickerAdornerBase.
            return provider.ActiveAdorners.FirstOrDefault(adorner => adorner.AdornedModel == obj) as IPickerAdornerBase;

        }

        /// <summary>
        /// Reacts only to a property whose name equals the date picker's ShowPicker property name,
        /// on any sender implementing IDisplaysPicker.
        /// </summary>
        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            IDisplaysPicker picker = sender as IDisplaysPicker;
            if (picker == null)
            {
                return;
            }

            if (e.Property.Name == Model.DatePicker.ShowPickerProperty.Name)
            {
                // Unboxes the new value, so it must be a boxed bool.
                bool newValue = (bool)(e.NewValue);
                if (!newValue)
                {
                    DataObject model = sender as DataObject;
                    GetPolicyFor(model).Deactivate(model);
                }
                else
                {
                    // The policy is activated before bringing the adorner forward, because
                    // DisplayAdornerOnTopForPicker does nothing when no active adorner exists for
                    // the picker.
                    ActivatePickerPolicy(picker);
                    DisplayAdornerOnTopForPicker(picker);
                }
            }
        }

        private void RootContainerChanged(object sender, EventArgs e)
        {
            // Taken as a list so the emptiness check and the loop below see the same adorners.
            var activeAdorners = ActivePickerAdorners.ToList();

            if (!activeAdorners.Any())
            {
                return;
            }

            // Adorners are refreshed only when the root container is a ViewElement. Otherwise the
            // method returns without touching them.
            ViewElement rootContainer = _services.GetRootContainer() as ViewElement;

            if (rootContainer == null)
            {
                return;
            }

            foreach (IPickerAdornerBase adorner in activeAdorners)
            {
                adorner.UpdateAdornerEnable();
            }
        }

        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            InitializeAdorners();
        }

        private void InitializeAdorners()
        {
            // DataVisitor.GetObjects walks the current view. Only pickers with ShowPicker true are
            // activated, and nothing here deactivates pickers that are not shown.
            foreach (var item in DataVisitor.GetObjects(_services.SceneEditorServices.CurrentView).OfType<IDisplaysPicker>().Where(dp => dp.ShowPicker))
            {
                var obj = (DataObject)item;
                GetPolicyFor(obj).Activate(obj);
            }
        }

        private void ModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            IDisplaysPicker dataObject = e.DataObject as IDisplaysPicker;
            if (dataObject == null)
            {
                return;
            }

            // A picker added with ShowPicker false gets no policy. Removal below deactivates
            // regardless of ShowPicker.
            if (dataObject.ShowPicker)
            {
                ActivatePickerPolicy(dataObject);
            }
        }

        private void ModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            IDisplaysPicker dataObject = e.DataObject as IDisplaysPicker;
            if (dataObject == null)
            {
                return;
            }

            DeactivatePickerPolicy(e.DataObject as IDisplaysPicker);
        }

        private void ActivatePickerPolicy(IDisplaysPicker obj)
        {
            DataObject model = (DataObject)obj;
            GetPolicyFor(model).Activate(model);
        }

        private void DeactivatePickerPolicy(IDisplaysPicker obj)
        {
            DataObject model = (DataObject)obj;
            GetPolicyFor(model).Deactivate(model);
        }

        /// <summary>
        /// The first added picker, if any, is brought to the front. If the current top adorner's
        /// model was removed, it is sent back and the first selected picker's adorner is brought
        /// forward. Finally every active adorner refreshes its enabled state.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                IDisplaysPicker pickerAdded = null;
                foreach (var item in e.AddedItems)
                {
                    pickerAdded = item as IDisplaysPicker;
                    if (pickerAdded != null)
                    {
                        break;
                    }
                }

                // When items were added but none is a picker, the method returns here and skips
                // both the removed-item handling and the enabled-state refresh.
                if (pickerAdded == null)
                {
                    return;
                }

                DisplayAdornerOnTopForPicker(pickerAdded);
            }

            // Read after any bring-to-front above, so it reflects that change.
            var currentOnTopP = GetAdornerOnTop();
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                if (currentOnTopP != null && e.RemovedItems.Contains(currentOnTopP.AdornedModel))
                {
                    // May be null when no selected item is a picker. GetAdornerFor then searches
                    // the general picker provider and usually returns null, so nothing is brought
                    // forward.
                    var selection = _services.SelectionServices.Selection.FirstOrDefault(selected => selected is IDisplaysPicker) as IDisplaysPicker;
                    var newOnTopPicker = GetAdornerFor(selection);

                    currentOnTopP.SendToBackEnabled();

                    if (newOnTopPicker != null)
                    {
                        newOnTopPicker.BringToFront();
                    }
                }
            }

            foreach (var activeAdorner in ActivePickerAdorners)
            {
                activeAdorner.UpdateAdornerEnable();
            }
        }

        /// <summary>
        /// Returns the first adorner in the sequence that implements IPickerAdornerBase and reports
        /// IsOnTop, or null when none does.
        /// </summary>
        private IPickerAdornerBase GetPickerOnTop(IEnumerable<IReusableAdorner> adorners)
        {
            foreach (var item in adorners)
            {
                var picker = item as IPickerAdornerBase;
                if (picker != null && picker.IsOnTop)
                {
                    return picker;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns with no change when the picker has no active adorner. Example: selecting a date
        /// picker while an iOS7 picker's adorner is on top sends the iOS7 adorner back with
        /// SendToBackEnabled and then brings the date picker's adorner to front. If the picker's
        /// own adorner is already on top, it is sent back and brought forward again.
        /// </summary>
        private void DisplayAdornerOnTopForPicker(IDisplaysPicker picker)
        {
            var newTop = GetProviderFor(picker).ActiveAdorners.FirstOrDefault(a => a.AdornedModel == picker);
            if (newTop == null)
            {
                return;
            }

            var currentTop = GetAdornerOnTop();

            if (currentTop != null)
            {
                currentTop.SendToBackEnabled();
            }

            ((IPickerAdornerBase)newTop).BringToFront();
        }
    }
}
