using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SceneObjectOwner : DataObject
    {
        private IKeyFrameInstance _keyFrame;
        private DataObject _source;
        private Operation _operation;

        public SceneObjectOwner()
        {
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;

            collection.Add(KeyFrameProperty);
            collection.Add(SourceProperty);
            collection.Add(OperationProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if ((object)prop == SourceProperty)
                        return Source;
                    break;
                case 8:
                    if ((object)prop == KeyFrameProperty)
                        return KeyFrame;
                    break;
                case 9:
                    if ((object)prop == OperationProperty)
                        return Operation;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if ((object)prop == SourceProperty)
                    {
                        this.Source = (DataObject)value;
                        return;
                    }
                    break;

                case 8:
                    if ((object)prop == KeyFrameProperty)
                    {
                        this.KeyFrame = (IKeyFrameInstance)value;
                        return;
                    }
                    break;

                case 9:
                    if ((object)prop == OperationProperty)
                    {
                        this.Operation = (Operation)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        public IKeyFrameInstance KeyFrame
        {
            get { return this._keyFrame; }
            set
            {
                if (this._keyFrame != value)
                    DataObjectImpl.SetValue(this, KeyFrameProperty, value, null, ref this._keyFrame);
            }
        }
        public DataObject Source
        {
            get { return this._source; }
            set
            {
                if (this._source != value)
                    DataObjectImpl.SetDataObjectValue(this, SourceProperty, value, null, ref this._source);
            }
        }
        public Operation Operation
        {
            get { return this._operation; }
            set
            {
                if (this._operation != value)
                    DataObjectImpl.SetDataObjectValue(this, OperationProperty, value, null, ref this._operation);
            }
        }
        public static readonly DataType DataTypeInstance = new DataType(
          "Infragistics.Prototypes.Model.Views", "SceneObjectOwner", DataTypeKind.CompositeType, typeof(SceneObjectOwner), typeof(DataObject),
          null, t => new SceneObjectOwner(), LoadTypeMembers, null
        );
        public static readonly DataProperty KeyFrameProperty = DataProperty.Create(DataTypeInstance, "KeyFrame", typeof(IKeyFrameInstance), (IKeyFrameInstance)null, DataPropertyFlags.ReadOnly | DataPropertyFlags.None);
        public static readonly DataProperty SourceProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(DataObject), (DataObject)null, DataPropertyFlags.ReadOnly | DataPropertyFlags.None);
        public static readonly DataProperty OperationProperty = DataProperty.Create(DataTypeInstance, "Operation", typeof(Operation), (Operation)null, DataPropertyFlags.ReadOnly | DataPropertyFlags.None);
    }

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class ScrollDataType
    {
        public static readonly DataEnumType Instance;

        static ScrollDataType()
        {
            Instance = new DataEnumType(
              "Infragistics.Prototypes.Model.Views", "Scroll", typeof(Scroll), t => Scroll.None, false
            );

            Instance.Values.Capacity = 4;
            Instance.Values.Add(new DataEnumValue("None", 0));
            Instance.Values.Add(new DataEnumValue("Both", 1));
            Instance.Values.Add(new DataEnumValue("Horizontal", 2));
            Instance.Values.Add(new DataEnumValue("Vertical", 3));
        }
    }

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SharedPart : SharedControl, ISharedPart
    {
        public static readonly DataType DataTypeInstance = new DataType(
          "Infragistics.Prototypes.Model.Views", "SharedPart", DataTypeKind.CompositeType, typeof(SharedPart), typeof(SharedControl),
          null, t => new SharedPart(), LoadTypeMembers, null
        );
        public static readonly DataProperty TemplateProperty = DataProperty.Create(DataTypeInstance, "Template", typeof(string), string.Empty, DataPropertyFlags.None);

        private string _template;

        static SharedPart()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var metadata = new DesignMetadata();

            metadata.DisplayInToolbox = false;
            metadata.IsCopyable = false;
            metadata.IsDeletable = false;
            metadata.IsMovable = false;
            metadata.InVisualTree = false;

            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public SharedPart() { Initialize(); }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(TemplateProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TemplateProperty, this._template);

            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == TemplateProperty)
                        return this.Template;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == TemplateProperty)
                    {
                        this.Template = (string)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        Template ISharedPart.Template
        {
            get { return this.TemplateControl; }
        }

        Control ISharedPart.Control
        {
            get { return this; }
        }

        SharedControl ISharedPart.SharedControl
        {
            get { return this; }
        }

        Control ISharedPart.Instance
        {
            get { return (Control)(object)this.Instance; }
        }

        private void Initialize()
        {
            this.Template = String.Empty;
        }

        public Template TemplateControl
        {
            get
            {
                var parent = this.TemplateItemsControlParent;
                return parent != null ? parent.Template : null;
            }
        }

        private ITemplatedItemsControl TemplateItemsControlParent
        {
            get { return this.GetFirstAncestor<ITemplatedItemsControl>(true); }
        }

        protected internal override ITemplate GetTemplate()
        {
            var owner = this.GetBindScopeRoot(true);

            return owner != null
              ? owner.BindScope.ToViewObject<Template>(this.TemplateControl)
              : this.TemplateControl;
        }

        public string Template
        {
            get { return this._template; }
            set
            {
                if (this._template != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Template");

                    DataObjectImpl.SetValue(this, TemplateProperty, value, null, ref this._template);
                }
            }
        }

        protected override ITemplateInstance PerformApplyTemplate()
        {
            return new TemplateInstance(this, false);
        }

        protected override IBindScope CreateBindScope()
        {
            if (this.TemplateInstance == null)
                throw new InvalidOperationException(EX.TemplateNotApplied);

            return new SharedPartBindScope(this, this.TemplateInstance);
        }

        private void AddTemplateMap(Template template, HashSet<Template> seen, MappingCloneWriter writer)
        {
            if (seen.Add(template))
            {
                foreach (var view in DataVisitor.GetObjects(template, p => p.IsCalculated || p == SharedControl.InstanceProperty).OfType<ViewElement>())
                {
                    writer.SetId(view.Id, view.Id);
                }
            }
        }
    }
}
