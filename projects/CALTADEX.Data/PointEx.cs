namespace CALTADEX.Data
{
    /// <summary>
    /// Дополненная точка
    /// </summary>
    public class PointEx
	{
		/// <summary>
		/// X and Y are plain coordinates with no unit or meaning set by this class.
		/// </summary>
		public double X, Y;
	}
}
