using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.UX.Interfaces;
using Infragistics.Prototypes.Extensions.Portable;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views
{
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Layer : Container
	{
		public static new readonly DataType DataTypeInstance;
		public static readonly DataProperty ContentProperty;

		private Content _content;

		static Layer()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "Layer", DataTypeKind.Class, typeof(Layer), typeof(Container), (Type[])null, new Func<DataType, object>(t => new Layer()), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), (DataSerializer)null);
			ContentProperty = DataProperty.Create(DataTypeInstance, "Content", typeof(Content), null, DataPropertyFlags.Parent | DataPropertyFlags.None | DataPropertyFlags.ReadOnly);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DesignMetadata design = new DesignMetadata();
			design.IsDropSupported = true;
			design.DisplayInToolbox = false;
			design.ControlName = SR.LayerControlName;
			design.SupportsLayering = true;
			design.CanDragInElementsAndLayers = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, design);
		}

		public Layer()
		{
			this.OnInitialized();
		}

		public Content Content
		{
			get { return _content; }
		}

		/// <summary>
		/// Convenience property to test if the content is a  <see cref="BorderedContent"/>
		/// </summary>
		public BorderedContent BorderedContent
		{
			get	{
				                Infragistics.Prototypes.Model.Views.Content content = this.Content;
                
				if (content != null)
                {
                    return content as BorderedContent;
                }
                return null;
                			}
		}

		private void OnInitialized()
		{
			Infragistics.Prototypes.Model.Views.Panel.SetLayout(this, Infragistics.Prototypes.Model.Views.Controls.Layout.Stretch);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(ContentProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(ContentProperty, _content);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == ContentProperty)
			{
				return this.Content;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == ContentProperty)
			{
				DataObjectImpl.ThrowCannotSetParentProperty("Content");
			}
			base.SetValue(prop, value);
		}

		protected override void SetParent(DataObject parent, DataProperty property)
		{
			Content content = parent as Content;
			if (content != null)
			{
				if (_content == null)
				{
					DataObjectImpl.SetValue<Content>(this, ContentProperty, content, null, ref _content);
				}
				else
				{
					DataObjectImpl.ThrowObjectAlreadyHasAParent("Content");
				}
			}
			base.SetParent(parent, property);
		}

		protected override void UnsetParent(DataObject parent)
		{
			if (parent == _content && _content != null)
			{
				DataObjectImpl.SetValue<Content>(this, ContentProperty, null, null, ref _content);
			}
			base.UnsetParent(parent);
		}
	}	
}
