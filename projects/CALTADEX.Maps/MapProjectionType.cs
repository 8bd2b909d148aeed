namespace CALTADEX.Maps {
	/// <summary> Тип проекции глобуса на плоскость. </summary>
	public enum MapProjectionType {
		/// <summary> Проекция Меркатора. Сфера. </summary>
		MercatorOnSphere,
		/// <summary> Проекция Меркатора. Эллипсоид WGS84. </summary>
		MercatorOnEllipsoidWGS84
	}
}
