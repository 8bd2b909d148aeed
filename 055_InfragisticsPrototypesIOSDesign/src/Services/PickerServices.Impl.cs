/*
 * Keeps picker adorners in the view designer in step with the model: an element that displays a
 * picker gets its designer policy activated while ShowPicker is true, and deactivated when
 * ShowPicker turns false or the element leaves the visual tree. The constructor subscribes to
 * designer and model events, and each handler uses GetPolicyFor or GetProviderFor to pick one of
 * four adorner kinds: iOS7 date picker, iOS7 picker, date picker, or any other picker. Selection
 * changes and ShowPicker turning true bring one adorner to the front, send the previous top one
 * back, then refresh enabled state. During list item template editing, showing pickers' adorners
 * are hidden and later shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.IOS.Design.Adorners;
using Infragistics.Prototypes.IOS.Design.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Designers.Services;
using Infragistics.Designers.Layers;
using Infragistics.Prototypes.Documents;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Designers.Features;


namespace Infragistics.Prototypes.IOS.Design.Services
{
    public class PickerServices
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// The four provider fields stay null until the matching lazy property below first reads
        /// them from the container.
        /// </summary>
        private DatePickerAdornerProvider _datePickerAdornerProvider = null;
        private PickerAdornerProvider _pickerAdornerProvider = null;
        private Adorners.IOS7.DatePickerAdornerProvider _datePickerAdornerProviderIOS7 = null;
        private Adorners.IOS7.PickerAdornerProvider _pickerAdornerProviderIOS7 = null;
        /// <summary>
        /// Adorners hidden when a template edit starts, kept so the same ones can be shown again
        /// when the edit ends.
        /// </summary>
        private readonly List<IPickerAdornerBase> _hiddenPickers = new List<IPickerAdornerBase>();

        /// <summary>
        /// InitializeAdorners runs after the model and visual tree subscriptions but before the
        /// selection and template editor handlers are attached.
        /// </summary>
        public PickerServices(ViewDesignerServices services, IModelServices modelServices)
        {
            _services = services;
            _services.ModelViewServices.ModelAddedToVisualTree += ModelAddedToVisualTree;
            _services.ModelViewServices.ModelRemovedFromVisualTree += ModelRemovedFromVisualTree;
            _services.SceneEditorServices.EditedStateChanged += EditedStateChanged;
            modelServices.ModelPropertyChanged += ModelPropertyChanged;
            _services.ContainerEditServices.RootContainerChanged += RootContainerChanged;

            // Initialize adorners for pickers already showing
            InitializeAdorners();
            _services.SelectionServices.SelectionChanged += SelectionChanged;
            _services.TemplateEditorServices.EditStarted += TemplateEditorServicesEditStarted;
            _services.TemplateEditorServices.EditEnded += TemplateEditorServicesEditEnded;
        }

        /// <summary>
        /// Shows every adorner hidden by TemplateEditorServicesEditStarted, then clears the list so
        /// the next edit starts empty.
        /// </summary>
        void TemplateEditorServicesEditEnded(object sender, EventArgs e)
        {
            // Show any hidden pickers as the presenter is no longer visible
            foreach (IPickerAdornerBase picker in _hiddenPickers)
            {
                picker.Show();
            }
            _hiddenPickers.Clear();
        }

        void TemplateEditorServicesEditStarted(object sender, EventArgs e)
        {

            // Only templates owned by a List are handled; any other owner returns early and
            // nothing is hidden.
            List list = _services.TemplateEditorServices.EditedTemplate.TemplateOwner as List;

            if (list == null)
                return;

            // Collect any showing pickers for the item presenter
            foreach (ListItem item in list.Items)
            {
                // The predicate keeps IDisplaysPicker objects whose ShowPicker is true, the
                // selector returns the object itself, and OfType drops any result that is not a
                // DataObject.
                IEnumerable<DataObject> shownDataObjects =
                    item.Filter<DataObject>((o, p, v) => o is IDisplaysPicker && ((IDisplaysPicker)o).ShowPicker, (o, p, v) => o)
                        .OfType<DataObject>();
                
                foreach (DataObject dataObj in shownDataObjects)
                {
                    // Matched by Id through the provider for this picker's type; a showing picker
                    // with no active adorner is skipped and not recorded.
                    IPickerAdornerBase picker = GetAdornerFor(dataObj as ViewElement);
                    if (picker != null)
                    {
                        _hiddenPickers.Add(picker);
                        picker.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Lazy lookup: the first read fetches the provider from the container and caches it, while
        /// a null result is fetched again on the next read because ?? only assigns when the field
        /// is null.
        /// </summary>
        private DatePickerAdornerProvider DatePickerAdornerProvider
        {
            get
            {
                return _datePickerAdornerProvider ?? (_datePickerAdornerProvider = _services.ContainerServices.GetExportedValue<DatePickerAdornerProvider>());
            }
        }

        private PickerAdornerProvider PickerAdornerProvider
        {
            get
            {
                return _pickerAdornerProvider ?? (_pickerAdornerProvider = _services.ContainerServices.GetExportedValue<PickerAdornerProvider>());
            }
        }

        private Adorners.IOS7.DatePickerAdornerProvider DatePickerAdornerProviderIOS7
        {
            get
            {
                return _datePickerAdornerProviderIOS7 ?? (_datePickerAdornerProviderIOS7 = _services.ContainerServices.GetExportedValue<Adorners.IOS7.DatePickerAdornerProvider>());
            }
        }

        private Adorners.IOS7.PickerAdornerProvider PickerAdornerProviderIOS7
        {
            get
            {
                return _pickerAdornerProviderIOS7 ?? (_pickerAdornerProviderIOS7 = _services.ContainerServices.GetExportedValue<Adorners.IOS7.PickerAdornerProvider>());
            }
        }

        /// <summary>
        /// Yields the active adorners of all four providers in a fixed order, casting each with as;
        /// enumerating it resolves any provider not yet fetched.
        /// </summary>
        private IEnumerable<IPickerAdornerBase> ActivePickerAdorners
        {
            get
            {
                // adorners are stored on four different providers
                foreach (IReusableAdorner activePickerObject in DatePickerAdornerProvider.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }
                foreach (IReusableAdorner activePickerObject in DatePickerAdornerProviderIOS7.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }
 
                foreach (IReusableAdorner activePickerObject in PickerAdornerProvider.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }
                foreach (IReusableAdorner activePickerObject in PickerAdornerProviderIOS7.ActiveAdorners)
                {
                    yield return activePickerObject as IPickerAdornerBase;
                }
            }
        }

        /// <summary>
        /// Get the DesignerPolicy for a given picker.
        /// </summary>
        /// <param name="obj">The DataObject being considered.</param>
        /// <returns>The DesignerPolicy to activate.</returns>
        private MultipleExplicitPolicy GetPolicyFor(DataObject obj)
        {
            if (obj is IOS.Model.IOS7.DatePicker)
                return _services.ContainerServices.GetExportedValue<Adorners.IOS7.DatePickerAdornerPolicy>();

            if (obj is IOS.Model.IOS7.Picker)
                return _services.ContainerServices.GetExportedValue<Adorners.IOS7.PickerAdornerPolicy>();

            if (obj is IOS.Model.DatePicker)
                return _services.ContainerServices.GetExportedValue<DatePickerAdornerPolicy>();

            return _services.ContainerServices.GetExportedValue<PickerAdornerPolicy>();
        }

        /// <summary>
        /// Get the picker adorner that is currently on top.
        /// </summary>
        /// <returns>The picker adorner on top, or null if there is none.</returns>
        private IPickerAdornerBase GetAdornerOnTop()
        {
            return GetPickerOnTop(DatePickerAdornerProviderIOS7.ActiveAdorners) ??
                GetPickerOnTop(PickerAdornerProviderIOS7.ActiveAdorners) ??
                GetPickerOnTop(DatePickerAdornerProvider.ActiveAdorners) ??
                GetPickerOnTop(PickerAdornerProvider.ActiveAdorners);            
        }

        private IReusableAdornerProvider GetProviderFor(DataObject obj)
        {
            if (obj is IOS.Model.IOS7.DatePicker)
                return DatePickerAdornerProviderIOS7;

            if (obj is IOS.Model.IOS7.Picker)
                return PickerAdornerProviderIOS7;

            if (obj is IOS.Model.DatePicker)
                return DatePickerAdornerProvider;

            return PickerAdornerProvider;
        }

        private IPickerAdornerBase GetAdornerFor(ViewElement obj)
        {
            IReusableAdornerProvider provider = GetProviderFor(obj);
            // Matches by Id, not by reference, so an adorner whose model is another instance with
            // the same Id is returned; the adorned model is cast to ViewElement for the
            // comparison.
            return provider.ActiveAdorners.FirstOrDefault(adorner => adorner.AdornedModel != null && ((ViewElement)adorner.AdornedModel).Id == obj.Id) as IPickerAdornerBase;
        }

        #region Event Handlers

        /// <summary>
        /// Reacts only to senders implementing IDisplaysPicker, and compares the property by name
        /// with the DatePicker ShowPicker property, so any picker type's property with that name
        /// takes this path.
        /// </summary>
        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            IDisplaysPicker dataObj = sender as IDisplaysPicker;

            if (dataObj == null)
                return;

            if (e.Property.Name == IOS.Model.DatePicker.ShowPickerProperty.Name)
            {
                bool showPicker = (bool)e.NewValue;
                if (!showPicker)
                {
                    DataObject dataObject = sender as DataObject;

                    GetPolicyFor(dataObject).Deactivate(dataObject);
                }
                else
                {
                    // Activation comes first because DisplayAdornerOnTopForPicker looks the
                    // adorner up among the provider's active adorners and does nothing if it is
                    // not there yet.
                    ActivatePickerPolicy(dataObj); 
                    DisplayAdornerOnTopForPicker(dataObj as DataObject); 
                }
            } 
        }

        /// <summary>
        /// Re-evaluates enabled state for every active picker adorner when the root container
        /// changes; the list is a snapshot, and the method returns early when there are no adorners
        /// or the root is not a ViewElement.
        /// </summary>
        private void RootContainerChanged(object sender, EventArgs e)
        {
            List<IPickerAdornerBase> pickerAdorners = ActivePickerAdorners.ToList();

            if (!pickerAdorners.Any())
                return;

            ViewElement root = _services.GetRootContainer() as ViewElement;
            if (root == null)
                return;

            foreach (IPickerAdornerBase pickerAdorner in pickerAdorners)
            {
                pickerAdorner.UpdateAdornerEnable();
            }
        }

        /// <summary>
        /// Every change of edited state rescans the current view and activates policies for showing
        /// pickers.
        /// </summary>
        private void EditedStateChanged(object sender, SceneEditorEventArgs e)
        {
            InitializeAdorners();
        }

        #endregion // Event Handlers

        private void InitializeAdorners()
        {
            // The direct cast to DataObject below assumes every IDisplaysPicker in the view is a
            // DataObject; a picker that is not would throw.
            IEnumerable<IDisplaysPicker> pickers = _services.SceneEditorServices.CurrentView.GetObjects().OfType<IDisplaysPicker>().Where(dp => dp.ShowPicker);

            foreach (IDisplaysPicker idpPicker in pickers)
            {
                DataObject dataObj = (DataObject)idpPicker;
                MultipleExplicitPolicy policy = GetPolicyFor(dataObj);
                policy.Activate(dataObj);
            }           
        }

        /// <summary>
        /// A picker entering the visual tree gets its policy only while ShowPicker is true;
        /// otherwise it is left inactive.
        /// </summary>
        private void ModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            IDisplaysPicker pickerObject = e.DataObject as IDisplaysPicker;

            if (pickerObject == null)
                return;

            if (pickerObject.ShowPicker)
            {
                ActivatePickerPolicy(pickerObject); 
            }
        }

        private void ModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            IDisplaysPicker pickerObject = e.DataObject as IDisplaysPicker;

            if (pickerObject == null)
                return;

            // Unlike the add path, the policy is deactivated whatever ShowPicker currently is.
            DeactivatePickerPolicy(e.DataObject as IDisplaysPicker);
        }


        private void ActivatePickerPolicy(IDisplaysPicker obj)
        {
            DataObject dataObj = (DataObject)obj;

            MultipleExplicitPolicy policy = GetPolicyFor(dataObj);

            policy.Activate(dataObj);
        }

        private void DeactivatePickerPolicy(IDisplaysPicker obj)
        {
            DataObject dataObj = (DataObject)obj;

            MultipleExplicitPolicy policy = GetPolicyFor(dataObj);

            policy.Deactivate(dataObj);
        }

        /// <summary>
        /// Brings the first picker among the added items to the front; when items were added but
        /// none is a picker, the method returns before the removed item handling and the enabled
        /// state refresh.
        /// </summary>
        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                IDisplaysPicker picker = null;
                foreach (DataObject obj in e.AddedItems)
                {
                    picker = obj as IDisplaysPicker;
                    if (picker != null)
                    {
                        break;
                    }
                }
                // if we don't have a selected picker, don't update any adroner state
                if (picker == null)
                    return;
                DisplayAdornerOnTopForPicker(picker as DataObject);
            }

            //update the adorner who went out of selection
            IPickerAdornerBase pickerOnTop = GetAdornerOnTop();
            // If the adorner now on top belongs to a deselected model, it is sent back and the
            // first picker still in the current selection, if any, is brought forward.
            if (e.RemovedItems != null && e.RemovedItems.Count > 0 && 
                pickerOnTop != null && e.RemovedItems.Contains(pickerOnTop.AdornedModel))
            {
                DataObject lastSelectedPicker = _services.SelectionServices.Selection.FirstOrDefault(selected => selected is IDisplaysPicker);
                if (lastSelectedPicker != null)
                {
                    IPickerAdornerBase pickerAdorner = GetAdornerFor(lastSelectedPicker as ViewElement);
                    // Runs even when the remaining selected picker has no active adorner, so the
                    // old top adorner is sent back with nothing raised in its place.
                    pickerOnTop.SendToBackEnabled();
                    if (pickerAdorner != null)
                    {
                        pickerAdorner.BringToFront();
                    }
                } 
            }

            // Runs on every path that reaches here, so each active picker adorner recomputes its
            // enabled state after the selection changes.
            foreach (IPickerAdornerBase adorner in ActivePickerAdorners)
            {
                adorner.UpdateAdornerEnable();
            }
        }

        /// <summary>
        /// Returns the first adorner that implements IPickerAdornerBase and reports IsOnTop, or
        /// null for an empty sequence or when none is on top.
        /// </summary>
        private IPickerAdornerBase GetPickerOnTop(IEnumerable<IReusableAdorner> adorners)
        {
            foreach (IReusableAdorner adorner in adorners)
            {
                IPickerAdornerBase adr = adorner as IPickerAdornerBase;
                if (adr != null && adr.IsOnTop)
                    return adr;
            }
            return null;
        }

        private void DisplayAdornerOnTopForPicker(DataObject picker)
        {
            // Matches by reference to the model, unlike GetAdornerFor which matches by Id; a
            // picker with no active adorner leaves the stacking unchanged.
            IReusableAdorner selectedAdorner = GetProviderFor(picker).ActiveAdorners.FirstOrDefault(a => a.AdornedModel == picker);
            if (selectedAdorner == null)
                return;

            // The current top adorner is sent back before the selected one is raised; if the
            // selected one is already on top, it is sent back and then brought front again.
            IPickerAdornerBase pickerOnTop = GetAdornerOnTop();
            if (pickerOnTop != null)
            {
                pickerOnTop.SendToBackEnabled();
            }
            ((IPickerAdornerBase)selectedAdorner).BringToFront();
        }
    }
}
