/*
 * Models an iOS activity indicator as a data object that adds one property, Fill, to Control. The
 * static DataTypeInstance describes the type to the data model. The static constructor then
 * creates FillProperty and attaches design metadata for the control and for that property. Code
 * can read and write Fill through the property itself. GetValue, SetValue and WriteValues route
 * descriptor-based access and serialization to the same backing field before deferring to Control
 * for inherited members.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents an IOS ActivityIndicator control.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ActivityIndicator : Control
	{
		/// <summary>
		/// The data type instance for the <see cref="ActivityIndicator"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(typeof(ActivityIndicator).Namespace, "ActivityIndicator", DataTypeKind.Class, typeof(ActivityIndicator), typeof(Control), null, (t) => (Object)new ActivityIndicator(), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);

		/// <summary>
		/// Runs after the DataTypeInstance initializer, so FillProperty is registered against a
		/// type that already exists; it must be created before the metadata below is attached to
		/// it.
		/// </summary>
		static ActivityIndicator()
		{
			#region Initialize data properties for ActivityIndicator

			// Fill property
			FillProperty = DataProperty.Create(DataTypeInstance, "Fill", ColorDataType.Instance, System.Windows.Media.Color.FromArgb((Byte)255, (Byte)144, (Byte)144, (Byte)144), DataPropertyFlags.None);

			#endregion // Initialize data properties for ActivityIndicator

			#region Initialize metadata for ActivityIndicator

			// Reserves room for exactly the one metadata object added below; FillProperty uses the
			// same one-reservation, one-add pairing.
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			// Initialize ActivityIndicator control metadata
			var controlMetadata = new ControlDesignMetadata();
			// The default 35 by 35 size is square, which agrees with SetControlBounds squaring
			// every bound it applies.
			controlMetadata.Width = 35;
			controlMetadata.Height = 35;
			controlMetadata.MinWidth = 20;
			controlMetadata.MinHeight = 20;
			controlMetadata.Index = 7;
			controlMetadata.ResizeKeepsProportions = true;
			controlMetadata.Category = ControlCategory.Controls;
			var searchTerms = controlMetadata.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add("Loading");
			searchTerms.Add("Progress");
			controlMetadata.ControlName = SR.ActivityIndicator;
			controlMetadata.ImageResource = "IOSActivityIndicatorImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

			DataObjectImpl.SetMetadataCapacity(FillProperty, 1);

			// Initialize Fill property metadata
			var fillMetadata = new PropertyDesignMetadata();
			fillMetadata.Description = SR.Fill;
			DataObjectImpl.AddMetadata(FillProperty, fillMetadata);

			#endregion // Initialize metadata for ActivityIndicator
		}

        /// <summary>
        /// Initializes the property values of a new instance to their defaults.
        /// </summary>
		public ActivityIndicator()
		{
			// A new instance's _fill starts as default(Color), which differs from the
			// 255,144,144,144 default, so this assignment passes the setter's change check and is
			// stored through DataObjectImpl.
			Initialize();
		}

		/// <summary>
		/// The capacity of 1 matches the single member this type adds over Control.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(FillProperty);
		}

		#region Overrides

		/// <summary>
		/// Keeps the indicator square by using the smaller side of the requested bounds.
		/// </summary>
		protected override void SetControlBounds(Bounds bounds)
		{
			// A requested 50 by 30 box gives side 30, so the control becomes 30 by 30 at the same
			// left and top; the min and max limits are carried over unchanged.
			var side = Math.Min(bounds.Width, bounds.Height);
			var squareBounds = Bounds.Create(bounds.Left, bounds.Top, side, side, bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false);
			Panel.SetBounds(this, squareBounds);
		}

		/// <inheritdoc />
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <inheritdoc />
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			// Fill
			writer.WriteObject(FillProperty, this._fill);

			// Fill is written before the inherited values.
			base.WriteValues(writer);
		}

		/// <inheritdoc />
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Name length is a cheap first filter: only a four-letter name such as Fill is
			// compared by reference with FillProperty, and any other property falls through to
			// Control's handling.
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == FillProperty)
						return this.Fill;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <inheritdoc />
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == FillProperty)
					{
						// The value is unboxed to Color, so a value of another type throws
						// InvalidCastException here.
						this.Fill = (System.Windows.Media.Color)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

		#endregion // Overrides

		#region DataMember initialization
		private void Initialize()
		{
			// Fill
			this.Fill = System.Windows.Media.Color.FromArgb((Byte)255, (Byte)144, (Byte)144, (Byte)144);
		}
		#endregion // DataMember initialization

        #region Members

        #region Fill

        /// <summary>
        /// Identifies the <see cref="Fill"/> <see cref="DataMember"/>.
        /// </summary>
        public static readonly DataProperty FillProperty;

		private System.Windows.Media.Color _fill;
		/// <summary>
		/// Indicator Fill color. Default color is #FF909090.
		/// </summary>
		public System.Windows.Media.Color Fill
		{
			get { return this._fill; }
			set
			{
				// Equal values skip the store, so reassigning the current color never reaches
				// DataObjectImpl.SetValue.
				if (this._fill != value)
				{
					// Assign new value
					DataObjectImpl.SetValue(this, FillProperty, value, null, ref this._fill);
				}
			}
		}

		#endregion // Fill

		#endregion // Members
    }
}
