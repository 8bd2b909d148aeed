/*
 * Models a shared control whose visual content comes from a template identified by the Template
 * string. TemplateControl resolves that template, ApplyTemplate turns it into a template instance
 * through a SharedPartTemplate cached per part, and CreateBindScope requires that instance to
 * exist. When no template can be found yet, the part defers: it listens for templates added to its
 * owner content or, when it has no owner content, for its ParentElement to be set, and then
 * applies the template again. Copy clones the part while keeping the ids of the template's view
 * elements unchanged.
 */
namespace Infragistics.Prototypes.Model.Views
{
    #region Using directives

    using global::System;
    using global::System.Linq;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::Infragistics.Models.Data;
    using global::Infragistics.Models.Data.Clone;
    using global::Infragistics.Models.Data.Serialization;
    using global::Infragistics.Models.Data.Visitors;
    using global::System.Runtime.CompilerServices;
    using global::System.ComponentModel;
using global::Infragistics.Prototypes.Extensions;
using global::Infragistics.Prototypes.Model.Views.Data;
using global::Infragistics.Prototypes.Model.Views.Interactions;
using global::Infragistics.Prototypes.Model.Views.Templates;
using global::Infragistics.Prototypes.Model.Design;

    #endregion // Using directives

#pragma warning disable

    /// <summary>
    /// A data object instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SharedPart 
        : SharedControl
        , ISharedPart
    {

        #region Member Variables

        /// <summary>
        /// Holds entries weakly by part, so an entry does not keep its part alive. Once a part has
        /// an entry, later ApplyTemplate calls reuse it even if TemplateControl would now resolve
        /// to a different template.
        /// </summary>
        private static readonly ConditionalWeakTable<SharedPart, SharedPartTemplate> _PartTemplateCache = new ConditionalWeakTable<SharedPart, SharedPartTemplate>();
        /// <summary>
        /// Set while a deferral listener is attached, so repeated failed applies attach only one
        /// handler.
        /// </summary>
        private bool _applyTemplateDeferred;
        /// <summary>
        /// Remembers the content whose Templates collection was subscribed to, so the handler can
        /// be detached from that same collection even if OwnerContent changes.
        /// </summary>
        private Content _ownerContent;
        private string _template;
        #endregion // Member Variables


        #region Type

        /// <summary>
        /// Defines the runtime type of <see cref="SharedPart"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views", "SharedPart", DataTypeKind.Instance, typeof(SharedPart), typeof(SharedControl), null
            , t => new SharedPart()
            , LoadTypeMembers, null);

        #endregion // Type


        #region Constructors

        /// <summary>
        /// Called when an instance of <see cref="SharedPart"/> is being initialized.
        /// </summary>
        public SharedPart()
        {
            // Initialize sets Template to an empty string, the same value as the property's
            // registered default.
            Initialize();
        }

        #endregion // Constructors


