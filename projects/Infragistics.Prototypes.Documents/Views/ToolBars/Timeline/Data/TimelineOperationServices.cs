/*
 * Connects the timeline rules to the property editor and to scene operations. The constructor
 * builds three editable property descriptions (start time, duration and easing), registers them
 * with the surface's metadata service under a per-instance editor key, and subscribes to scene
 * operation removal. Callers add rules with RegisterRule, call InitRulesAndTimeline, then pass
 * each operation through ShouldAddOperationToTimeline. Operations that any rule wants to watch get
 * a PropertyChanged handler, and timing edits on them are replayed through each interested rule.
 * Dispose reverses the subscriptions and the metadata registration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline.Data
{
    public class TimelineOperationServices : IDisposable
    {
        /// <summary>
        /// Shared by all instances and mixed with the tick count, so two instances created within
        /// the same tick still get different keys unless the random draws collide.
        /// </summary>
        private static readonly Random _Random = new Random();
        /// <summary>
        /// Every editable property this instance creates carries this key, which ties the metadata
        /// to this instance's editor.
        /// </summary>
        private readonly string _editorKey =
            "OperationsPropertyEditor_" + Environment.TickCount + "_" + _Random.Next();

        private readonly ViewDesignerServices _services;
        private readonly List<Operation> _registeredOperations;
        private readonly List<TimelineOperationRule> _operationRules;
        /// <summary>
        /// Built once so that Dispose removes the same instances that the constructor added.
        /// </summary>
        private readonly EditableProperty[] _registeredEditableProperties;

        public TimelineOperationServices(ViewDesignerServices services)
        {
            _services = services;
            _registeredOperations = new List<Operation>();
            _operationRules = new List<TimelineOperationRule>();
            // Field initializers run before the constructor body, so _editorKey is already set
            // when CreateEditableProperties reads PropertyEditorKey.
            _registeredEditableProperties = CreateEditableProperties();
            RegisterEditableProperties();
            // The handler is detached in Dispose; until then removed operations are dropped from
            // the watched list.
            _services.SceneEditorServices.OperationRemoved += SceneEditorServicesOperationRemoved;
        }

        public ViewDesignerServices ViewDesignerServices
        {
            get { return _services; }
        }
        
        public string PropertyEditorKey
        {
            get { return _editorKey; }
        }

        public void RegisterRule(TimelineOperationRule rule)
        {
            _operationRules.Add(rule);
        }

        /// <summary>
        /// Rules are initialized in registration order; hidden-operation rules clear their pairing
        /// maps here before the timeline is filled again.
        /// </summary>
        public void InitRulesAndTimeline()
        {
            foreach (TimelineOperationRule rule in _operationRules)
            {
                rule.InitRule();
            }
        }

        /// <summary>
        /// Handlers are detached before the lists are cleared, because after clearing there is
        /// nothing left to unsubscribe from.
        /// </summary>
        public void Dispose()
        {
            _services.SceneEditorServices.OperationRemoved -= SceneEditorServicesOperationRemoved;
            foreach (var visibleOperation in _registeredOperations)
            {
                visibleOperation.PropertyChanged -= OperationPropertyChanged;
            }
            _registeredOperations.Clear();
            _operationRules.Clear(); 
            UnregisterEditableProperties();
        }

        /// <summary>
        /// Runs through the OnSetValue of each editable property; each rule that watches the
        /// operation gets an action that writes the same value, so it can apply the value to the
        /// operation it has paired with this one.
        /// </summary>
        public void BeforePropertyEditorSetValue(object operationObject, object propertyValue, DataProperty property)
        {
            Operation operation = operationObject as Operation;
            foreach (TimelineOperationRule rule in _operationRules)
            {
                if (rule.ShouldNotifyOnOperationChanged(operation))
                {
                    rule.OperationTimelinePropertyChanged(operation, op => property.SetValue(op, propertyValue));
                }
            }
        }

        /// <summary>
        /// Every rule is asked and visited even after one has refused, so each rule sees each
        /// operation; the result is true only if all rules agree. With rules A returning false and
        /// B returning true, the result is false. With no rules it is true and nothing is
        /// subscribed.
        /// </summary>
        public bool ShouldAddOperationToTimeline(Operation operation, Infragistics.Prototypes.Model.Views.ViewElement element)
        {
            var shouldAdd = true;
            foreach (TimelineOperationRule rule in _operationRules)
            {
                shouldAdd = rule.ShouldAddOperationToTimeline(operation, element) ? shouldAdd : false;
                rule.VisitOperation(operation, element);
            }

            // This check must come after the loop, because a rule's ShouldNotifyOnOperationChanged
            // depends on state that its ShouldAddOperationToTimeline has just recorded.
            if (_operationRules.Any(op => op.ShouldNotifyOnOperationChanged(operation)))
            {
                operation.PropertyChanged += OperationPropertyChanged;
                _registeredOperations.Add(operation);
            }
            return shouldAdd;
        }

        public void OperationExplicitlyRemovedFromTimeline(Operation operation, Infragistics.Prototypes.Model.Views.ViewElement element)
        {
            foreach (TimelineOperationRule rule in _operationRules)
            {
                rule.OperationExplicitlyRemovedFromTimeline(operation, element);
            }
        }

        /// <summary>
        /// Rejects a negative start, and any start that would make a selected ChangeOperation end
        /// past 100000 using its own duration. For example, a start of 95000 with a duration of
        /// 6000 gives 101000, so it is invalid.
        /// </summary>
        private static bool ValidateStartTimeMilliseconds(object value, IEnumerable<object> objects)
        {
            int startTimeMilliseconds = (int)value;
            return
                startTimeMilliseconds >= 0 &&
                    !objects.OfType<ChangeOperation>()
                    .Any(obj => obj.Duration + startTimeMilliseconds > 100000);

        }

        /// <summary>
        /// Null or non-int values pass. Otherwise the new duration is added to each selected
        /// ChangeOperation's start: a start of 40000 allows a duration of 60000 (sum 100000, not
        /// greater) but rejects 60001.
        /// </summary>
        private static bool ValidateDuration(object value, IEnumerable<object> objects)
        {
            if (value == null || value is int == false)
            {
                return true;
            }
            int duration = (int)value;
            return !objects.OfType<ChangeOperation>()
                    .Any(obj => obj.StartTimeMilliseconds + duration > 100000);
        }

        /// <summary>
        /// Objects that are not operations are ignored, and an empty selection yields true.
        /// </summary>
        private static bool CanResizeMultipleOperations(IEnumerable<object> operations)
        {
            return operations.OfType<Operation>().All(op => op.CanDefineDuration);
        }

        /// <summary>
        /// The start time is declared on Operation, while duration and easing are declared on
        /// ChangeOperation and are enabled only when every selected operation can define a
        /// duration. Each OnSetValue forwards to BeforePropertyEditorSetValue with its matching
        /// data property.
        /// </summary>
        private EditableProperty[] CreateEditableProperties()
        {
            return new[] {
                new EditableProperty
                    {
                        OnSetValue = (obj, value) => BeforePropertyEditorSetValue(obj, value, Operation.StartTimeMillisecondsProperty),
                        DeclaringType = typeof(Operation),
                        Name = Operation.StartTimeMillisecondsProperty.Name,
                        IsBrowsable = true,
                        PropertyEditorKey = PropertyEditorKey,
                        Description = Infragistics.Prototypes.Model.Views.SR.StartTimeMS,
                        Editor = new EditorAttribute(typeof (TextEditor), "StartTimeDurationTextEditors"),
                        ValidationAttribute = new ValidationAttribute(ValidateStartTimeMilliseconds, SR.InvalidAnimationAndStartTimeDuration(100) + " " + SR.InvalidAnimationStartTime)
                    },
                new EditableProperty
                    {
                        OnSetValue = (obj, value) => BeforePropertyEditorSetValue(obj, value, Operation.DurationProperty),
                        DeclaringType = typeof(ChangeOperation),
                        Name = Operation.DurationProperty.Name,
                        IsBrowsable = true,
                        PropertyEditorKey = PropertyEditorKey,
                        IsEnabledFunc = CanResizeMultipleOperations,
                        Description = Infragistics.Prototypes.Model.Views.SR.DurationMS,
                        ValidationAttribute = new ValidationAttribute(ValidateDuration, SR.InvalidAnimationAndStartTimeDuration(100)),
                        Editor = new EditorAttribute(typeof (TextEditor), "StartTimeDurationTextEditors")
                    },
                new EditableProperty
                    {
                        OnSetValue = (obj, value) => BeforePropertyEditorSetValue(obj, value, Operation.EasingProperty),
                        DeclaringType = typeof(ChangeOperation),
                        Name = Operation.EasingProperty.Name,
                        IsBrowsable = true,
                        PropertyEditorKey = PropertyEditorKey,
                        IsEnabledFunc = CanResizeMultipleOperations,
                        Description = Infragistics.Prototypes.Model.Views.SR.Easing,
                        Editor = new EditorAttribute(typeof (EasingEditor))
                    }
            };
        }

        private void RegisterEditableProperties()
        {
            // The metadata service is resolved from the surface's container, which is the same
            // place UnregisterEditableProperties removes it from.
            var metadataService = _services.Surface.Container.GetExportedValue<IMetadataService>();
            foreach (var prop in _registeredEditableProperties)
            {
                metadataService.AddPropertyMetadata(prop);
            }
        }

        private void UnregisterEditableProperties()
        {
            // When the surface is already disposed, its container is not queried and the metadata
            // is left in place.
            if (!_services.Surface.IsDisposed)
            {
                var metadataService = _services.Surface.Container.GetExportedValue<IMetadataService>();
                foreach (var prop in _registeredEditableProperties)
                {
                    metadataService.RemovePropertyMetadata(prop);
                }
            }
        }

        /// <summary>
        /// Only start time, duration, easing and Move.At changes are forwarded; each interested
        /// rule gets an action that writes the new value onto its paired operation.
        /// </summary>
        private void OperationPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            Operation operation = sender as Operation;
            if (operation == null)
            {
                return;
            }
            if (e.Property != Operation.DurationProperty && e.Property != Operation.StartTimeMillisecondsProperty &&
                e.Property != Operation.EasingProperty && e.Property != Move.AtProperty)
            {
                return;
            }
            foreach (TimelineOperationRule rule in _operationRules)
            {
                if (rule.ShouldNotifyOnOperationChanged(operation))
                {
                    rule.OperationTimelinePropertyChanged(operation, op => e.Property.SetValue(op, e.NewValue));
                }
            }
        }

        /// <summary>
        /// Operations that are null or were never watched are ignored; a watched one loses its
        /// handler so it is not kept referenced after leaving the scene.
        /// </summary>
        private void SceneEditorServicesOperationRemoved(object sender, KeyFrameChangedEventArgs e)
        {
            if (e.Operation == null || !_registeredOperations.Contains(e.Operation))
            {
                return;
            }
            e.Operation.PropertyChanged -= OperationPropertyChanged;
            _registeredOperations.Remove(e.Operation);
        }
    }
}
