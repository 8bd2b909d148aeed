namespace System.Drawing.Drawing2D
{
	/// <summary>
	/// Not used in Silverlight
	///</summary>
	public class Matrix
	{
		/// <summary>
		/// Get and Sets the array of floats.
		///</summary>
		internal float[] Elements { get; set; }

		/// <summary>
		/// Gets and sets whether the object is an Identity matrix.
		///</summary>
		internal bool IsIdentity { get; set; }

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="_m11"></param>
		/// <param name="_m12"></param>
		/// <param name="_m21"></param>
		/// <param name="_m22"></param>
		/// <param name="_offsetX"></param>
		/// <param name="_offsetY"></param>
		internal Matrix(float _m11, float _m12, float _m21, float _m22, float _offsetX, float _offsetY)
		{
		}
	}
}
