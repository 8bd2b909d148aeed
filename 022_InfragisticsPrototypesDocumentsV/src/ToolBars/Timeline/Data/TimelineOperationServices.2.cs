using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    /// <summary>
    /// service object that coordinates timeline operations
    /// this service registers PropertyEditableDescriptors 
    /// and ensures all operations on the timeline are under given rules
    /// you can determine the elements and operations that will show up on the timeline
    /// by registering a rule. the rule exposes several callback to allow customization -
    /// when the operation, the element is removed from the timeline - , etc.
    /// </summary>
    public class TimelineOperationServices : IDisposable
    {
        /// one instance can handle several property editors, and each editor must have a unique key

        private readonly string _editorKey = string.Concat("OperationsPropertyEditor_", Environment.TickCount, "_", _Random.Next());

        /// <summary>
        /// Operations subscribed to in ShouldAddOperationToTimeline. Each is released in Dispose or
        /// when the scene removes it.
        /// </summary>
        private readonly ViewDesignerServices _services;

        private readonly List<Operation> _registeredOperations = new List<Operation>();

        private readonly List<TimelineOperationRule> _operationRules = new List<TimelineOperationRule>();

        private readonly EditableProperty[] _registeredEditableProperties;

        /// <summary>
        /// Registers the three editable properties with the MetadataService and subscribes to
        /// OperationRemoved. Both stay in place until Dispose is called.
        /// </summary>
        public TimelineOperationServices(ViewDesignerServices services)
        {
            this._services = services;
            // This must be assigned before RegisterEditableProperties, which iterates the array.
            // PropertyEditorKey is already set, because field initializers run before the
            // constructor body.
            this._registeredEditableProperties = CreateEditableProperties();
            RegisterEditableProperties();

            this._services.SceneEditorServices.OperationRemoved += SceneEditorServicesOperationRemoved;
        }

        /// <summary>
        /// gets the ViewDesignerServices for timeline
        /// </summary>
        public ViewDesignerServices ViewDesignerServices
        {
            get { return this._services; }
        }

        /// <summary>
        /// gets the unique key identifying the editor control
        /// </summary>
        public string PropertyEditorKey
        {
            get { return this._editorKey; }
        }

        /// <summary>
        /// registers an TimelineOperationRule
        /// </summary>
        public void RegisterRule(TimelineOperationRule rule)
        {
            this._operationRules.Add(rule);

        }

        /// <summary>
        /// inits all registered rules and creates the timeline and editor with all registered operations
        /// </summary>
        public void InitRulesAndTimeline()
        {
            // Rules are initialized in registration order. A rule registered after this call is
            // not initialized unless this is called again.
            foreach (TimelineOperationRule rule in this._operationRules)
                rule.InitRule();
        }

        /// <summary>
        /// removes all rules and unregisters attached methods, 
        /// should be called before you drop the services/switch to another timeline
        /// </summary>
        public void Dispose()
        {
            // Undoes what the constructor and ShouldAddOperationToTimeline attached, so operations
            // and the metadata service no longer call into this instance.
            this._services.SceneEditorServices.OperationRemoved -= SceneEditorServicesOperationRemoved;
            foreach (var registeredOperation in this._registeredOperations)
                registeredOperation.PropertyChanged -= OperationPropertyChanged;
            this._registeredOperations.Clear();
            this._operationRules.Clear();
            UnregisterEditableProperties();
        }


        /// <summary>
        /// raised before the given <paramref name="operationObject"/> property is set in the editor.
        /// notifies all rules to register the change and reprocess timeline options
        /// </summary>
        /// <param name="operationObject"></param>
        /// <param name="propertyValue"></param>
        /// <param name="property"></param>
        public void BeforePropertyEditorSetValue(object operationObject, object propertyValue, PropertyInfo property)
        {
            // If the edited object is not an Operation, the rules receive null.
            var operation = operationObject as Operation;

            foreach (var operationRule in this._operationRules)
            {
                if (operationRule.ShouldNotifyOnOperationChanged(operation))
                {
                    // The rule gets a setter instead of the value being written here. It decides
                    // whether and when the value is applied, and to which operation.
                    operationRule.OperationTimelinePropertyChanged(operation, propertyValue, (op, value) =>
                        {
                            property.SetValue(op, value, null);
                        });
                }
            }
        }


        /// <summary>
        /// determines if the given <paramref name="operation"/> will appear on the timeline
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="element"></param>
        /// <returns>if every rule allows to show the <paramref name="operation"/> on the timeline</returns>
        public bool ShouldAddOperationToTimeline(Operation operation, ViewElement element)
        {
            var shouldAdd = true;
            // Every rule is asked even after one has refused, so each rule sees every candidate.
            // The result is true only if all rules agree, and true when no rules are registered.
            foreach (var operationRule in this._operationRules)
            {
                shouldAdd = operationRule.ShouldAddOperationToTimeline(operation, element) ? shouldAdd : false;
            }

            // check if operation should be notified of changes from the current service
            if (this._operationRules.Any(op => op.ShouldNotifyOnOperationChanged(operation)))
            {
                // Subscription does not depend on shouldAdd. An operation kept off the timeline is
                // still tracked for duration, start and easing changes.
                operation.PropertyChanged += OperationPropertyChanged;
                this._registeredOperations.Add(operation);
            }
            return shouldAdd;
        }

        /// <summary>
        /// the operation and its element are explicitly removed from the timeline
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="element"></param>
        public void OperationExplicitlyRemovedFromTimeline(Operation operation, ViewElement element)
        {
            foreach (var operationRule in this._operationRules)
                operationRule.OperationExplicitlyRemovedFromTimeline(operation, element);
        }

        #region Implementation

        /// <summary>
        /// Start must be non-negative. For every selected ChangeOperation, start plus that
        /// operation's own duration must stay within 100000 ms (100 s). Example: with a duration of
        /// 2500, start 97500 is accepted and 97501 is rejected. Other operation types get only the
        /// lower-bound check.
        /// </summary>
        private static bool ValidateStartTimeMilliseconds(object value, IEnumerable<object> objects)
        {
            var startTimeMilliseconds = (int)value;

            return startTimeMilliseconds >= 0 &&
                   !objects.OfType<ChangeOperation>()
                         .Any(obj => obj.Duration + startTimeMilliseconds > 100000);
        }

        /// <summary>
        /// Mirror of the start-time check: each selected ChangeOperation's start plus the new
        /// duration must stay within 100000 ms. A null or non-int value passes as valid.
        /// </summary>
        private static bool ValidateDuration(object value, IEnumerable<object> objects)
        {
            if (value == null || !(value is int))
                return true;
            var duration = (int)value;

            return !objects.OfType<ChangeOperation>()
                            .Any(obj => obj.StartTimeMilliseconds + duration > 100000);
        }

        /// <summary>
        /// Duration and easing are editable only if every selected operation can define a duration.
        /// An empty selection counts as editable.
        /// </summary>
        private static bool CanResizeMultipleOperations(IEnumerable<object> operations)
        {
            return operations.OfType<Operation>().All(op => op.CanDefineDuration);
        }

        /// <summary>
        /// All three properties share this instance's editor key and send edits through
        /// BeforePropertyEditorSetValue, so the rules see every editor change.
        /// </summary>
        private EditableProperty[] CreateEditableProperties()
        {
            return new EditableProperty[]
                {
                    new EditableProperty
                    {
                        OnSetValue = BeforePropertyEditorSetValue,
                        DeclaringType = typeof (Operation),
                        Name = Operation.StartTimeMillisecondsProperty.Name,
                        IsBrowsable = true,
                        PropertyEditorKey = PropertyEditorKey,
                        Description = Infragistics.Prototypes.Model.Views.SR.StartTimeMS,
                        Editor = new EditorAttribute(() => new TextEditor { UpdateOnTextChange = false }, "StartTimeDurationTextEditors"),
                        ValidationAttribute = new ValidationAttribute(ValidateStartTimeMilliseconds, SR.InvalidAnimationAndStartTimeDuration(100) + " " + SR.InvalidAnimationStartTime)
                    },
                     new EditableProperty
                    {
                         OnSetValue = BeforePropertyEditorSetValue,
                        DeclaringType = typeof(ChangeOperation),
                        Name =  Operation.DurationProperty.Name,
                        IsBrowsable = true,
                        PropertyEditorKey = PropertyEditorKey,
                         IsEnabledFunc = CanResizeMultipleOperations,
                        Description= Infragistics.Prototypes.Model.Views.SR.DurationMS,
                        ValidationAttribute = new ValidationAttribute(ValidateDuration, SR.InvalidAnimationAndStartTimeDuration(100)),
                     Editor = new EditorAttribute(()=>new TextEditor{UpdateOnTextChange=false},"StartTimeDurationTextEditors")
                    },
                    new EditableProperty
                    {
                        OnSetValue = BeforePropertyEditorSetValue,
                        DeclaringType = typeof(ChangeOperation),
                        Name =  Operation.EasingProperty.Name,
                        IsBrowsable =true,
                        PropertyEditorKey =PropertyEditorKey,
                        IsEnabledFunc = CanResizeMultipleOperations,
                        Description =Infragistics.Prototypes.Model.Views.SR.Easing,
                        Editor = new EditorAttribute(typeof(EasingEditor))
                    }
                };
        }

        private void RegisterEditableProperties()
        {
            // Registration and removal use the same array, so Dispose removes exactly the
            // instances added here.
            var mds = _services.Surface.Container.GetExportedValue<MetadataService>();
            foreach (var propertyDescriptor in this._registeredEditableProperties)
                mds.AddPropertyMetadata(propertyDescriptor);
        }

        private void UnregisterEditableProperties()
        {
            var mds = _services.Surface.Container.GetExportedValue<MetadataService>();
            foreach (var propertyDescriptor in this._registeredEditableProperties)
                mds.RemovePropertyMetadata(propertyDescriptor);
        }

        private void OperationPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            var operation = sender as Operation;
            if (operation == null)
                return;
            // Only the three timeline properties are forwarded. Other property changes never reach
            // the rules.
            if (e.Property != Operation.DurationProperty &&
                e.Property != Operation.StartTimeMillisecondsProperty &&
                e.Property != Operation.EasingProperty)
                return;
            foreach (var operationRule in this._operationRules)
            {
                if (operationRule.ShouldNotifyOnOperationChanged(operation))
                {
                    // Uses the same rule callback as editor edits, so changes made outside the
                    // property editor also pass through the rules.
                    operationRule.OperationTimelinePropertyChanged(operation, e.NewValue, (op, value) =>
                        {
                            e.Property.SetValue(op, value);
                        });
                }
            }
        }

        private void SceneEditorServicesOperationRemoved(object sender, KeyFrameChangedEventArgs e)
        {
            // Operations never subscribed in ShouldAddOperationToTimeline are ignored.
            if (e.Operation == null || !this._registeredOperations.Contains(e.Operation))
                return;
            e.Operation.PropertyChanged -= OperationPropertyChanged;
            this._registeredOperations.Remove(e.Operation);
        }

        /// <summary>
        /// One shared generator. Instances created within the same tick get successive values
        /// instead of each seeding a new Random from the same clock value.
        /// </summary>
        private static readonly Random _Random = new Random();

        #endregion
    }
}