        #region Type Member Loading

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // TemplateProperty is the only member this type adds; everything else comes from
            // SharedControl.
            collection.Capacity = 1;
            collection.Add(TemplateProperty);
        }

        #endregion // Type Member Loading

        #region ISharedPart

        bool ISharedPart.IsTemplateEnabled
        {
            get
            {
                // Always true for this type.
                return true;
            }
        }

        Template ISharedPart.Template
        {
            get
            {
                return this.TemplateControl;
            }
        }

        Control ISharedPart.Control
        {
            get
            {
                return this;
            }
        }

        SharedControl ISharedPart.SharedControl
        {
            get
            {
                return this;
            }
        }

        Control ISharedPart.Instance
        {
            get
            {
                // A direct cast: null passes through, while a non-Control instance throws
                // InvalidCastException.
                return (Control)this.Instance;
            }
        }

        #endregion // ISharedPart

        #region Properties

        /// <summary>
        /// Takes precedence over every other lookup in TemplateControl.
        /// </summary>
        internal Template CustomTemplate { get; set; }

        private ITemplatedItemsControl TemplateItemsControlParent
        {
            get
            {
                return this.GetFirstAncestor<ITemplatedItemsControl>(false);
            }
        }

        public Template TemplateControl
        {
            get
            {
                // Resolution order: CustomTemplate first, then the nearest ITemplatedItemsControl
                // ancestor's Template (the Template id is not consulted there), then the owner
                // content's templates by id, or null.
                if (this.CustomTemplate != null)
                {
                    return this.CustomTemplate;
                }

                ITemplatedItemsControl templateItemsControlParent = this.TemplateItemsControlParent;

                if (templateItemsControlParent != null)
                {
                    return templateItemsControlParent.Template;
                }

                Content ownerContent = this.OwnerContent;

                if (ownerContent == null)
                {
                    return null;
                }
                else
                {
                    // Matches ids by string equality and takes the first match. For example, with
                    // Template set to "t1" and owner templates with ids "t0" and "t1", the second
                    // is returned; if no id matches, the result is null.
                    return OwnerContent.Templates.FirstOrDefault(t => t.Id == this.Template);
                }
            }
        }

        #endregion // Properties


        #region Public Methods

        /// <summary>
        /// Clones the part. The ids of its template's elements are mapped to themselves, so the
        /// customizations of the copy still refer to the template's elements.
        /// </summary>
        public DataObject Copy()
        {
            var writer = new MappingCloneWriter();
            Template template = this.TemplateControl;

            if (template != null)
            {
                // A fresh seen set is created for each copy.
                this.AddTemplateMap(template, new HashSet<Template>(), writer);
            }

            // The writer carries the identity mappings, so the cloned customizations still point
            // at the same template element ids.
            return this.Clone(writer);
        }

        #endregion // Public Methods


        #region Base Class Overrides

        protected override void ApplyTemplate(out ITemplateInstance templateInstance)
        {
            SharedPartTemplate template;

            // A cache hit skips template resolution entirely.
            if (_PartTemplateCache.TryGetValue(this, out template) == false)
            {
                Template localTemplate = this.TemplateControl;

                if (localTemplate != null)
                {
                    template = new SharedPartTemplate(localTemplate);
                    // Reached only after TryGetValue missed, because ConditionalWeakTable.Add
                    // throws when the key already exists.
                    _PartTemplateCache.Add(this, template);
                }
                else
                {
                    // Nothing is cached when resolution fails, so the next call tries again.
                    template = null;
                }
            }

            if (template != null)
            {
                // Clearing the flag lets a later failed apply start a new deferral.
                _applyTemplateDeferred = false;
                template.ApplyTemplate(this, out templateInstance);
                return;
            }

            // Only the first failed apply attaches a listener; later failures return without
            // subscribing again.
            if (_applyTemplateDeferred == false)
            {
                _applyTemplateDeferred = true;

                _ownerContent = this.OwnerContent;

                if (_ownerContent != null)
                {
                    // Looking for any content update notifications that might affect
                    // the template control we're looking for.
                    _ownerContent.Templates.CollectionChanged += new EventHandler<DataCollectionChangedEventArgs>(OnTemplateCollectionChanged);
                }
                else
                {
                    // SharedPart was probably copied but has not gotten a ParentElement
                    // or OwnerContent yet. 
                    this.PropertyChanged += new EventHandler<DataPropertyChangedEventArgs>(OnSharedPartPropertyChanged);
                }
            }

            // A deferred apply yields no instance, so CreateBindScope throws until a later apply
            // succeeds.
            templateInstance = null;
        }

        protected override IBindScope CreateBindScope()
        {
            var templateInstance = this.TemplateInstance;

            if (templateInstance == null)
            {
                // Binding needs the applied template instance, so a part whose template is still
                // deferred cannot create a scope.
                throw new InvalidOperationException(EX.TemplateNotApplied);
            }

            return new SharedPartBindScope(this, templateInstance);
        }

        #endregion // Base Class Overrides


        #region Private Methods

        /// <summary>
        /// Register a template's Id with the id mapper, so it will be mapped during 
        /// clone operations.
        /// </summary>
        /// <param name="template">Template to register</param>
        /// <param name="seen">Set to track seen elements to avoid duplicates</param>
        /// <param name="writer">MappingCloneWriter to register template element ids with</param>
        private void AddTemplateMap(Template template, HashSet<Template> seen, MappingCloneWriter writer)
        {
            // HashSet.Add returns false for a template already processed, which skips it.
            if (seen.Add(template))
            {
                var items = DataVisitor.GetObjects(template, (p) => p.IsCalculated || p == SharedPart.InstanceProperty);

                // Only ViewElement objects are registered; other objects the visitor returns are
                // ignored.
                foreach (var item in items.OfType<ViewElement>())
                {
                    writer.SetId(item.Id, item.Id);
                }
            }
        }

        private void OnSharedPartPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Waiting for the parent to initialize the template; this way
            // we'll have a layer of Control in between if necessary.
            if (e.Property == ParentElementProperty)
            {
                // Detaching and clearing the flag before applying again leaves a new deferral free
                // to attach its own handler if the template still cannot be resolved.
                this.PropertyChanged -= new EventHandler<DataPropertyChangedEventArgs>(OnSharedPartPropertyChanged);
                _applyTemplateDeferred = false;
                this.ApplyTemplate(false);
            }
        }

        /// <summary>
        /// Only the newly added templates are inspected, and each is compared with this part's
        /// Template id.
        /// </summary>
        private void OnTemplateCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            var templates = e.NewItems;

            foreach (var item in  templates )
            {
                // A direct cast: every added item must be a Template.
                var template = (Template)item;

                if (template.Id == this.Template)
                {
                    // Waiting for the notification that the shared part's
                    // template has resolved, then handling it the simple
                    // way, without adding change listeners to objects

                    this.ApplyTemplate(false);

                    // Checked because this handler is only attached in the branch where
                    // _ownerContent was non-null.
                    DataContract.Assert(_ownerContent != null);
                    // The handler is detached after ApplyTemplate runs, and the first match in
                    // the batch ends the loop.
                    _ownerContent.Templates.CollectionChanged -= new EventHandler<DataCollectionChangedEventArgs>(OnTemplateCollectionChanged);
                    // Clearing the reference ends the deferral, so a later failed apply records
                    // the current OwnerContent again.
                    _ownerContent = null;
                    break;
                }
            }
        }


        #endregion // Private Methods

        #region Data Events

        #endregion Data Events


        #region Data Property


        /// <summary>
        /// Wraps a TemplateFactory built from one template; the cache stores one of these per part,
        /// so the factory is built once per part.
        /// </summary>
        private class SharedPartTemplate
        {
            private readonly global::Infragistics.Prototypes.Model.Views.Templates.TemplateFactory _templateFactory;

            public SharedPartTemplate(Template template)
            {
                _templateFactory = new global::Infragistics.Prototypes.Model.Views.Templates.TemplateFactory(template);
            }

            public void ApplyTemplate(SharedControl sharedControl, out ITemplateInstance templateInstance)
            {
                // The instance is created for this control, its Value becomes the control's
                // Instance, and only then are customizations applied.
                templateInstance = _templateFactory.CreateInstance(sharedControl);
                sharedControl.Instance = templateInstance.Value;
                templateInstance.ApplyCustomizations();
            }
        }

        /// <summary>
        /// Defines the <see cref="DataProperty"/> for <see cref="Template"/>.
        /// <seealso cref="TemplateProperty"/>
        /// </summary>
        public static readonly DataProperty TemplateProperty = DataProperty.Create(DataTypeInstance, "Template", typeof(string), string.Empty, DataPropertyFlags.None);

        public string Template
        {
            get
            {
                return this._template;
            }

            set
            {
                if (this._template != value)
                {
                    // Validated before the store, and only when the value actually differs.
                    DataObjectImpl.ValidateStringValue(value, "Template");
                    DataObjectImpl.SetValue(this, TemplateProperty, value, null, ref this._template);
                }
            }
        }

        private void Initialize()
        {
            this.Template = string.Empty;
        }

        #endregion // Data Property


        #region Data Methods


        /// <summary>
        /// Gets the runtime instance of object's type.
        /// </summary>
        /// <returns>The runtime instance of the object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }


        /// <inheritdoc/>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // Template is written before the base class's values.
            writer.WriteString(TemplateProperty, this._template);
            base.WriteValues(writer);
        }


        /// <inheritdoc/>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // "Template" has 8 characters; any other name falls through to the base.
            switch(prop.Name.Length)
            {
                case 8:
                    if (prop == TemplateProperty)
                        return this.Template;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc/>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
                case 8:
                    if (prop == TemplateProperty)
                    {
                        // A direct cast: a non-string value throws InvalidCastException.
                        this.Template = (string)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion // Data Methods


        #region Type Metadata

        static SharedPart()
        {
            // Field initializers run before this static constructor, so DataTypeInstance exists;
            // the capacity of 1 matches the single AddMetadata call.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DesignMetadata tmpDesignMetadata = new DesignMetadata();
            // Design metadata keeps the part out of the visual tree and the toolbox, and prevents
            // it from being deleted or moved.
            tmpDesignMetadata.InVisualTree = false;
            tmpDesignMetadata.DisplayInToolbox = false;
            tmpDesignMetadata.IsDeletable = false;
            tmpDesignMetadata.IsMovable = false;
            DataObjectImpl.AddMetadata(DataTypeInstance, tmpDesignMetadata);
        }

        #endregion // Type Metadata
    }

    #pragma warning restore
}
