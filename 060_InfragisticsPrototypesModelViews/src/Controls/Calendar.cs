using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Media;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	
	// NB: Do not edit this source file directly, it is generated from modelling data
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Calendar : Text
	{
		#region DataType
		public static readonly DataType DataTypeInstance = new DataType(
				  "Infragistics.Prototypes.Model.Views.Controls",
				  "Calendar",
				  DataTypeKind.Object, 
				  typeof(Calendar), 
				  typeof(Text),
				  null, 
				  (DataType t) => new Calendar(), 
				  LoadTypeMembers,
				  null);

		public Calendar()
		{
			this.Initialize();
		}
		#endregion // DataType

		#region Metadata
		#region Background
		public static readonly DataProperty BackgroundProperty = DataProperty.Create(
			  DataTypeInstance,
			  "Background",
			  Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
			  System.Windows.Media.Colors.White );

		private Color _background;
		#endregion // Background
		#region SelectedDate
		public static readonly DataProperty SelectedDateProperty = DataProperty.Create(
			  DataTypeInstance,
			  "SelectedDate",
			  typeof(DateTime),
			  DateTime.Now );

		private DateTime _selectedDate;
		#endregion // SelectedDate

		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(BackgroundProperty);
			collection.Add(SelectedDateProperty);
		}
		#endregion // LoadTypeMembers

		#region Static Constructor
		static Calendar()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var tmControlMetadata = new ControlDesignMetadata();
			tmControlMetadata.DisplayInToolbox = false;
			tmControlMetadata.Width = double.NaN;
			tmControlMetadata.Height = double.NaN;
			tmControlMetadata.Index = 6;
			tmControlMetadata.Category = ControlCategory.ListsPickers;
			var tmSearchTerms = tmControlMetadata.SearchTerms;
			tmSearchTerms.Capacity = 4;

			tmSearchTerms.Add("Month");
			tmSearchTerms.Add("Day");
			tmSearchTerms.Add("Year");
			tmSearchTerms.Add("Time");
			tmControlMetadata.ResizeDirection = ResizeDirections.HorizontalVertical;

			DataObjectImpl.AddMetadata(DataTypeInstance,tmControlMetadata);
		}

		#endregion // Static Constructor
		#endregion // Metadata

		#region GetDataType
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType

		#region WriteValues
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(BackgroundProperty, _background );
			writer.WriteDateTime(SelectedDateProperty, _selectedDate );
			base.WriteValues(writer);
		}
		#endregion // WriteValues

		#region GetValue
		protected override object GetValue( DataProperty prop, bool createDefaultInstance)
		{
			#pragma warning disable 1717
			switch (prop.Name.Length)
			{
				case 10: // Background
					if (prop == BackgroundProperty)
						return this.Background;
					break;

				case 12: // SelectedDate
					if (prop == SelectedDateProperty)
						return this.SelectedDate;
					break;

			}			
			#pragma warning restore

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion // GetValue

		#region SetValue
		protected override void SetValue(DataProperty prop, object value)
		{
			#pragma warning disable 1717
			switch (prop.Name.Length)
			{
				case 10: // Background
					if (prop == BackgroundProperty)
					{
						this.Background = (Color)value;
						return;
					}
					break;

				case 12: // SelectedDate
					if (prop == SelectedDateProperty)
					{
						this.SelectedDate = (DateTime)value; 
						return;
					}
					break;

			}			
			#pragma warning restore

			base.SetValue(prop, value);
		}
		#endregion // SetValue

		#region Initialize
		private void Initialize()
		{
			this.Background = System.Windows.Media.Colors.White;
			this.SelectedDate = DateTime.Now;
		}
		#endregion // Initialize

		#region Properties
		#region Background
		public Color Background
		{
			get { return _background; }
			set { if (_background != value) DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background); }
		}
		#endregion // Background
		#region SelectedDate
		public DateTime SelectedDate
		{
			get { return _selectedDate; }
			set { if (_selectedDate != value) DataObjectImpl.SetValue(this, SelectedDateProperty, value, null, ref _selectedDate); }
		}
		#endregion // SelectedDate
		#endregion // Properties
	}

}
