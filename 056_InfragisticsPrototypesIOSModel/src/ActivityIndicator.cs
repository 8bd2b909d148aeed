using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.Serialization;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Text;
using Infragistics.Prototypes.Model.Text;
namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Class for activity indicator display
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ActivityIndicator : Control
	{
		#region Fields
		/// <summary>
		/// Defines the data type instance corresponding to the type
		/// </summary>
		public static readonly DataType DataTypeInstance;
		/// <summary>
		/// The field for the <see cref="Fill"/> property.
		/// </summary>
		private System.Windows.Media.Color _fill;
		/// <summary>
		/// Defines the <see cref="Fill"/> property
		/// </summary>
		public static readonly DataProperty FillProperty;
		#endregion Fields
		/// <summary>
		/// Called when <see cref="Bounds"/> is changing.
		/// </summary>
		/// <param name="bounds">Bounds instance with new widths.</param>
		protected override void SetControlBounds(Bounds bounds)
		{
			Bounds ellipseBounds = Bounds.Create(bounds.Left, bounds.Top, Math.Min(bounds.Width, bounds.Height), Math.Min(bounds.Width, bounds.Height), bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false);
			Panel.SetBounds(this, ellipseBounds);
		}
		static ActivityIndicator()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ActivityIndicator", DataTypeKind.Class, typeof(ActivityIndicator), typeof(Control), null,
				(DataType t) => new ActivityIndicator(),
				(DataType type, DataCollection<DataMember> collection) => LoadTypeMembers(type, collection));
			FillProperty = DataProperty.Create(DataTypeInstance, "Fill", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 144, 144, 144), DataPropertyFlags.None);
			((DataType)DataTypeInstance).SetMetadataCapacity(1);
			ControlDesignMetadata DataTypeInstanceMetadataLocalVar = new ControlDesignMetadata();
			DataTypeInstanceMetadataLocalVar.Width = 35D;
			DataTypeInstanceMetadataLocalVar.Height = 35D;
			DataTypeInstanceMetadataLocalVar.MinWidth = 20;
			DataTypeInstanceMetadataLocalVar.MinHeight = 20;
			DataTypeInstanceMetadataLocalVar.Index = 7;
			DataTypeInstanceMetadataLocalVar.ResizeKeepsProportions = true;
			DataTypeInstanceMetadataLocalVar.Category = ControlCategory.General;
			DataCollection<string> DataTypeInstanceMetadataLocalVarSearchTerms = DataTypeInstanceMetadataLocalVar.SearchTerms;
			DataTypeInstanceMetadataLocalVarSearchTerms.Capacity = 2;
			DataTypeInstanceMetadataLocalVarSearchTerms.Add("Loading");
			DataTypeInstanceMetadataLocalVarSearchTerms.Add("Progress");
			DataTypeInstanceMetadataLocalVar.ControlName = SR.ActivityIndicator;
			DataTypeInstanceMetadataLocalVar.ImageResource = "IOSActivityIndicatorImage";
			DataTypeInstanceMetadataLocalVar.HideEnableDisableAllIteractionsAction = true;
			((DataType)DataTypeInstance).AddMetadata(DataTypeInstanceMetadataLocalVar);
			FillProperty.SetMetadataCapacity(1);
			PropertyDesignMetadata FillPropertyMetadataLocalVar = new PropertyDesignMetadata();
			FillPropertyMetadataLocalVar.Description = SR.Fill;
			FillProperty.AddMetadata(FillPropertyMetadataLocalVar);
		}
		/// <summary>
		/// Initializes a new instance of <see cref="ActivityIndicator"/>.
		/// </summary>
		public ActivityIndicator()
		{
			this.Initialize();
		}
		/// <summary>
		/// Loads the member collection for the given type.
		/// </summary>
		/// <param name="type">Type being loaded.</param>
		/// <param name="collection">Collection that will contain the members.</param>
		private static new void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(FillProperty);
		}
		/// <summary>
		/// Gets the type instance describing the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		/// <summary>
		/// Writes the values to the given writer.
		/// </summary>
		/// <param name="writer">The writer to which to write the values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(FillProperty, this._fill);
			base.WriteValues(writer);
		}
		/// <summary>
		/// Gets the value of a property.
		/// </summary>
		/// <param name="prop">The property to get.</param>
		/// <param name="createDefaultInstance">Whether default instances should be created for uninitialized object and collection properties. <c>true</c> by default.</param>
		/// <returns>The property value.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			int hash = prop.Name.Length;
			if ((hash == 4 && (object)prop == (object)FillProperty))
				return this.Fill;
			return base.GetValue(prop, createDefaultInstance);
		}
		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			int hash = prop.Name.Length;
			if ((hash == 4 && (object)prop == (object)FillProperty))
			{
				this.Fill = (System.Windows.Media.Color)value;
				return;
			}
			base.SetValue(prop, value);
		}
		/// <summary>
		/// Initializes all default values on the current instance.
		/// </summary>
		private void Initialize()
		{
			this.Fill = System.Windows.Media.Color.FromArgb(255, 144, 144, 144);
		}
		/// <summary>
		/// Gets or sets the color of the indicator.
		/// </summary>
		public System.Windows.Media.Color Fill
		{
			get { return this._fill; }
			set
			{
				if (this._fill != value)
					DataObjectImpl.SetValue<System.Windows.Media.Color>(this, FillProperty, value, null, ref this._fill);
			}
		}
	}
}
