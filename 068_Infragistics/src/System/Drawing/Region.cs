using System;
using System.Drawing.Drawing2D;

namespace System.Drawing
{
	/// <summary>
	/// This class is never instanced inside the product in Silverlight.
	///</summary>
	internal class Region
	{
		/// <summary>
		/// Always throws.
		///</summary>
		/// <param name="g"></param>
		/// <returns></returns>
		internal bool IsInfinite(Graphics g)
		{
			// Any call fails, so callers must not reach region code when built for Silverlight.
			throw new Exception("Silverlight incompatible");
		}

		/// <summary>
		/// Always throws.
		///</summary>
		/// <returns></returns>
		internal RegionData GetRegionData()
		{
			throw new Exception("Silverlight incompatible");
		}
	}
}
