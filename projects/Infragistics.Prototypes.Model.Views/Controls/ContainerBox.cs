#region Using directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion // Using directives

namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region ContainerBox

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ContainerBox : Control, IContainer, IEditableContainer
    {
        #region Generated

        #region Static

        #region Fields

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        
        public static readonly Infragistics.Models.Data.DataProperty ColorProperty;
        
        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty;
        
        public static readonly Infragistics.Models.Data.DataProperty ThicknessProperty;
        
        public static readonly Infragistics.Models.Data.DataProperty PaddingProperty;
        
        public static readonly Infragistics.Models.Data.DataProperty CornerRadiusProperty;
        
        public static readonly Infragistics.Models.Data.DataProperty ContentProperty;

        #endregion // Fields

        #region Constructor

        static ContainerBox()
        {
            ContainerBox.DataTypeInstance = new Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Controls", "ContainerBox",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(ContainerBox), typeof(Control),
                null,
                t => { return new ContainerBox(); },
                ContainerBox.LoadTypeMembers,
                null);
            ContainerBox.ColorProperty = Infragistics.Models.Data.DataProperty.Create(
                ContainerBox.DataTypeInstance,
                "Color", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
                System.Windows.Media.Color.FromArgb(255, 102, 102, 102),
                Infragistics.Models.Data.DataPropertyFlags.None);
            ContainerBox.BackgroundProperty = Infragistics.Models.Data.DataProperty.Create<ContainerBox, System.Windows.Media.Color>(
                ContainerBox.DataTypeInstance,
                "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
                obj => { return ContainerBox.GetDefaultBackgroundFor(obj); },
                Infragistics.Models.Data.DataPropertyFlags.None);
            ContainerBox.ThicknessProperty = Infragistics.Models.Data.DataProperty.Create(
                ContainerBox.DataTypeInstance,
                "Thickness", Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance,
                ContainerBox.CreateThicknessPropertyDefaultValue(),
                Infragistics.Models.Data.DataPropertyFlags.None);
            ContainerBox.PaddingProperty = Infragistics.Models.Data.DataProperty.Create<ContainerBox, System.Windows.Thickness>(
                ContainerBox.DataTypeInstance,
                "Padding", Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance,
                obj => { return ContainerBox.GetDefaultPaddingFor(obj); },
                Infragistics.Models.Data.DataPropertyFlags.None);
            ContainerBox.CornerRadiusProperty = Infragistics.Models.Data.DataProperty.Create(
                ContainerBox.DataTypeInstance,
                "CornerRadius", Infragistics.Prototypes.Model.Views.Primitives.CornerRadiusDataType.Instance,
                ContainerBox.CreateCornerRadiusPropertyDefaultValue(),
                Infragistics.Models.Data.DataPropertyFlags.None);
            ContainerBox.ContentProperty = Infragistics.Models.Data.DataProperty.Create(
                ContainerBox.DataTypeInstance,
                "Content", typeof(Infragistics.Prototypes.Model.Views.Container),
                ContainerBox.CreateContentPropertyDefaultValue(),
                Infragistics.Models.Data.DataPropertyFlags.None);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                ContainerBox.DataTypeInstance, 2);
            var ser = new Infragistics.Models.Data.Serialization.SerializationMetadata();
            ser.Content = ContainerBox.ContentProperty;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContainerBox.DataTypeInstance, ser);
            var typeDM = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            typeDM.Width = 300;
            typeDM.Height = 350;
            typeDM.Index = 6;
            typeDM.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Layout;
            typeDM.ControlName = "Container Box";
            var typeDMSearchTerms = typeDM.SearchTerms;
            typeDMSearchTerms.Capacity = 2;
            typeDMSearchTerms.Add(@"Group Box");
            typeDMSearchTerms.Add(@"Dialog");
            typeDM.IsDropSupported = false;
            typeDM.BlocksSelectionBehind = true;
            typeDM.Fixed = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContainerBox.DataTypeInstance, typeDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ContainerBox.ColorProperty, 1);
            var ColorPropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ColorPropertyDM.Description = Prototypes.Model.Views.SR.BorderColor;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContainerBox.ColorProperty, ColorPropertyDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ContainerBox.ThicknessProperty, 1);
            var ThicknessPropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            ThicknessPropertyDM.Description = Prototypes.Model.Views.SR.BorderThickness;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContainerBox.ThicknessProperty, ThicknessPropertyDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ContainerBox.PaddingProperty, 1);
            var PaddingPropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            PaddingPropertyDM.Description = Prototypes.Model.Views.SR.Padding;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContainerBox.PaddingProperty, PaddingPropertyDM);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(ContainerBox.CornerRadiusProperty, 1);
            var CornerRadiusPropertyDM = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
            CornerRadiusPropertyDM.Description = Prototypes.Model.Views.SR.CornerRounding;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ContainerBox.CornerRadiusProperty, CornerRadiusPropertyDM);
        }

        #endregion // Constructor

        #region Methods

        private static void LoadTypeMembers(
            Infragistics.Models.Data.DataType type,
            Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(ContainerBox.ColorProperty);
            collection.Add(ContainerBox.BackgroundProperty);
            collection.Add(ContainerBox.ThicknessProperty);
            collection.Add(ContainerBox.PaddingProperty);
            collection.Add(ContainerBox.CornerRadiusProperty);
            collection.Add(ContainerBox.ContentProperty);
        }

        #endregion // Methods

        #endregion // Static

        #region Instance

        #region Methods

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return ContainerBox.DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(ContainerBox.ColorProperty, this._color);
            writer.WriteObject(ContainerBox.BackgroundProperty, this._background);
            writer.WriteObject(ContainerBox.ThicknessProperty, this._thickness);
            writer.WriteObject(ContainerBox.PaddingProperty, this._padding);
            writer.WriteObject(ContainerBox.CornerRadiusProperty, this._cornerRadius);
            writer.WriteDataObject(ContainerBox.ContentProperty, this._content);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, ContainerBox.ColorProperty))
                    {
                        return this.Color;
                    }
                    break;
                case 7:
                    if (object.ReferenceEquals(prop, ContainerBox.PaddingProperty))
                    {
                        return this.Padding;
                    }
                    if (object.ReferenceEquals(prop, ContainerBox.ContentProperty))
                    {
                        return this.Content;
                    }
                    break;
                case 9:
                    if (object.ReferenceEquals(prop, ContainerBox.ThicknessProperty))
                    {
                        return this.Thickness;
                    }
                    break;
                case 10:
                    if (object.ReferenceEquals(prop, ContainerBox.BackgroundProperty))
                    {
                        return this.Background;
                    }
                    break;
                case 12:
                    if (object.ReferenceEquals(prop, ContainerBox.CornerRadiusProperty))
                    {
                        return this.CornerRadius;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, ContainerBox.ColorProperty))
                    {
                        this.Color = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 7:
                    if (object.ReferenceEquals(prop, ContainerBox.PaddingProperty))
                    {
                        this.Padding = (System.Windows.Thickness)value;
                        return;
                    }
                    if (object.ReferenceEquals(prop, ContainerBox.ContentProperty))
                    {
                        this.Content = (Infragistics.Prototypes.Model.Views.Container)value;
                        return;
                    }
                    break;
                case 9:
                    if (object.ReferenceEquals(prop, ContainerBox.ThicknessProperty))
                    {
                        this.Thickness = (System.Windows.Thickness)value;
                        return;
                    }
                    break;
                case 10:
                    if (object.ReferenceEquals(prop, ContainerBox.BackgroundProperty))
                    {
                        this.Background = (System.Windows.Media.Color)value;
                        return;
                    }
                    break;
                case 12:
                    if (object.ReferenceEquals(prop, ContainerBox.CornerRadiusProperty))
                    {
                        this.CornerRadius = (System.Windows.CornerRadius)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion // Methods

        #endregion // Instance

        #endregion // Generated

        #region Static
        #region Methods

        static System.Windows.Media.Color GetDefaultBackgroundFor(ContainerBox obj)
        {
            return obj.GetDefaultBackground();
        }

        static System.Windows.Thickness GetDefaultPaddingFor(ContainerBox obj)
        {
            return obj.GetDefaultPadding();
        }

        #endregion // Methods
        #endregion // Static

        #region Constructor

        public ContainerBox()
            : base()
        {
            this.Initialize();
        }

        #endregion // Constructor

        #region Properties

        #region Background

        private System.Windows.Media.Color _background;

        public System.Windows.Media.Color Background
        {
            get
            {
                return this._background;
            }
            set
            {
                if (this._background != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ContainerBox.BackgroundProperty, value, null, ref this._background);
                }
            }
        }

        #endregion // Background

        #region Color

        private System.Windows.Media.Color _color;

        public System.Windows.Media.Color Color
        {
            get
            {
                return this._color;
            }
            set
            {
                if (this._color != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ContainerBox.ColorProperty, value, null, ref this._color);
                }
            }
        }

        #endregion // Color

        #region Content

        private Infragistics.Prototypes.Model.Views.Container _content;

        public Infragistics.Prototypes.Model.Views.Container Content
        {
            get
            {
                return this._content;
            }
            set
            {
                if (!object.ReferenceEquals(this._content, value))
                {
                    Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue(this, ContainerBox.ContentProperty, value, null, ref this._content);
                }
            }
        }

        #endregion // Content

        #region CornerRadius

        private System.Windows.CornerRadius _cornerRadius;

        public System.Windows.CornerRadius CornerRadius
        {
            get
            {
                return this._cornerRadius;
            }
            set
            {
                if (this._cornerRadius != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ContainerBox.CornerRadiusProperty, value, null, ref this._cornerRadius);
                }
            }
        }

        #endregion // CornerRadius

        #region IContainer Members

        Control IContainer.Owner { get { return this; } }
        double IContainer.OffsetX { get { return Viewbox.GetHorizontalOffset(this); } }
        double IContainer.OffsetY { get { return Viewbox.GetVerticalOffset(this); } }
        bool IContainer.ClipsChildren { get { return true; } }
        Control IContainer.ControlAt(int index) { return this.Content.Children[index]; }
        Control IContainer.Control
        {
            get { return this.Content; }
        }

        Infragistics.Models.Data.IDataCollection IContainer.Children
        {
            get { return this.Content.Children; }
        }

        public int Count
        {
            get { return this.Content.Count; }
        }

        public void Clear()
        {
            this.Content.Children.Clear();
        }

        public bool Contains(Control control)
        {
            return (this.Content.Contains(control));
        }

        public void Add(Control control)
        {
            this.Content.Add(control);
        }

        public bool Remove(Control control)
        {
            return (this.Content.Remove(control));
        }

        void IContainer.Insert(int index, Control control)
        {
            ((IContainer)this.Content).Insert(index, control);
        }

        void IContainer.RemoveAt(int index)
        {
            ((IContainer)this.Content).RemoveAt(index);
        }

        int IContainer.IndexOf(Control control)
        {
            return ((IContainer)this.Content).IndexOf(control);
        }

        #endregion // IContainer Members

        #region IEditableContainer Members

        Control IEditableContainer.Owner { get { return this; } }
        IContainer IEditableContainer.EditableContent { get { return this.Content; } }

        #endregion // IEditableContainer Members

        #region Thickness

        private System.Windows.Thickness _thickness;

        public System.Windows.Thickness Thickness
        {
            get
            {
                return this._thickness;
            }
            set
            {
                if (this._thickness != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ContainerBox.ThicknessProperty, value, null, ref this._thickness);
                }
            }
        }

        #endregion // Thickness

        #region Padding

        private System.Windows.Thickness _padding;

        public System.Windows.Thickness Padding
        {
            get
            {
                return this._padding;
            }
            set
            {
                if (this._padding != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, ContainerBox.PaddingProperty, value, null, ref this._padding);
                }
            }
        }

        #endregion // Padding

        #endregion // Properties

        #region Methods
        private void Initialize()
        {
            Thickness borderThickness = new Thickness(1);

            CornerRadius cornerRadius = new CornerRadius(0);

            Container container = new Container() { ClipToContainer = true };

            this.Color = Color.FromArgb(255, 102, 102, 102);
            this.Background = GetDefaultBackground();
            this.Thickness = borderThickness;
            this.Padding = GetDefaultPadding();
            this.CornerRadius = cornerRadius;
            this.Content = container;
        }

        static System.Windows.Thickness CreateThicknessPropertyDefaultValue()
        {
            Thickness thickness = new Thickness(1);
            return thickness;
        }

        static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
        {
            CornerRadius cornerRadius = new CornerRadius(0);
            return cornerRadius;
        }

        static Container CreateContentPropertyDefaultValue()
        {
            return new Container()
            {
                ClipToContainer = true
            };
        }

        protected virtual System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.White;
        }

        protected virtual System.Windows.Thickness GetDefaultPadding()
        {
            return new Thickness(0d);
        }

        #endregion // Methods
    }

    #endregion // ContainerBox

    #region ListItemContent

    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ListItemContent : ContainerBox
    {
        #region Generated

        #region Static

        #region Fields

        public new static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        #endregion // Fields

        #region Constructor

        static ListItemContent()
        {
            ListItemContent.DataTypeInstance = new Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Controls", "ListItemContent",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(ListItemContent), typeof(ContainerBox),
                null,
                t => { return new ListItemContent(); },
                null,
                null);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(
                ListItemContent.DataTypeInstance, 1);
            var typeDM = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            typeDM.DisplayInToolbox = false;
            typeDM.Fixed = true;
            typeDM.IsMovable = false;
            typeDM.ControlName = Prototypes.Model.Views.SR.ListItemContentControlName;
            typeDM.InVisualTree = false;
            typeDM.IsDeletable = false;
            typeDM.IsCopyable = false;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(ListItemContent.DataTypeInstance, typeDM);
        }

        #endregion // Constructor

        #endregion // Static

        #region Instance

        #region Methods

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return ListItemContent.DataTypeInstance;
        }

        #endregion // Methods

        #endregion // Instance

        #endregion // Generated

        #region Properties
        public List List
        {
            get
            {
                // Get as a child within a container or within a template of the list
                var notTemplateParent = this.ParentContainer as List;

                if (notTemplateParent == null)
                {
                    var templateParent = this.ParentElement as Template;

                    if (templateParent != null)
                    {
                        notTemplateParent = templateParent.TemplateOwner as List;
                    }
                }

                if (notTemplateParent == null)
                {
                    throw Infragistics.Models.Data.DataContract.RaiseInvalidOperationException("ListItemContent is not a child of a List");
                }

                return notTemplateParent;
            }
        }

        #endregion

        #region Methods

        protected override void SetParent(
            Infragistics.Models.Data.DataObject parent,
            Infragistics.Models.Data.DataProperty property)
        {
            base.SetParent(parent, property);
            this.UpdateDependencies("List");
        }

        protected override Color GetDefaultBackground()
        {
            return System.Windows.Media.Colors.Transparent;
        }
        protected override Thickness GetDefaultPadding()
        {
            return new System.Windows.Thickness(3d);
        }

        #endregion // Methods

    }

    #endregion // ListItemContent
}
