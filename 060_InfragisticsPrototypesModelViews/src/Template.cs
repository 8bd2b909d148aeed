namespace Infragistics.Prototypes.Model.Views
{
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Internal;
using Infragistics.Models.Data.Metadata;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Styles;

using Infragistics.Prototypes.Model.Design;

[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
public class Template : Control, ITemplate
{
    /// <summary>
    /// A <see cref="DataType"/> instance that represents metadata about a Template.
    /// </summary>
    public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Template", DataTypeKind.CompositeType, typeof(Template), typeof(Control), null, t => new Template(), LoadTypeMembers, null);

    /// <summary>
    /// A <see cref="DataProperty"/> instance that represents metadata about the Content property.
    /// </summary>
    public static readonly DataProperty ContentProperty = DataProperty.Create(DataTypeInstance, "Content", typeof(Control), null, DataPropertyFlags.None);

    /// <summary>
    /// A <see cref="DataProperty"/> instance that represents metadata about the Width property.
    /// </summary>
    public static readonly DataProperty WidthProperty = DataProperty.Create(DataTypeInstance, "Width", typeof(double), (double)(0d), DataPropertyFlags.None | DataPropertyFlags.None | DataPropertyFlags.None);

    /// <summary>
    /// A <see cref="DataProperty"/> instance that represents metadata about the Height property.
    /// </summary>
    public static readonly DataProperty HeightProperty = DataProperty.Create(DataTypeInstance, "Height", typeof(double), (double)(0d), DataPropertyFlags.None | DataPropertyFlags.None | DataPropertyFlags.None);

    #region Member Variables

    private Control _content;
    private double _width;
    private double _height;

    #endregion // Member Variables

    static Template()
    {
        DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

        var designMetadata = new DesignMetadata
        {
            DisplayInToolbox = false,
            IsCopyable = false,
            InVisualTree = false,
            IsSelectable = false,
            IsDeletable = false,
            IsMovable = false,
            IsDropSupported = false
        };
        DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
    }

    /// <summary>
    /// Gets the parent <see cref="ViewElement"/> containing this template.
    /// </summary>
    public ViewElement TemplateOwner { get; internal set; }

    ViewElement ITemplate.Control
    {
        get { return this; }
    }

    ViewElement ITemplate.Content
    {
        get { return this.Content; }
    }

    public string DefaultScene
    {
        get { return string.Empty; }
    }

    public override ViewElement GetVisualParent(bool checkLastParent = false)
    {
        var visualParent = this.ParentElement;

        if (visualParent == null)
        {
            visualParent = this.TemplateOwner;
            if (visualParent == null)
            {
                if (checkLastParent == false)
                    return null;

                visualParent = this.LastParent;
            }
        }

        return visualParent;
    }

    public override ViewElement GetLogicalParent()
    {
        return this.TemplateOwner;
    }

    public bool HasContent()
    {
        var collection = this.Content as IContainer;
        return (collection != null && collection.Count > 0) || (collection == null && this.Content != null);
    }

	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
    {
        collection.Capacity = 3;


        collection.Add(Template.ContentProperty);
        collection.Add(Template.WidthProperty);
        collection.Add(Template.HeightProperty);

    }

    /// <summary>
    /// Gets the type representing metadata about this type of element.
    /// </summary>
    public override DataType GetDataType()
    {
        return Template.DataTypeInstance;
    }

    protected override void WriteValues(IDataPropertyWriter writer)
    {
        writer.WriteDataObject(Template.ContentProperty, _content);
        writer.WriteDouble(Template.WidthProperty, _width);
        writer.WriteDouble(Template.HeightProperty, _height);
        base.WriteValues(writer);
    }

    protected override object GetValue(DataProperty prop, bool createDefaultInstance)
    {
        switch (prop.Name.Length)
        {
            case 5:
                {
                    if ((object)prop == (object)Template.WidthProperty)
                        return this.Width;
                    break;
                }
            case 6:
                {
                    if ((object)prop == (object)Template.HeightProperty)
                        return this.Height;
                    break;
                }
            case 7:
                {
                    if ((object)prop == (object)Template.ContentProperty)
                        return this.Content;
                    break;
                }
        }

        return base.GetValue(prop, createDefaultInstance);
    }

    protected override void SetValue(DataProperty prop, object value)
    {
        switch (prop.Name.Length)
        {
            case 5:
                {
                    if ((object)prop == (object)Template.WidthProperty)
                    {
                        this.Width = (double)value;
                        return;
                    }
                    break;
                }
            case 6:
                {
                    if ((object)prop == (object)Template.HeightProperty)
                    {
                        this.Height = (double)value;
                        return;
                    }
                    break;
                }
            case 7:
                {
                    if ((object)prop == (object)Template.ContentProperty)
                    {
                        this.Content = (Control)value;
                        return;
                    }
                    break;
                }
        }

        base.SetValue(prop, value);
    }

/// <summary>
/// Template content.
/// </summary>
public Control Content
{
    get { return _content; }
    set
    {
        if (_content != value)
        {
            DataObjectImpl.SetDataObjectValue<Control>(this, Template.ContentProperty, value, null, ref _content);
        }
    }
}

/// <summary>
/// Template width.
/// </summary>
public double Width
{
    get { return _width; }
    set
    {
        if (_width != value)
        {
            DataObjectImpl.SetValue<double>(this, Template.WidthProperty, value, null, ref _width);
        }
    }
}

/// <summary>
/// Template height.
/// </summary>
public double Height
{
    get { return _height; }
    set
    {
        if (_height != value)
        {
            DataObjectImpl.SetValue<double>(this, Template.HeightProperty, value, null, ref _height);
        }
    }
}

}
//Infragistics.Prototypes.Model.Views/Common/Template.cs
}
