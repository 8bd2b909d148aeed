using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Template : Control, ITemplate
	{
	    #region DataType Definition
		/// <summary>
		/// DataType definition for Infragistics.Prototypes.Model.Views.Template class.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views", 
			"Template", 
			DataTypeKind.Class, 
			typeof(Template), 
			typeof(Control), 
			null, 
			t => new Template(), 
			LoadTypeMembers,
			null);
		
		/// <summary>
		/// DataProperty for Content.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty ContentProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"Content", 
			typeof(Control), 
			null, 
			0);
		
		/// <summary>
		/// DataProperty for Width.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty WidthProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"Width", 
			typeof(double), 
			0d, 
			(DataPropertyFlags)524);
		
		/// <summary>
		/// DataProperty for Height.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty HeightProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, 
			"Height", 
			typeof(double), 
			0d, 
			(DataPropertyFlags)524);
		
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(ContentProperty);
			collection.Add(WidthProperty);
			collection.Add(HeightProperty);
		}
		#endregion // DataType Definition
		static Template()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Model.Design.DesignMetadata m = new Model.Design.DesignMetadata();
            m.DisplayInToolbox = false;
			m.IsSelectable = false;
			m.IsDeletable = false;
			m.IsMovable = false;
			m.IsDropSupported = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, m);
		}
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Template"/> class.
        /// </summary>
        public Template()
        {
        }

        /// <summary>
        /// Gets the element that owns this template.
        /// </summary>
        public ViewElement TemplateOwner
        {
            get;
            internal set;
        }

        ViewElement ITemplate.Control
        {
            get { return this; }
        }

        ViewElement ITemplate.Content
        {
            get
            {
                return this.Content;
            }
        }

        /// <summary>
        /// Returns the visual parent, falling back to the template owner.
        /// </summary>
        public override ViewElement GetVisualParent()
        {
            return ParentElement ?? TemplateOwner;
        }

        /// <summary>
        /// Returns the logical parent, which is the template owner.
        /// </summary>
        public override ViewElement GetLogicalParent()
        {
            return TemplateOwner;
        }

        /// <summary>
        /// Returns true if the template has content.
        /// </summary>
        public bool HasContent()
        {
            IContainer container = this.Content as IContainer;
            return (container != null && container.Count > 0) || (container == null && (object)this.Content != null);
        }

		/// <summary>
		/// Returns the DataType associated with this instance.\
		/// </summary>
		/// <returns>The DataType associated with this instance.</returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
        
        /// <summary>
        /// Writes out the state of the specified <see cref="DataObject"/>
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> where the state is going to be saved.</param>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteDataObject(ContentProperty, _content);
			writer.WriteDouble(WidthProperty, _width);
			writer.WriteDouble(HeightProperty, _height);
            base.WriteValues(writer);
        }

		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">The property for which to get the value.</param>
		/// <param name="createDefaultInstance">Indicates if a default created instance should be returned on first reference. If false and thevalue is not set, null will be returned.</param>
		/// <returns>The value of the specified property.</returns>
		protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
            switch (prop.Name.Length)
            {
                case 5:
				 	if ((object)prop == (object)WidthProperty)
				 	{
				 		return this.Width;
				 	}
				 	break;
                case 6:
				 	if ((object)prop == (object)HeightProperty)
				 	{
				 		return this.Height;
				 	}
				 	break;
                case 7:
				 	if ((object)prop == (object)ContentProperty)
				 	{
				 		return this.Content;
				 	}
				 	break;
            }
			return base.GetValue(prop, createDefaultInstance);
		}
        
        /// <summary>
        /// Sets value of the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty" /> for which to set the value.</param>
        /// <param name="value">The value to set the property to.</param>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
		    switch (prop.Name.Length)
            {
                case 5:
				 	if ((object)prop == (object)WidthProperty)
				 	{
				 		this.Width = (double)value;
				 		return;
				 	}
				 	break;
                case 6:
				 	if ((object)prop == (object)HeightProperty)
				 	{
				 		this.Height = (double)value;
				 		return;
				 	}
				 	break;
                case 7:
				 	if ((object)prop == (object)ContentProperty)
				 	{
				 		this.Content = (Control)value;
				 		return;
				 	}
				 	break;
            }
        	 	base.SetValue(prop, value);
        }


		private Control _content;
		/// <summary>
		/// Gets/sets the value for the Content property for this <see cref="Template"/>.
		/// </summary>
		public Control Content
		{
			get
			{
				return _content;
			}
			set
			{
				if ((object)_content != (object)value)
				{
					DataObjectImpl.SetDataObjectValue<Control>(this, ContentProperty, value, null, ref _content);
				}
			}
		}

		private double _width;
		/// <summary>
		/// Gets/sets the value for the Width property for this <see cref="Template"/>.
		/// </summary>
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (_width != value)
				{
					DataObjectImpl.SetValue<double>(this, WidthProperty, value, null, ref _width);
				}
			}
		}

		private double _height;
		/// <summary>
		/// Gets/sets the value for the Height property for this <see cref="Template"/>.
		/// </summary>
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height != value)
				{
					DataObjectImpl.SetValue<double>(this, HeightProperty, value, null, ref _height);
				}
			}
		}
    }
}
