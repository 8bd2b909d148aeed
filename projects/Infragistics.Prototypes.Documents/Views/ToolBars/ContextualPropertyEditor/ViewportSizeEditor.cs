using System;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	/// <summary>
	/// Represents a viewport size editor.
	/// </summary>
	public class ViewportSizeEditor : CanvasSizeEditor
	{
		#region Constants

		/// <summary>
		/// This is the smallest width and height. It feeds both the validation messages and the
		/// minimum passed in UpdateSource.
		/// </summary>
		private const int MinSize = 150;

		#endregion  // Constants

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewportSizeEditor"/> class.
		/// </summary>
		/// <param name="services">The design services.</param>
		public ViewportSizeEditor(ViewDesignerServices services) : base(services)
		{
		}

		#endregion // Constructor

		#region Base overrides

		// not publicly exposed
		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
		public class ViewportSizeEditableProperty : EditablePropertyWithServices
		{
			public const string PropertyName = "ViewportSizeEditableProperty";

			public ViewportSizeEditableProperty()
			{
				this.Editor = new EditorAttribute(typeof(ViewportSizeEditor));
			}

			public override string Name { get { return PropertyName; } }

			public override Type PropertyType { get { return typeof(OptionalDimensions); } }

			public override object GetValue(object obj)
			{
				var viewport = obj as Viewbox;
				if (viewport == null)
					return OptionalDimensions.Empty;

				return viewport.Size;
			}

			public override void SetValue(object obj, object value)
			{
				var viewport = obj as Viewbox;
				// The cast runs before the null checks, so a value of the wrong type throws even
				// when the viewport is missing.
				var newSize = (OptionalDimensions)value;

				// don't process this if disposed
				if (viewport == null || this.Services == null)
					return;

				// An explicit size is applied with the first argument false. An empty size calls
				// with true and zero width and height.
				if (newSize.HasValue)
					this.Services.PageViewportServices.ChangeViewportSize(false, newSize.Value.Width, newSize.Value.Height);
				else
					this.Services.PageViewportServices.ChangeViewportSize(true, 0, 0);
			}

			public override bool IsDefinedFor(object obj)
			{
				return obj is Viewbox;
			}

			public override object ConvertFrom(object value, IMetadataService metadataService)
			{
				if (value is OptionalDimensions)
					return value;

				// Any value that is not an OptionalDimensions converts to null.
				return null;
			}
		}
		#endregion // Base overrides

		#region Overrides

		/// <summary>
		/// Gets the type of value the editor expects.
		/// </summary>
		public override Type GetControlExpectedType()
		{
			return typeof(OptionalDimensions);
		}

		/// <summary>
		/// Creates the bound values that should be applied when the width and height are explicitly bound in the editor.
		/// </summary>
		protected override BoundValues BuildBoundsValues()
		{
			// Both messages are built from MinSize, so the text stays in step with the enforced
			// minimum.
			return new BoundValues(SR.ViewportWidthTooSmall(MinSize), SR.ViewportHeightTooSmall(MinSize));
		}

		/// <summary>
		/// The width flag picks the axis to push. The same MinSize is given for both axes, e.g. 150
		/// by 150.
		/// </summary>
		protected override void UpdateSource(bool width)
		{
			// EDITOR enforces min sizes
			this.Values.UpdateSource(new Dimensions(MinSize, MinSize), width);
		}

		/// <summary>
		/// Gets the larger width as an int.
		/// </summary>
		protected override int GetWidthFromValue()
		{
			// A null or empty value shows as 0 width, not MinSize. The same holds for height
			// below.
			if (this.Value == null)
				return 0;

			// explicitly convert to OptionalDimensions type
			var dimensions = (OptionalDimensions)this.Value;

			if (false == dimensions.HasValue)
				return 0;

			return dimensions.Value.Width;
		}

		/// <summary>
		/// Gets the larger height as an int.
		/// </summary>
		protected override int GetHeightFromValue()
		{
			if (this.Value == null)
				return 0;

			// explicitly convert to OptionalDimensions type
			var dimensions = (OptionalDimensions)this.Value;

			if (false == dimensions.HasValue)
				return 0;

			return dimensions.Value.Height;
		}

		protected override object CreateValue()
		{
			// This always produces an explicit size from the current Values, and the empty state
			// is never created here.
			return new OptionalDimensions { Value = new Dimensions(this.Values.Width, this.Values.Height) };
		}
		#endregion
	}
}
