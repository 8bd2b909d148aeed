/*
 * Two class-level marker attributes that LayerManager reads when a layer doesn't itself implement
 * ILayer: one asks for a NeutralAlignedLayer wrapper, the other for an AutomaticAlignedLayer
 * driven by the given alignment.
 */
using System;

namespace Infragistics.Designers.Layers
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireNeutralAlignAttribute : Attribute
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RequireNeutralAlignAttribute"/> class.
        /// </summary>
		public RequireNeutralAlignAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RequireRenderTransformAlignAttribute : Attribute
	{
		/// <summary>
		/// The parameterless form leaves Alignment at the enum's default value.
		/// </summary>
		public RequireRenderTransformAlignAttribute()
		{
		}

		public RequireRenderTransformAlignAttribute(LayerAlignment alignment)
		{
			this.Alignment = alignment;
		}

		public LayerAlignment Alignment
		{
			get;
			private set;
		}
	}
}
