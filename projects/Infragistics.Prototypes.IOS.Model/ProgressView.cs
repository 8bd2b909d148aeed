using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using SWM = System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ProgressView : global::Infragistics.Prototypes.Model.Views.Controls.ProgressBar
	{
		///// <summary>
		///// The accessor for the underlying data object type.
		///// </summary>
		public static readonly DataType DataTypeInstance;

		///// <summary>
		///// Identifies the ProgressColor data property.
		///// </summary>
		public static readonly DataProperty ProgressColorProperty;
		///// <summary>
		///// Identifies the TrackColor data property.
		///// </summary>
		public static readonly DataProperty TrackColorProperty;

		private SWM.Color _progressColor;
		private SWM.Color _trackColor;

		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 68, 121, 231);
		}
		/// <summary>
		/// Gets the default value for the ProgressColorProperty dependency property.
		/// </summary>
		protected virtual SWM.Color GetDefaultProgressColor() { return System.Windows.Media.Color.FromArgb(255, 255, 255, 255); }
		/// <summary>
		/// Gets the default value for the TrackColorProperty dependency property.
		/// </summary>
		protected virtual SWM.Color GetDefaultTrackColor() { return System.Windows.Media.Color.FromArgb(255, 36, 114, 237); }

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(ProgressColorProperty);
			collection.Add(TrackColorProperty);
		}
		static ProgressView()
		{
			DataTypeInstance = new DataType(typeof(ProgressView).Namespace, "ProgressView", DataTypeKind.Object, typeof(ProgressView), typeof(Infragistics.Prototypes.Model.Views.Controls.ProgressBar), null, (DataType t) => { { return new ProgressView(); } }, LoadTypeMembers, null);

			ProgressColorProperty = DataProperty.Create<ProgressView, System.Windows.Media.Color>(DataTypeInstance, "ProgressColor", ColorDataType.Instance, (obj) => { return ProgressView.GetDefaultProgressColorFor(obj); }, DataPropertyFlags.None);
			TrackColorProperty = DataProperty.Create<ProgressView, System.Windows.Media.Color>(DataTypeInstance, "TrackColor", ColorDataType.Instance, (obj) => { return ProgressView.GetDefaultTrackColorFor(obj); }, DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var pvdValueTrackColor = new ThemePropertyValue();
			pvdValueTrackColor.Property = TrackColorProperty;
			pvdValueTrackColor.Value = "ProgressViewTrackColor";
			var tMetadata = new ThemedControlDesignMetadata()
			{
				MinWidth = 30,
				Width = 150,
				Height = 11,
				Index = 2,
				Category = ControlCategory.Misc,
				ResizeDirection = ResizeDirections.Horizontal,
				SearchTerms = { "Indicator", "Range", "Bar" },
				ControlName = SR.ProgressView,
				ImageResource = "IOSProgressViewImage",
				LoadDefault = ProgressBar.LoadDefault,
				PropertyValues = { pvdValueTrackColor },
				DefaultBlue = true
			};
			DataObjectImpl.AddMetadata(DataTypeInstance, tMetadata);

			DataObjectImpl.SetMetadataCapacity(TrackColorProperty, 1);
			var pMetdata = new PropertyDesignMetadata();
			pMetdata.Description = SR.TrackColor;
			DataObjectImpl.AddMetadata(TrackColorProperty, pMetdata);
		}

		public ProgressView()
		{
			Initialize();
		}
#pragma warning disable 1591
		public override DataType GetDataType() { return DataTypeInstance; }
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(ProgressColorProperty, this._progressColor);
			writer.WriteObject(TrackColorProperty, this._trackColor);
			base.WriteValues(writer);
		}
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 10:
					if (prop == ProgressView.TrackColorProperty) { return this.TrackColor; }
					break;
				case 13:
					if (prop == ProgressView.ProgressColorProperty) { return this.ProgressColor; }
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 10:
					if (prop == ProgressView.TrackColorProperty) { this.TrackColor = (SWM.Color)value; return; }
					break;
				case 13:
					if (prop == ProgressView.ProgressColorProperty) { this.ProgressColor = (SWM.Color)value; return; }
					break;
			}
			base.SetValue(prop, value);

		}
#pragma warning restore 1591

		/// <summary>
		/// Gets the value of the <see cref="ProgressView.ProgressColorProperty"/> dependency property.
		/// </summary>
		/// <param name="obj">The object that owns the dependency property.</param>
		private static SWM.Color GetDefaultProgressColorFor(ProgressView obj)
		{
			return obj.GetDefaultProgressColor();
		}
		/// <summary>
		/// Gets the value of the <see cref="ProgressView.TrackColorProperty"/> dependency property.
		/// </summary>
		/// <param name="obj">The object that owns the dependency property.</param>
		private static SWM.Color GetDefaultTrackColorFor(ProgressView obj)
		{
			return obj.GetDefaultTrackColor();
		}

		private void Initialize()
		{
			ProgressColor = GetDefaultProgressColor();
			TrackColor = GetDefaultTrackColor();
		}
		/// <summary>
		/// Identifies the degree of progress indicated by the ProgressView control.
		/// </summary>
		/// <returns>
		/// <see cref="System.Windows.Media.Color"/> that sets the color of the progress indicator. The default color is White.
		/// </returns>
		public System.Windows.Media.Color ProgressColor
		{
			get { return this._progressColor; }
			set { if (_progressColor != value) { DataObjectImpl.SetValue<System.Windows.Media.Color>(this, ProgressView.ProgressColorProperty, value, null, ref this._progressColor); } }
		}
		/// <summary>
		/// Identifies the remaining progress that will be indicated by the ProgressView control after the ProgressColor has been set.
		/// </summary>
		/// <returns>
		/// <see cref="System.Windows.Media.Color"/> that sets the color of the track behind the progress indicator.
		/// </returns>
		public System.Windows.Media.Color TrackColor
		{
			get { return this._trackColor; }
			set { if (_trackColor != value) { DataObjectImpl.SetValue<System.Windows.Media.Color>(this, ProgressView.TrackColorProperty, value, null, ref this._trackColor); } }
		}
	}
}
