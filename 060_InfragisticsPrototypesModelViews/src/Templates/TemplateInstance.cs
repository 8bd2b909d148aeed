/*
 * Builds and maintains the live view tree of a SharedControl from its template. The template
 * content is cloned into an instance root, nested templates and the default scene and state are
 * applied, and then the control's customization operations are performed against that instance.
 * Three clone writers share the work: template to instance, customization value to instance, and
 * instance back to a new template-side object. The first two keep source-to-instance maps, which
 * GetInstanceObject and both operation contexts read as a cache, so Reapply can reset and refill
 * existing objects instead of making new ones. An IsBeingApplied flag on the template content
 * blocks a second apply of content that is already being applied.
 */
using Infragistics.Prototypes.Model.Views.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Templates
{
    /// <summary>
    /// Owns one instance root for one shared control and exposes both the read-only and the
    /// editable view of its applied customizations.
    /// </summary>
    internal class TemplateInstance : ITemplateInstance, IEditableTemplateInstance
    {
        private readonly SharedControl _sharedControl;
        /// <summary>
        /// Template behind the current root; when the same template is applied again in normal
        /// editor mode, ApplySourceTemplate refreshes the existing objects instead of cloning a new
        /// root.
        /// </summary>
        private ITemplate _lastTemplate;
        private ViewElement _instanceRoot;
        /// <summary>
        /// Set only while ApplyCustomizationsPrivate runs; together with _isApplyingTemplate it
        /// forms IsApplyingTemplate.
        /// </summary>
        private bool _isApplyingCustomizations;
        private bool _isApplyingTemplate;
        /// <summary>
        /// Passed to each new TemplateToInstanceCloneWriter, which then makes copies of annotation
        /// types invisible.
        /// </summary>
        private bool _hideTemplateAnnotations;

        // cached
        private TemplateToInstanceCloneWriter _templateToInstance;
        /// <summary>
        /// Created together with the other two writers in ApplySourceTemplate and kept between
        /// applies so their maps survive; all three are replaced whenever the editor mode has the
        /// NoCache flag.
        /// </summary>
        private CustomizationToInstanceCloneWriter _customizationToInstance;
      /// <summary>
      /// Turns instance objects back into template-side objects for
      /// CreateTemplateObjectFromInstance, registering each new object through
      /// _customizationToInstance.
      /// </summary>
      private InstanceToCustomizationCloneWriter _instanceToCustomization;
      /// <summary>
      /// Computed once in the constructor and handed to the customization writer, which records it
      /// in every InstanceObjectOwner it attaches.
      /// </summary>
      private bool _createdFromTemplate;

        internal TemplateInstance(SharedControl control, bool hideTemplateAnnotations)
        {
            this._sharedControl = control;
            this._hideTemplateAnnotations = hideTemplateAnnotations;
         // Must be set before ApplyTemplate runs, because the customization writer created there
         // reads it.
         this._createdFromTemplate = Templates.WasAddedByInstantiatedTemplate(control);

            // Builds the instance at once; with no template, or a template already being applied,
            // the control is left without an instance and no customizations are performed.
            this.ApplyTemplate();
        }

        public SharedControl SharedControl
        {
            get { return this._sharedControl; }
        }

        public bool IsApplyingTemplate
        {
            // True during both phases of applying; each flag is cleared in a finally block, so an
            // exception does not leave it set.
            get { return this._isApplyingTemplate || this._isApplyingCustomizations; }
        }

        IEnumerable<IAppliedOperation> ITemplateInstance.AppliedCustomizations
        {
            get
            {
                // The list is null until ApplyCustomizations or Reapply has created it, in which
                // case an empty sequence is returned.
                var customizations = this.AppliedCustomizations;
                if (customizations != null)
                    return customizations.Where(a => a as AppliedInvalid == null);

                return DataPool.Empty<IAppliedOperation>();
            }
        }

        IEnumerable<Operation> ITemplateInstance.InvalidCustomizations
        {
            get
            {
                var customizations = this.AppliedCustomizations;
                if (customizations != null)
                    return customizations.OfType<AppliedInvalid>().Select(a => a.Definition);

                return DataPool.Empty<Operation>();
            }
        }

        public SharedControl Root
        {
            // Returns the same object as SharedControl.
            get { return this._sharedControl; }
        }

        public ViewElement Value
        {
            get { return this._instanceRoot; }
        }

        private DataCollection<IAppliedOperation> AppliedCustomizations
        {
         // Passes false so reading never creates the list; members that index into it need the
         // list to exist first.
         get { return TemplateInternals.GetAppliedCustomizations(this._instanceRoot, false); }
        }

        public T GetInstanceObject<T>(T templateObject, bool throwIfNotFound) where T : DataObject
        {
            object o;
            // Template objects are looked up before customization objects; the first writer
            // holding a clone for the object supplies the result.
            if (this._templateToInstance != null && this._templateToInstance.TryGetClone(templateObject, out o)
                || this._customizationToInstance != null && this._customizationToInstance.TryGetClone(templateObject, out o))
            {
                // The cast throws InvalidCastException if the stored clone is not a T.
                return (T)o;
            }

            // Reached when neither writer has cloned the object, or before any writer exists; with
            // throwIfNotFound false the result is null.
            if (throwIfNotFound)
                throw DataContract.RaiseArgumentException("templateObject", "No instance created from that template object");

            return null;
        }

        public bool IsTemplatePart(DataObject templateObject)
        {
            return this.GetInstanceObject(templateObject, false) != null;
        }

        public OperationContext CreateSceneOperationContext(IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
        {
            // Operations run through this context clone their values with the template writer, so
            // the new objects are registered as template parts.
            return new TemplateSceneOperationContext(this, bindScope, keyFrameInstance, applyEffects);
        }

        /// <summary>
        /// Refreshes the existing instance from the current template and then performs the
        /// customizations again. Both writers are put in reapply mode so that each mapped object is
        /// reset once and then filled again rather than replaced by a new object.
        /// </summary>
        public void Reapply()
        {
            // Null only if no template has ever been applied successfully.
            if (this._templateToInstance != null)
                this._templateToInstance.BeginReapply();

            try
            {
                // False when there is no template or it is already being applied; the applied
                // customizations are then left untouched.
                bool reappliedTemplate = this.ApplySourceTemplate();
                if (reappliedTemplate)
                {
                    // clear the customizations before reapplying them to the new instance
                    var customizations = this.AppliedCustomizations;
                    if (customizations != null)
                    {
                        // Cleared rather than replaced, so the list object on the instance root
                        // stays the same one.
                        customizations.Clear();
                    }

                    // Creates the list if it did not exist yet, so AddCustomization has a list to
                    // add to.
                    TemplateInternals.GetAppliedCustomizations(this._instanceRoot, true);
                    
                    // Non-null here because ApplySourceTemplate only returns true after the
                    // writers have been created.
                    this._customizationToInstance.BeginReapply();
                    try
                    {
                        this.ApplyCustomizationsPrivate();
                    }
                    finally
                    {
                        this._customizationToInstance.EndReapply();
                    }
                }
            }
            finally
            {
                // This may be a new writer if ApplySourceTemplate replaced it under NoCache;
                // EndReapply only sets its set back to null.
                if (this._templateToInstance != null)
                    this._templateToInstance.EndReapply();
            }
        }

        /// <summary>
        /// Throws when the list already exists, so this runs once per instance root; Reapply clears
        /// and refills the list instead.
        /// </summary>
        public void ApplyCustomizations()
        {
            var customizations = this.AppliedCustomizations;
            if (customizations != null)
                throw new InvalidOperationException(SR.TemplateInstanceAlreadyHasCustomization);

            TemplateInternals.GetAppliedCustomizations(this._instanceRoot, true);
            this.ApplyCustomizationsPrivate();
        }

        void IEditableTemplateInstance.InsertAppliedCustomization(int index, IAppliedOperation appliedCustomization)
        {
            // Indices are positions in the applied list; the list must exist, otherwise the call
            // on the null list throws NullReferenceException.
            this.AppliedCustomizations.Insert(index, appliedCustomization);
        }

        void IEditableTemplateInstance.RemoveAppliedCustomization(int index)
        {
            this.AppliedCustomizations.RemoveAt(index);
        }

        int IEditableTemplateInstance.MoveAppliedCustomization(int fromIndex, int toIndex)
        {
            return this.AppliedCustomizations.Move(fromIndex, toIndex);
        }

        T IEditableTemplateInstance.CreateTemplateObjectFromInstance<T>(IKeyFrameInstance sourceKeyFrame, T sceneObject)
        {
            // The key frame is stored before cloning because the writer's CreateInstance maps each
            // new object to its instance through that frame.
            this._instanceToCustomization.SetSourceScene(sourceKeyFrame);
            return sceneObject.Clone(this._instanceToCustomization);
        }

        private void ApplyTemplate()
        {
            bool success = this.ApplySourceTemplate();
            // No customizations are performed when no instance was built.
            if (!success)
                return;

            // Now apply the customizations
            this.ApplyCustomizations();
        }

        private bool ApplySourceTemplate()
        {
            var template = this._sharedControl.GetTemplate();
            // Content already marked as being applied means this control is being built inside
            // that same content; applying it again would recurse into it.
            if (template == null || TemplateInternals.GetIsBeingApplied(template.Content))
            {
                // NestedInsideItself is true only for the re-entrant case and false when there is
                // simply no template.
                this._sharedControl.NestedInsideItself = template != null;
                this._sharedControl.Instance = null;
                this._sharedControl.TemplateInstance = null;
                return false;
            }

            // Writers are rebuilt on the first apply and on every apply under NoCache; otherwise
            // the existing maps are reused so cloning finds the objects made before.
            var clone = (Module.EditorMode & EditorMode.NoCache) != EditorMode.Normal || this._templateToInstance == null;
            if (clone)
            {
                this._templateToInstance = new TemplateToInstanceCloneWriter(this, this._hideTemplateAnnotations);
                this._customizationToInstance = new CustomizationToInstanceCloneWriter(this, this._createdFromTemplate);
               this._instanceToCustomization = new InstanceToCustomizationCloneWriter(this);
            }

            // Marked before cloning so nested controls using the same content take the early
            // return above; the finally block clears the mark even if cloning throws.
            TemplateInternals.SetIsBeingApplied(template.Content, true);
            this._isApplyingTemplate = true;
            try
            {
                // Same template in normal mode: refresh the existing objects in place and keep the
                // current root.
                if ( (Module.EditorMode & EditorMode.NoCache) == EditorMode.Normal
                    && this._lastTemplate == template)
                {
                    this.ReApply(this._lastTemplate);
                }
                else
                {
                    // Example: in normal mode a control switches from template A to B; A is
                    // reapplied into the existing instance first, then B is cloned into a new root
                    // that replaces it.
                    if ((Module.EditorMode & EditorMode.NoCache) == EditorMode.Normal
                      && this._lastTemplate != null)
                    {
                        this.ReApply(this._lastTemplate);
                    }

                    this._lastTemplate = template;
                    // The new root is published on the control before nested templates and scenes
                    // are applied, since those steps start from _instanceRoot.
                    this._instanceRoot = this.InstantiateTemplateElement(template.Content);

                    this._sharedControl.Instance = this._instanceRoot;
                    this._sharedControl.TemplateInstance = this;

                    ISceneInstance defaultScene = null;

               // Attached to the control's view host before nested templates are applied.
               ViewHost.Attach(this._instanceRoot, ViewHost.GetViewHost(_sharedControl));
                    Templates.ApplyTemplates(this._instanceRoot, false);
                    // The default scene is entered first and passed to SwitchTo, so a non-empty
                    // State is switched to from that scene; with no default scene null is passed.
                    if (!string.IsNullOrEmpty(template.DefaultScene))
                        defaultScene = SceneManager.GoTo(template.DefaultScene, this._instanceRoot, false, false);
                    if (!string.IsNullOrEmpty(this._sharedControl.State))
                        SceneManager.SwitchTo(this._sharedControl.State, this._instanceRoot, defaultScene, false, false);
                }

                return true;
            }
            finally
            {
                this._isApplyingTemplate = false;
                TemplateInternals.SetIsBeingApplied(template.Content, false);
            }
        }

        private void ReApply(ITemplate template)
        {
            // Only a scene manager owned by this instance's bind-scope root is reset; one owned by
            // an outer scope is left alone.
            SceneManager sceneManager = this._instanceRoot.GetBindScopeRoot(false).BindScope.SceneManager;
            if (sceneManager != null && sceneManager.Owner == this._instanceRoot.GetBindScopeRoot(false))
                sceneManager.Reset();

            // Only the effects on the mapped instance objects are used; the returned root is not
            // assigned to _instanceRoot.
            this.InstantiateTemplateElement(template.Content);
            Templates.ApplyTemplates(this._instanceRoot, true);

            ISceneInstance defaultScene = null;
            // Scenes are entered again in the same order as on a first apply.
            if (!string.IsNullOrEmpty(template.DefaultScene))
                defaultScene = SceneManager.GoTo(template.DefaultScene, this._instanceRoot, false, false);
            if (!string.IsNullOrEmpty(this._sharedControl.State))
                SceneManager.SwitchTo(this._sharedControl.State, this._instanceRoot, defaultScene, false, false);
        }

        private void ApplyCustomizationsPrivate()
        {
            this._isApplyingCustomizations = true;
            try
            {
                // Looks up the view-object counterpart of this shared control in its bind scope;
                // when one exists, its customizations are performed and the control's own list is
                // emptied.
                var controlInstance = this._sharedControl.BindScope.ToViewObject<SharedControl>(this._sharedControl);
                DataCollection<Operation> customizations;
                if (controlInstance != null)
                {
                    customizations = controlInstance.Customizations;
                    if (this._sharedControl.Customizations.Count > 0)
                        this._sharedControl.Customizations.Clear(); // remove old customizations
                }
                else
                    customizations = this._sharedControl.Customizations;

                // With no customizations the applied list stays as it is, which is empty after
                // Reapply or ApplyCustomizations.
                if (customizations.Count > 0)
                {
                    // One context, tied to the key frame that owns the shared control, is shared
                    // by all operations.
                    OperationContext context = new CustomizationsOperationContext(this,
                                                                                  this._sharedControl.BindScope,
                                                                                  ControlMap.GetOwnerKeyFrame(this._sharedControl, false),
                                                                                  false);
                    // Runs in list order and adds one entry per operation, so applied entry i
                    // corresponds to customization i.
                    for (int i = 0; i < customizations.Count; i++)
                    {
                        var operation = customizations[i];
                        this.AddCustomization(operation, context);
                    }
                }
            }
            finally
            {
                this._isApplyingCustomizations = false;
            }
        }

        private void AddCustomization(Operation operation, OperationContext operationContext)
        {
            // A null result from Perform means the operation could not be applied; the
            // AppliedInvalid wrapper still adds one entry, which InvalidCustomizations later
            // exposes.
            IAppliedOperation applied = operation.Perform(operationContext) ?? new AppliedInvalid(operation);
            this.AppliedCustomizations.Add(applied);
        }

        private T InstantiateTemplateElement<T>(T element) where T : DataObject
        {
            // The writers are only created in ApplySourceTemplate, so a call before it fails this
            // assertion.
            DataContract.Assert(this._templateToInstance != null, "_templateToInstance != null");
            return element.Clone(this._templateToInstance);
        }

        private T InstantiateCustomizationElement<T>(T element) where T : DataObject
        {
            DataContract.Assert(this._customizationToInstance != null, "_customizationToInstance != null");
            return element.Clone(this._customizationToInstance);
        }

        private void MapSourceToInstance(IKeyFrameInstance keyFrameInstance, DataObject template, DataObject instance)
        {
            // Used by InstanceToCustomizationCloneWriter to link a newly made customization-side
            // object with the instance object it came from.
            this._customizationToInstance.MapSourceToInstance(keyFrameInstance, template, instance);
        }

        #region CustomizationsOperationContext class

        /// <summary>
        /// Context for performing customizations: values are cloned through the customization
        /// writer, while cache lookups search both writers through GetInstanceObject.
        /// </summary>
        private class CustomizationsOperationContext : OperationContext
        {
            private readonly TemplateInstance _templateInstance;

            public CustomizationsOperationContext(TemplateInstance templateInstance,
                IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
                : base(bindScope, keyFrameInstance, applyEffects)
            {
                this._templateInstance = templateInstance;
            }

            public override bool IsCacheEnabled
            {
                get { return true; }
            }

            /// <summary>
            /// Under NoCache no cached object is offered, so operations make new objects; otherwise
            /// the instance already cloned from the object is returned, or null.
            /// </summary>
            public override T GetCachedObject<T>(T dataObject)
            {
                if ((Module.EditorMode & EditorMode.NoCache) != EditorMode.Normal)
                    return null;

                return this._templateInstance.GetInstanceObject(dataObject, false);
            }

            public override T CloneValue<T>(T value)
            {
                return this._templateInstance.InstantiateCustomizationElement(value);
            }

            public override OperationContext CreateScopedOperationContext(IBindScope bindScope, bool applyEffects)
            {
                // Nested scopes keep the same template instance and key frame; only the bind scope
                // and applyEffects change.
                return new CustomizationsOperationContext(this._templateInstance,
                                                                                        bindScope,
                                                                                        this.KeyFrameInstance,
                                                                                        applyEffects);
            }
        }

        #endregion // CustomizationsOperationContext class

        #region TemplateSceneOperationContext class

        /// <summary>
        /// Same as CustomizationsOperationContext except that values are cloned through the
        /// template writer.
        /// </summary>
        private class TemplateSceneOperationContext : OperationContext
        {
            private readonly TemplateInstance _templateInstance;

            public TemplateSceneOperationContext(TemplateInstance templateInstance,
                IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
                : base(bindScope, keyFrameInstance, applyEffects)
            {
                this._templateInstance = templateInstance;
            }

            public override bool IsCacheEnabled
            {
                get { return true; }
            }

            public override T GetCachedObject<T>(T dataObject)
            {
                if ((Module.EditorMode & EditorMode.NoCache) != EditorMode.Normal)
                    return null;

                return this._templateInstance.GetInstanceObject(dataObject, false);
            }

            public override T CloneValue<T>(T value)
            {
                return this._templateInstance.InstantiateTemplateElement(value);
            }

            public override OperationContext CreateScopedOperationContext(IBindScope bindScope, bool applyEffects)
            {
                return new TemplateSceneOperationContext(this._templateInstance, bindScope, this.KeyFrameInstance, applyEffects);
            }
        }

        #endregion // TemplateSceneOperationContext class

        #region T2I classes

        #region CustomizationToInstanceCloneWriter private class

        // requires: customization -> instance
        private class CustomizationToInstanceCloneWriter : CloneWriter
        {
            private readonly TemplateInstance _templateInstance;
         private readonly bool _createdFromTemplate;

            /// <summary>
            /// Non-null only during reapply; holds each mapped instance already reset in this pass,
            /// so an object reached several times is cleared only once.
            /// </summary>
            private HashSet<DataObject> _recreatedInstances;

            public CustomizationToInstanceCloneWriter(TemplateInstance templateInstance, bool createdFromTemplate)
                : base(true)
            {
                this._templateInstance = templateInstance;
            this._createdFromTemplate = createdFromTemplate;
            }

            private bool IsReapplying
            {
                get { return this._recreatedInstances != null; }
            }

            private SharedControl SharedControl
            {
                get { return this._templateInstance.SharedControl; }
            }

            public void BeginReapply()
            {
                // Under NoCache the set stays null, so reapply mode never starts and the writer
                // behaves as on a first apply.
                if (!Module.EditorMode.HasFlag(EditorMode.NoCache))
                    this._recreatedInstances = new HashSet<DataObject>();
            }

            public void EndReapply()
            {
                this._recreatedInstances = null;
            }

            /// <summary>
            /// source is the customization-side object and clone the existing instance; recording
            /// the map entry, the owner marker and the scene mapping lets later lookups of source
            /// find that instance.
            /// </summary>
            public void MapSourceToInstance(IKeyFrameInstance sourceKeyFrame, DataObject source, DataObject clone)
            {
                DataContract.NotNull(sourceKeyFrame, "sourceKeyFrame");
                DataContract.NotNull(source, "source");
                DataContract.NotNull(clone, "clone");

                base.Map(source, clone);

                this.MarkInstanceObjectOwner(this._templateInstance, source, clone);
                AddSceneMapping(sourceKeyFrame, source, clone);
            }

            protected override DataObject NewCollection(IDataCollection value, DataProperty property, DataObject currentTarget, out bool isNew)
            {
                // On a first apply the base call returns a fresh collection; during reapply an
                // already mapped collection comes back with isNew false.
                var instance = base.NewCollection(value, property, currentTarget, out isNew);

                // reset instance if we are reapplying
                if (this.IsReapplying && !isNew)
                {
                    // Example: a collection reached twice in one reapply is cleared and reported
                    // new the first time, since Add returns true, and reported existing the second
                    // time, so its items stay.
                    isNew = this._recreatedInstances.Add(instance);
                    if (isNew)
                        ((IDataCollection)instance).Clear();
                }

                return instance;
            }

            protected override T New<T>(T source, DataProperty property, out bool isNew)
            {
                // Same once-per-pass rule as NewCollection, but an object is reset field by field
                // instead of cleared.
                var instance = base.New(source, property, out isNew);
                if (this.IsReapplying && !isNew)
                {
                    isNew = this._recreatedInstances.Add(instance);
                    if (isNew)
                    {
                        // reset instance if we are reapplying
                        if (property != null)
                        {
                            // remove from parent
                            var elementInstance = instance as ViewElement;
                            // Detaches the element from its current parent: it is removed from a
                            // collection parent, or the single-valued parent property is set to
                            // null.
                            if (elementInstance != null && elementInstance.ParentElement != null)
                            {
                                var parentProperty = elementInstance.ParentProperty;
                                if (parentProperty.Type.IsCollection)
                                    ((IList)parentProperty.GetValue(elementInstance.ParentElement)).Remove(elementInstance);
                                else
                                    parentProperty.SetValue(elementInstance.ParentElement, null);
                            }
                        }

                        // clear all properties which are collections or reference properties
                        foreach (var prop in instance.GetExtensionProperties())
                        {
                            // Collection-typed extension properties are emptied; every other
                            // extension property goes back to its default through Reset.
                            if (prop.Property.Type.IsCollection)
                                ((IList)prop.Value).Clear();
                            else
                                prop.Property.Reset(instance);
                        }

                        // clear commands
                        foreach (var evt in DataObjectImpl.GetEventsWithCommands(instance))
                        {
                            // Events without a command property are skipped; the others have their
                            // command list emptied so the reapply starts from no commands.
                            DataProperty commandProp = evt.CommandProperty;
                            if (commandProp != null)
                            {
                                var commandCollection = (IList)commandProp.GetValue(instance);
                                commandCollection.Clear();
                            }
                        }
                    }
                }

                return instance;
            }

            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                // clear target collection
                if (this.IsReapplying)
                {
                    // In reapply mode a target collection is emptied before the base copy fills
                    // it.
                    var targetCollection = target as IDataCollection;
                    if (targetCollection != null)
                        targetCollection.Clear();
                }

                base.CopyTo(property, source, target);

                if (this.IsReapplying)
                {
                    // During reapply an already mapped target must map back to the same source;
                    // only unmapped targets get a new mapping.
                    var instance = ControlMap.ToSourceObject<DataObject>(target);
                    if (instance == null)
                        ControlMap.MapInstanceToSource(ControlMap.GetOwnerKeyFrame(this.SharedControl, false), source, target);
                    else
                        DataContract.Assert(instance == source);
                }
                else
                    ControlMap.MapInstanceToSource(ControlMap.GetOwnerKeyFrame(this.SharedControl, false), source, target);

                // Every copied target gets an InstanceObjectOwner naming this template instance
                // and its source.
                this.MarkInstanceObjectOwner(this._templateInstance, source, target);
            }

            protected bool IsRecreated(DataObject obj)
            {
                // True only for objects reset in the current reapply pass.
                return this.IsReapplying && this._recreatedInstances.Contains(obj);
            }

            protected override bool IgnoreProperty(DataProperty property)
            {
                // The control's own customization lists are not copied into the instance;
                // ApplyCustomizationsPrivate performs them as operations instead.
                return base.IgnoreProperty(property)
                    || property == SharedControl.CustomizationsProperty
                    || property == SharedControl.SceneCustomizationsProperty;
            }

            private static void AddSceneMapping(IKeyFrameInstance keyFrame, DataObject source, DataObject target)
            {
                // With a key frame the mapping is stored on that frame; otherwise it goes to
                // ControlMap with a null key frame.
                if (keyFrame != null)
                    keyFrame.SetSceneToInstance(source, target);
                else
                    ControlMap.MapInstanceToSource(null, source, target);
            }

            private void MarkInstanceObjectOwner(TemplateInstance instance, DataObject source, DataObject target)
            {
            TemplateInternals.SetSourceObject(target, new InstanceObjectOwner(instance, source, this._createdFromTemplate));
            }
        }

        #endregion // CustomizationToInstanceCloneWriter private class

        #region TemplateToInstanceCloneWriter private class

        // requires: template -> instance
        private class TemplateToInstanceCloneWriter : CustomizationToInstanceCloneWriter
        {
            private readonly bool _hideTemplateAnnotations;

            public TemplateToInstanceCloneWriter(TemplateInstance templateInstance, bool hideTemplateAnnotations)
                : base(templateInstance, true)
            {
                this._hideTemplateAnnotations = hideTemplateAnnotations;
            }

            protected override void CopyTo(DataProperty property, DataObject source, DataObject target)
            {
                // The base copy, mapping and owner marker happen first, so a hidden target is
                // still tracked.
                base.CopyTo(property, source, target);

                if (this._hideTemplateAnnotations)
                {
                    // Any type whose metadata marks it as an annotation must be a Control, or the
                    // cast below throws. Only the copy is hidden, not the template object.
                    var metadata = target.GetDataType().GetMetadata<DesignMetadata>(true);
                    if (metadata != null && metadata.IsAnnotation)
                    {
                        ((Control)target).IsVisible = false;
                    }
                }
            }
        }

        #endregion // TemplateToInstanceCloneWriter

        #endregion // T2I classes

        #region I2C classes

        #region InstanceToCustomizationCloneWriter private class

        // requires: instance -> customization
        private class InstanceToCustomizationCloneWriter : CloneWriter
        {
            private readonly TemplateInstance _templateInstance;
            /// <summary>
            /// Set by CreateTemplateObjectFromInstance before each clone and used when mapping new
            /// objects back to their instances.
            /// </summary>
            private IKeyFrameInstance _sourceKeyFrame;

            public InstanceToCustomizationCloneWriter(TemplateInstance templateInstance)
                : base(true)
            {
                this._templateInstance = templateInstance;
            }

            public void SetSourceScene(IKeyFrameInstance sourceKeyFrame)
            {
                this._sourceKeyFrame = sourceKeyFrame;
            }

            protected override T CreateInstance<T>(T source, DataProperty property, out bool isNew)
            {
                // An instance object that already has a template-side object returns it, which is
                // reused with isNew false and not mapped again.
                var clone = source.ToTemplateObject();
                if (clone == null)
                {
                    // Copy over the customization explicitly so that the original
                    // shared control is not copied to the instance (creating duplicate customizations)
                    var sc = source as SharedControl;
                    if (sc != null)
                    {
                        sc.ReapplyOnApplyTemplate();

                        SharedControl targetSC = base.CreateInstance(sc, property, out isNew);

                        // Customizations come from the view-object counterpart of sc in the bind
                        // scope of this instance's root; when no counterpart exists, none are
                        // added.
                        SharedControl instanceSC = this._templateInstance._sharedControl.GetBindScopeRoot(false).BindScope.ToViewObject<SharedControl>(sc);
                        if (instanceSC != null)
                            targetSC.Customizations.AddRange(instanceSC.Customizations.Clone(true));

                        clone = (T)(object)targetSC;
                    }
                    else
                        clone = base.CreateInstance(source, property, out isNew);

                    // Objects without a template-side counterpart must not have been mapped by
                    // this writer before.
                    DataContract.Assert(isNew, "If not previously mapped, the object must be new");
                    // Argument order matters: the new object is passed as the source and the
                    // instance object as the clone, so the customization writer later resolves the
                    // new object to the existing instance.
                    this._templateInstance.MapSourceToInstance(this._sourceKeyFrame, clone, source);

                    return clone;
                }

                isNew = false;
                return clone;
            }
        }

        #endregion // InstanceToCustomizationCloneWriter private class

        #endregion // I2C classes
    }
}
